using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x39 (Msg0x00000039Handler, after 0x71 with OperatorTag.DayBeforeCardRecord): the day
    /// before which records are deleted, as the ASCII digit pairs YYMMDDhhmmss the replies' times are
    /// read from (ConvertToDateV2).
    /// </summary>
    class Request_0x00000039 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x39; }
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
            DateTime time = (DateTime)paramDatas[0];
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(time, DateTimeType.YMDHMS));
        }
        #endregion
    }
}
