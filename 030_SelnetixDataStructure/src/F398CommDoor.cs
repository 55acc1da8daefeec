/*
 * Door type paired with F398CommDevice: ObjectType identifies it as F398CommDoor, and DeviceType
 * points back to F398CommDevice, matching that device's DoorType. It adds no fields, so its
 * serialized form is exactly Door's, and its WriteRestData and ReadRestData only forward to the
 * base.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    ///  F398和F397的门
    /// </summary>
    [Serializable]
    public class F398CommDoor : Door
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public F398CommDoor()
        {
        }
        #endregion

        #region override

        /// <summary>
        /// 返回设备类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F398CommDoor; }
        }

        /// <summary>
        /// 设备的类型
        /// </summary>
        public override ObjectType DeviceType
        {
            // Must agree with F398CommDevice.DoorType so that the device and the door refer to
            // each other.
            get { return ObjectType.F398CommDevice; }
        }

        /// <summary>
        /// 将数据写入流
        /// </summary>
        /// <param name="stream">需要写入的流</param>
        protected override void WriteRestData(Stream stream)
        {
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
