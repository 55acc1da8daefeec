using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Command 0x0A sends a single enable byte, 1 when the parameter is true and 0 when it is false,
    /// as its read reply 0x100B gives it.
    /// </summary>
    class Request_0x0000000A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0A; }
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
            bool enable = (bool)paramDatas[0];
            stream.WriteByte((byte)(enable ? 1 : 0));
        }
    }
}
