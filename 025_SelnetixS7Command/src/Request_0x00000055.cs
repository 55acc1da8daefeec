/*
 * Serializes one request message, an IMsgAnalyze whose ToBytes writes a single time value and
 * whose ToBody reads nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x55 (Msg0x00000055Handler): the time as the ASCII "HHmm" Response_0x00000055 reads
    /// (ConvertToTimeV2).
    /// </summary>
    class Request_0x00000055 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x55; }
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
            // Throws if paramDatas is empty or its first item is not a boxed TimeSpan, before
            // anything is written.
            TimeSpan time = (TimeSpan)paramDatas[0];
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(time, DateTimeType.HM));
        }
        #endregion
    }
}
