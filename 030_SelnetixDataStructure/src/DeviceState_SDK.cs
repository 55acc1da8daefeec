/*
 * Carries a device's GUID and a one-byte state value. Write emits the GUID and then the byte, and
 * Read consumes them in that order from a buffer starting at offSet.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 设备状态SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class DeviceState_SDK : IStructSerializable
    {
        /// <summary>
        /// 设备GUID.
        /// </summary>
        public IdentityGUID DeviceGUID { get; set; }

        /// <summary>
        /// 设备状态: 0 正常, 1 异常.
        /// </summary>
        public byte DeviceState { get; set; }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息, 顺序与Write一致.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // ReadClass advances offSet past the GUID, so the state byte is read from the position
            // right after it, as Write placed it.
            DeviceGUID = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            DeviceState = BaseParseUtility.ReadByte(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        public byte[] Write()
        {
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteClass(stream, DeviceGUID, true);
            BaseParseUtility.WriteObject(stream, DeviceState);
            return stream.ToArray();
        }

        #endregion
    }
}
