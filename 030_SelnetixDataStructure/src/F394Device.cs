/*
 * Device type that reuses the full F396Device configuration and serialized layout, differing only
 * in the ObjectType it reports. It creates F396Door doors. Its WriteRestData and ReadRestData only
 * call the base methods, so its blob holds exactly the F396Device fields.
 */
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class F394Device : F396Device
    {
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.F394Device;
            }
        }

        /// <summary>
        /// 创建门的类型
        /// </summary>
        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.F396Door;
            }

        }

        /// <summary>
        /// 将属性序列化
        /// </summary>
        /// <param name="stream">将要转换成的类型</param>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        /// <summary>
        /// 将属性反序列化
        /// </summary>
        /// <param name="fullData">序列化的数据</param>
        /// <param name="offSet">起始位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
