/*
 * Holds a door's identity and its place in the device tree as a small serializable record. Write
 * emits DoorGuid and then Location, and Read takes them back in the same order from a shared
 * offset, so the two methods must change together. FillObject builds an instance from a Door but
 * copies only its Identity.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class Door_SDK : IStructSerializable
    {
        /// <summary>
        /// 门GUID.
        /// </summary>
        public IdentityGUID DoorGuid { get; set; }

        /// <summary>
        /// 门在设备树中的位置.
        /// </summary>
        public string Location { get; set; }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息, 顺序与Write一致.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Each read moves offSet past the value it consumed, so offSet must point at the GUID
            // that Write puts first.
            DoorGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            Location = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        public byte[] Write()
        {
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteClass(stream, DoorGuid, true);
            BaseParseUtility.WriteObject(stream, Location);
            return stream.ToArray();
        }

        #endregion

        /// <summary>
        /// 由门生成SDK用对象; 门为null时返回空对象而不是null. Location由调用方按设备树节点填写.
        /// </summary>
        public static Door_SDK FillObject(Door door)
        {
            // Location is left unset here, and a null door leaves DoorGuid unset as well.
            var sdk = new Door_SDK();
            if (door != null)
            {
                sdk.DoorGuid = door.Identity;
            }
            return sdk;
        }
    }
}
