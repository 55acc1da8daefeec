/*
 * Request 0x16 (22) whose one-byte body is the ReadCardType taken from the first parameter; ToBody
 * parses nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000016 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x16; }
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
            // The byte cast keeps the low 8 bits, so enum values must lie in 0 to 255 to arrive
            // unchanged.
            ReadCardType mode = (ReadCardType)paramDatas[0];
            stream.WriteByte((byte)mode);
        }
    }
}
