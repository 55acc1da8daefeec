/*
 * Serialises request 0x5C as a door-number byte followed by the fields of a
 * MutilCardOpenDoorInfoBM, read by position from the first two parameters.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x0000005C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x5C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            byte DoorNum = (byte)paramDatas[0];
            // A second parameter of any other type becomes null through as and is still passed to
            // WriteClassV2.
            MutilCardOpenDoorInfoBM info = paramDatas[1] as MutilCardOpenDoorInfoBM;

            stream.WriteByte(DoorNum);
            // Runs after the door byte, so the object's bytes start at the body's second position.
            BaseParseUtility.WriteClassV2(stream, info);
        }

        #endregion
    }
}
