/*
 * Serializes request 77 (0x4D) with the same body layout as 0x4C: the SDID byte, then the
 * DateTime's month and day as four ASCII digits, ignoring the year and the time.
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
    /// 0x4D 删除指定节假日设置
    /// </summary>
    class Request_0x0000004D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 77; }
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
            // paramDatas[1] must be a boxed DateTime, otherwise the unboxing cast throws.
            DateTime date = (DateTime)paramDatas[1];
            int month = date.Month;
            // Padding keeps the field at four characters with the month before the day, so 7
            // January yields "0107".
            string strMonthDay = month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0');
            byte[] monthDayBytes = System.Text.Encoding.ASCII.GetBytes(strMonthDay);

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, monthDayBytes);
        }
    }
}
