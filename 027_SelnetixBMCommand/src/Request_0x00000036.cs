/*
 * Encodes request 0x36 as seven packed-BCD bytes taken from a DateTime, in the order second,
 * minute, hour, day, month, weekday and two-digit year. ToBody is empty.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x36
    /// 功能描述     时间设置
    /// </summary>
    class Request_0x00000036 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000036; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            DateTime datatime = (DateTime)paramDatas[0];

            // Each field is formatted in decimal and then parsed as hexadecimal, so every decimal
            // digit becomes one nibble: 45 seconds gives the text 45 and the byte 0x45.
            stream.WriteByte(Convert.ToByte(datatime.Second.ToString(), 16));
            stream.WriteByte(Convert.ToByte(datatime.Minute.ToString(), 16));
            stream.WriteByte(Convert.ToByte(datatime.Hour.ToString(), 16));
            stream.WriteByte(Convert.ToByte(datatime.Day.ToString(), 16));
            stream.WriteByte(Convert.ToByte(datatime.Month.ToString(), 16));
            // DayOfWeek numbers Sunday as 0, so Sunday is sent as 7 and Monday through Saturday
            // stay 1 to 6.
            stream.WriteByte(Convert.ToByte(Convert.ToInt32(datatime.DayOfWeek == 0 ? 7 : ((byte)datatime.DayOfWeek)).ToString(), 16));
            stream.WriteByte(Convert.ToByte(datatime.Year.ToString().Substring(2), 16));
        }
        #endregion
    }
}
