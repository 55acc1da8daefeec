/*
 * Pairs a door identity with a one-byte state and converts it to and from bytes. Write sends the
 * identity through WriteClassV2 and then the state byte, and Read must take them back in that
 * order with ReadClassV2, or the byte is read from the wrong offset.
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
    public class DoorState_Http : Selnetix.Comm.IStructSerializable
    {
        /// <summary>
        /// 门
        /// </summary>
        public IdentityGUID DoorGUID
        {
            get;
            set;
        }
        /// <summary>
        /// 门状态
        /// </summary>
        public byte DoorState
        {
            get;
            set;
        }
        public void Read(byte[] buffer, ref int offSet)
        {
            DoorGUID = buffer.ReadClassV2<IdentityGUID>(ref offSet);
            DoorState = buffer.ReadByte(ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteClassV2(DoorGUID);
            ms.WriteObject(DoorState);
            return ms.ToArray();
        }
    }
}
