/*
 * Serialises request 0x64 as a door-number byte followed by a 32-bit card number written through
 * BaseParseUtility.WriteObjectRev.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000064 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x64; }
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
            // The card number must be boxed as uint exactly; a boxed int or long fails this
            // unboxing cast.
            uint Card_No = (uint)paramDatas[1];
            stream.WriteByte(Door_NO);
            // Follows the door byte, so the card number begins at the body's second byte.
            BaseParseUtility.WriteObjectRev(stream, Card_No);
        }

        #endregion
    }
}
