/*
 * Writes request 0x29's body: an SDID byte, a card user type byte, then the card number from
 * paramDatas[2] as ASCII, left-padded with zeros to six characters.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000029 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x29; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            CardUserType cardType = (CardUserType)paramDatas[1];
            // If cardNo is null, PadLeft throws after the SDID and type bytes are already on the
            // stream, leaving a partial body.
            string cardNo = (string)paramDatas[2];
            
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)cardType);
            BaseParseUtility.WriteObjectASCII(stream, cardNo.PadLeft(6, '0'));  //W4188:补0
        }
        #endregion
    }
}
