/*
 * Serialises request 0x4B as a door-number byte followed by a 16-bit count that
 * BaseParseUtility.WriteObjectRev writes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x0000004B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x4B; }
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
            // The second parameter must be boxed as ushort exactly; a boxed int fails this cast
            // even when its value fits in 16 bits.
            ushort CurrCount = (ushort)paramDatas[1];

            stream.WriteByte(Door_NO);
            // Comes after the door byte, so the count begins at the body's second byte.
            BaseParseUtility.WriteObjectRev(stream, CurrCount);
        }

        #endregion
    }
}
