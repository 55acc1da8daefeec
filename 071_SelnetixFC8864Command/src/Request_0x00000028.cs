/*
 * Request 0x28 (40) whose body is only unitSN, written by BaseParseUtility.WriteObjectRev; ToBody
 * is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000028 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x28; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas[0] must be boxed as ushort; an int holding the same number fails the
            // unboxing with InvalidCastException.
            ushort unitSN = (ushort)paramDatas[0];
            BaseParseUtility.WriteObjectRev(stream, unitSN);            
        }
    }
}
