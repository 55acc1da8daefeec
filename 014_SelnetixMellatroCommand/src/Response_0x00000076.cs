/*
 * Parses response 0x76: sixteen bytes are read as an ASCII string and appended to paramDatas.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000076 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x76; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The length is fixed at sixteen, and the result is a string rather than a byte array,
            // so callers handle it as text.
            string ccMd5 = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 16);
            paramDatas.Add(ccMd5);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
