using System;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F390驻点锁批准管理系统
    /// </summary>
    [Serializable]
    public class F392 : F390CommDevice
    {
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F392; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            get { return ObjectType.F390CommDoor; }
        }

        /// <summary>
        /// 把剩余的对象数据写入数据流
        /// </summary>
        /// <param name="stream">数据流</param>
        protected override void WriteRestData(Stream stream)
        {
            // This type adds no fields, so its stream layout is exactly that of F390CommDevice.
            base.WriteRestData(stream);
        }

        /// <summary>
        /// 根据剩余数据读取对象其它属性
        /// </summary>
        /// <param name="fullData">数据</param>
        /// <param name="offSet">当前位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Reads only the base fields, matching WriteRestData; any new field must be added to
            // both in the same order.
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
