/*
 * Reads one 6-wide ASCII field from the 0x5A response and appends it to paramDatas unparsed, as a
 * string. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    ///  OS-S7, 校验节日日期（始）
    /// </summary>
    class Response_0x0000005A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x5A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The text is not converted to a date here, so any format checking belongs to whoever
            // reads the string.
            string result = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet,6);
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
