/*
 * Writes request 0x32's body: one SDID byte, then the card number string in ASCII. The layout is
 * the same as request 0x2D.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000032 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x32; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            string cardNo = (string)paramDatas[1];
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // The card number is not padded, so its written length follows the caller's string.
            BaseParseUtility.WriteObjectASCII(stream, cardNo);
        }
        #endregion
    }
}
