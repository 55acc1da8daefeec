using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门禁的数据结构
    /// </summary>
    [Serializable]
    public class F396Door : Door
    {
        #region Properties

        /// <summary>
        /// 构造函数
        /// </summary>
        public F396Door()
        {
        }

        /// <summary>
        /// 设置 数据类型
        /// </summary>
        public override ObjectType ObjectType
        {
            // The type is fixed to F396Door so it lines up with what F396Device and F394Device
            // return as DoorType.
            get { return ObjectType.F396Door; }
        }

        /// <summary>
        /// 返回设备的类型
        /// </summary>
        public override ObjectType DeviceType
        {
            // It links the door back to the F396 device type; F394 devices also create this door.
            get { return ObjectType.F396Device; }
        }
        #endregion

        #region virtual

        /// <summary>
        /// 将数据写入流
        /// </summary>
        /// <param name="stream">需要写入的流</param>
        protected override void WriteRestData(Stream stream)
        {
            // Nothing is added to the Door layout, so an F396 door record is read the same way as
            // a plain door record.
            base.WriteRestData(stream);
        }

        /// <summary>
        /// 将数据读取出来
        /// </summary>
        /// <param name="fullData">流中的全部数据</param>
        /// <param name="offSet">读取数据的其实位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
        #endregion
    }
}
