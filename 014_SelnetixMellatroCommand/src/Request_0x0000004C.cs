/*
 * Serializes request 76 (0x4C) as an SDID byte followed by the month and day of a DateTime,
 * written as four ASCII digits. The year and the time of day are dropped.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x4C 设置指定节假日日期
    /// </summary>
    class Request_0x0000004C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 76; }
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
            SDIDType sdid = (SDIDType)paramDatas[0];
            DateTime date = (DateTime)paramDatas[1];
            int month = date.Month;
            // Each part is zero-padded to two digits, so March 5 becomes "0305" and December 25
            // becomes "1225"; the result is always four characters.
            string strMonthDay = month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0');
            byte[] monthDayBytes = System.Text.Encoding.ASCII.GetBytes(strMonthDay);

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, monthDayBytes);
        }
    }
}
