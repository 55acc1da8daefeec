/*
 * Reads three fields from the 0x30 response in sequence from offSet: a state byte, a 10-wide ASCII
 * card number, and a date in year-month-day-hour-minute form. They are appended to paramDatas in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    ///  OS-S7 个人信息卡授权 
    /// </summary>
    class Response_0x00000030 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x30; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            DateTime dateTimeByuAnalysis = DateTime.Now;


             string cardNo=string.Empty;

                StateType stateType = (StateType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
                cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);
                // ConvertToDateV2 takes offSet by reference, so it continues from just after the
                // card number. No exception is caught in this method, so a failing read propagates
                // to the caller.
                dateTimeByuAnalysis = FormatConvertHelper.ConvertToDateV2(bodyByteArray, DateTimeType.YMDHM, ref offSet);
                 
                paramDatas.Add(stateType);
                paramDatas.Add(cardNo);
                paramDatas.Add(dateTimeByuAnalysis); 
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
