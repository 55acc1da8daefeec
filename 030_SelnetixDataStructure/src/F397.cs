/*
 * F397 device type that shares F398CommDevice's settings, door type and serialized layout without
 * adding fields. Unlike F395 and F398, F397 is not matched by the ObjectType switch in the base
 * constructor, so its FaceFeaturePairNumber starts at 0.
 */
using Selnetix.F398.Struct;
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F397设备类型
    /// </summary>
    [Serializable]
    public class F397 : F398CommDevice
    {
        #region override

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.F397;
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

        #endregion
    }
}
