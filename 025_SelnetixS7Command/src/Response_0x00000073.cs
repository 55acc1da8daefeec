/*
 * Reads one 16-wide ASCII field from the 0x73 response, the operator number, and appends the
 * string to paramDatas as the only item. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 录入操作员编号
    /// </summary>
    class Response_0x00000073 : IMsgAnalyze
    { 
        public int MsgID
        {
            get { return 0x73; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The width of 16 is wider than the card number fields elsewhere, and the text is
            // stored without trimming.
            string result = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 16);
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
