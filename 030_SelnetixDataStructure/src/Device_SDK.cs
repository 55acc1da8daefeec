/*
 * Carries a device's GUID, IP, serial number, model and tree location in a fixed binary layout.
 * Write emits the five fields in that order, and Read consumes them in the same order from a
 * buffer at offSet. FillObject builds one from an MJNetDevice and copies everything except
 * Location.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 设备SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class Device_SDK : IStructSerializable
    {
        /// <summary>
        /// 设备GUID.
        /// </summary>
        public IdentityGUID DeviceGuid { get; set; }

        /// <summary>
        /// IP.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 序列号.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 型号.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 设备在设备树中的位置.
        /// </summary>
        public string Location { get; set; }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息, 顺序与Write一致.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The four strings are read in the order Write writes them. Swapping two of these
            // calls would silently exchange their values, because all of them have the same type.
            DeviceGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            IP = BaseParseUtility.ReadString(buffer, ref offSet);
            SerialNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            Model = BaseParseUtility.ReadString(buffer, ref offSet);
            Location = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        public byte[] Write()
        {
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteClass(stream, DeviceGuid, true);
            BaseParseUtility.WriteObject(stream, IP);
            BaseParseUtility.WriteObject(stream, SerialNumber);
            BaseParseUtility.WriteObject(stream, Model);
            BaseParseUtility.WriteObject(stream, Location);
            return stream.ToArray();
        }

        #endregion

        /// <summary>
        /// 由门禁网络设备生成SDK用对象; 设备为null时返回空对象而不是null. Location由调用方按设备树节点填写.
        /// </summary>
        public static Device_SDK FillObject(MJNetDevice device)
        {
            var sdk = new Device_SDK();
            // A null device yields an object whose properties keep their default values rather
            // than a null result, so callers can serialize the result without a null check.
            if (device != null)
            {
                sdk.DeviceGuid = device.Identity;
                sdk.IP = device.IP;
                sdk.SerialNumber = device.SerialNumber;
                sdk.Model = device.Model;
            }
            return sdk;
        }
    }
}
