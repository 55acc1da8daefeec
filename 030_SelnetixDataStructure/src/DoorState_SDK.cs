/*
 * Carries a door's GUID and a one-byte state value. Write serializes the GUID and then the byte,
 * and Read reads them back in the same order starting at offSet.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门状态SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class DoorState_SDK : IStructSerializable
    {
        /// <summary>
        /// 门GUID.
        /// </summary>
        public IdentityGUID DoorGUID { get; set; }

        /// <summary>
        /// 门状态: 0 关, 1 开.
        /// </summary>
        public byte DoorState { get; set; }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息, 顺序与Write一致.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The state byte is read from where the GUID read leaves offSet, so the GUID must come
            // first here, as it does in Write.
            DoorGUID = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            DoorState = BaseParseUtility.ReadByte(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        public byte[] Write()
        {
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteClass(stream, DoorGUID, true);
            BaseParseUtility.WriteObject(stream, DoorState);
            return stream.ToArray();
        }

        #endregion
    }
}
