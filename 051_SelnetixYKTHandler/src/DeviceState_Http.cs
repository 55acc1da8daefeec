/*
 * Pairs a device identity with a one-byte state and converts it to and from bytes. Write emits the
 * identity through WriteClassV2 and then the byte, and Read must consume them in that same order
 * with ReadClassV2.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Linq;
using System.IO;
namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class DeviceState_Http : IStructSerializable
    {
        /// <summary>
        /// 设备
        /// </summary>
        public IdentityGUID DeviceGUID
        {
            get;
            set;
        }
        /// <summary>
        /// 设备状态
        /// </summary>
        public byte DeviceState
        {
            get;
            set;
        }
        public void Read(byte[] buffer, ref int offSet)
        {
            DeviceGUID = buffer.ReadClassV2<IdentityGUID>(ref offSet);
            DeviceState = buffer.ReadByte(ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteClassV2(DeviceGUID);
            ms.WriteObject(DeviceState);
            return ms.ToArray();
        }
    }
}
