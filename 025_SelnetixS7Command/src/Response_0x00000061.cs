/*
 * Reads a state byte, a 10-wide ASCII card number and a year-month-day-hour-minute date from the
 * 0x61 response. It then appends the state, the normalized card number and the date to paramDatas,
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 校验事件
    /// </summary>
    class Response_0x00000061 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x61; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
             
            string data = string.Empty;

            StateType type = (StateType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);
            DateTime dateTime = FormatConvertHelper.ConvertToDateV2(bodyByteArray,DateTimeType.YMDHM,ref offSet);

            // A non-blank card number is reparsed as a ulong, which drops leading zeros, so
            // "0000012345" becomes "12345". Non-digit text throws, and a blank card number stays
            // an empty string.
            if (!string.IsNullOrWhiteSpace(cardNo))
            {
                data = ulong.Parse(cardNo).ToString();
            }

            // The body carries no seconds, so the seconds and milliseconds are filled from the
            // local clock at parse time.
            dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, DateTime.Now.Second, DateTime.Now.Millisecond); 

            paramDatas.Add(type);
            paramDatas.Add(data); 
            paramDatas.Add(dateTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
