/*
 * Request 0x12 (18) whose body is a single byte, the ReadCardDataValidataMode from the first
 * parameter; ToBody does nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000012 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x12; }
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
            // Only the low 8 bits of the enum value reach the stream, and the element must be that
            // enum or its underlying type.
            ReadCardDataValidataMode mode = (ReadCardDataValidataMode)paramDatas[0];
            stream.WriteByte((byte)mode);
        }
    }
}
