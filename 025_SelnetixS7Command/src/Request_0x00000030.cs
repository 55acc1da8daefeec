using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x30 (Msg0x00000030Handler): the card number pattern (padded by the handler with '?'
    /// to 10 characters), then the start and end times, each as six ASCII digit pairs YYMMDDhhmmss
    /// (Response_0x00000030 reads its time with ConvertToDateV2 as YMDHM, the first five pairs).
    /// </summary>
    class Request_0x00000030 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x30; }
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
            string cardNo = (string)paramDatas[0];
            DateTime startTime = (DateTime)paramDatas[1];
            DateTime endTime = (DateTime)paramDatas[2];
            BaseParseUtility.WriteObjectASCII(stream, cardNo);
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(startTime, DateTimeType.YMDHMS));
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(endTime, DateTimeType.YMDHMS));
        }
        #endregion
    }
}
