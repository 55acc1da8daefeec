/*
 * Request 0x3B (59) whose body is the single byte passed as the first parameter; ToBody reads
 * nothing.
 */
using Selnetix.Comm;
using System.IO;
using System.Collections.Generic;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000003B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x3B; }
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
            // The element must be boxed as byte; an int literal such as 5 is boxed as int and
            // fails this unboxing with InvalidCastException.
            byte value = (byte)paramDatas[0];
            stream.WriteByte(value);
        }
    }
}
