using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x22 (Msg0x00000022Handler, a card with a number of times): number and name as 0x20
    /// writes them, then the holiday limit, pass authority and number of times, one byte each, as
    /// Response_0x00000022 reads them.
    /// </summary>
    class Request_0x00000022 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x22; }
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
            BaseParseUtility.WriteObject(stream, cardInfo.NumOfTime);
        }
        #endregion
    }
}
