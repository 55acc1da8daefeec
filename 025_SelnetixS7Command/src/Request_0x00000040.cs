using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x40 (Msg0x00000040Handler): the group (a GroupIndex value) as one byte, then the start
    /// and end times as the ASCII "HHmm" Response_0x00000040 reads (ConvertToTimeV2).
    /// </summary>
    class Request_0x00000040 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x40; }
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
            TimeSpan startTime = (TimeSpan)paramDatas[1];
            TimeSpan endTime = (TimeSpan)paramDatas[2];
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[0]));
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(startTime, DateTimeType.HM));
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(endTime, DateTimeType.HM));
        }
        #endregion
    }
}
