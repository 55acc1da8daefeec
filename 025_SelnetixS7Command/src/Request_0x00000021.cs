using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x21 (Msg0x00000021Handler, a user card): number and name as 0x20 writes them, the
    /// holiday limit and pass authority as one byte each, then the validity as the ASCII digit pairs
    /// Response_0x00000021 reads with ConvertToDateV2 (YYMMDDhhmmss: that reader takes up to six
    /// pairs, so all six are sent).
    /// </summary>
    class Request_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x21; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            CardInfo cardInfo = paramDatas[0] as CardInfo;
            Request_0x00000020.WriteCardNoAndName(stream, cardInfo);
            BaseParseUtility.WriteObject(stream, (byte)cardInfo.UseHolidayLimit);
            BaseParseUtility.WriteObject(stream, cardInfo.PassAuthority);
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(cardInfo.ValidityTime, DateTimeType.YMDHMS));
        }
        #endregion
    }
}
