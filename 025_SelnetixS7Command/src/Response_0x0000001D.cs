/*
 * Parses the 0x1D response body into a single DateTimeInfo, read from offSet through ReadClass,
 * and appends it to paramDatas. ToBytes writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 设备时间
    /// </summary>
    class Response_0x0000001D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Any exception from the read is logged with its message and replaced by
            // DateTime.MinValue. The one item appended is therefore either a DateTimeInfo or a
            // DateTime, so callers must check its type before using it.
            try
            {
                DateTimeInfo dateTimeInfo = BaseParseUtility.ReadClass<DateTimeInfo>(bodyByteArray, ref offSet, false);  
                paramDatas.Add(dateTimeInfo);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("接收OS-S7 设备时间消息解析异常 原因：{0}", ex.Message));
                paramDatas.Add(DateTime.MinValue);
            }
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
