/*
 * Serializes a CardInfo from paramDatas[0] into request 0x20's body. It writes SDID and card type
 * as bytes, then card number and password as zero-padded ASCII, then the holiday flag and pass
 * authority.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x20; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // paramDatas[0] must be a CardInfo; anything else makes info null and the first field
            // access throws.
            CardInfo info = paramDatas[0] as CardInfo;
            BaseParseUtility.WriteObject(stream, (byte)info.SDID);
            BaseParseUtility.WriteObject(stream, (byte)info.CardType);
            // PadLeft only lengthens: "123" becomes "000123", but a card number over six
            // characters is written whole. The password gets the same treatment with a width of
            // four.
            BaseParseUtility.WriteObjectASCII(stream, info.CardNo.PadLeft(6,'0'));
            BaseParseUtility.WriteObjectASCII(stream, info.Password.ToString().PadLeft(4, '0'));
            BaseParseUtility.WriteObject(stream, (byte)info.UseHolidayLimit);
            BaseParseUtility.WriteObject(stream, info.PassAuthority);
        }
        #endregion
    }
}
