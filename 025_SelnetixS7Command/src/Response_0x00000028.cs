/*
 * Reads a result byte followed by a 10-wide ASCII text field from the 0x28 response, and appends
 * both to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7  校验常开时段
    /// </summary>
    class Response_0x00000028 : IMsgAnalyze
    { 
 
        public int MsgID
        {
            get { return 0x28; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The text read starts where the result byte left offSet, so the two reads must stay
            // in this order.
            string data = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);

            paramDatas.Add(result);
            paramDatas.Add(data);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
