/*
 * Parses response 0x28: an SDID byte and a six-character ASCII card number, appended to paramDatas
 * in that order.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000028 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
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
            // The SDID is stored as a raw byte here, while responses 0x29, 0x2A and 0x5A cast the
            // same byte to SDIDType.
            byte sdid = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            paramDatas.Add(sdid);
            paramDatas.Add(cardNo);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
