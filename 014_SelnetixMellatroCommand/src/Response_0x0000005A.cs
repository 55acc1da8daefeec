/*
 * Parses response 0x5A: an SDID byte cast to SDIDType, then a six-character ASCII card number,
 * both appended to paramDatas. The layout matches 0x29 and 0x2A.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x0000005A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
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
            SDIDType sdid = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The card number length is fixed at six; any trailing bytes in the body are not read.
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            paramDatas.Add(sdid);
            paramDatas.Add(cardNo);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
