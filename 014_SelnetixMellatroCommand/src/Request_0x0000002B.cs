/*
 * Writes request 0x2B's body, which is just the card password from paramDatas[0] as ASCII,
 * left-padded with zeros to at least six characters.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x0000002B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x2B; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            string cardPass = (string)paramDatas[0];
            // Example: "42" is sent as "000042"; a value already six characters or longer is sent
            // unchanged.
            BaseParseUtility.WriteObjectASCII(stream, cardPass.PadLeft(6, '0'));
        }
        #endregion
    }
}
