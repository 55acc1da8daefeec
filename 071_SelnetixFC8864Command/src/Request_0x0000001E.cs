/*
 * Request 0x1E (30) carrying a single enable flag as its body; ToBody is a no-op.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000001E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1E; }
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
            // The first element must be a boxed bool, sent as byte 1 or 0; a missing element
            // throws ArgumentOutOfRangeException.
            bool enable = (bool)paramDatas[0];
            stream.WriteByte((byte)(enable ? 1 : 0));
        }
    }
}
