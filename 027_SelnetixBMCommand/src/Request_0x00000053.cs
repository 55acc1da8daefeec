/*
 * Builds a two-byte body for request 0x53: the door number, then an enabled flag, read from the
 * first two parameters.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000053 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x53; }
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
            byte Door_NO = (byte)paramDatas[0];
            // Needs a boxed bool; a boxed 0 or 1 integer throws InvalidCastException.
            bool Door_NOenabled = (bool)paramDatas[1];

            stream.WriteByte(Door_NO);
            // The flag is encoded as 0x01 for true and 0x00 for false.
            stream.WriteByte(Door_NOenabled ? (byte)0x01 : (byte)0x00);
        }

        #endregion
    }
}
