/*
 * Decodes the reply with ID 0x1035 into a DateTime built from seven body bytes and adds it to
 * paramDatas. ToBytes writes nothing.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询主机、键盘系统时间应答
    /// 
    /// </summary>
    class Response_0x00000035:IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1035;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            DateTime time;

            byte[] datas = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 7);
            // After the reversal, the last byte of the field sits at index 0 and is taken as the
            // year. Indices 2 to 6 give month, day, hour, minute and second.
            Array.Reverse(datas);
            // Each byte is printed in hex and its digits reread as decimal. For example, 0x24
            // becomes "24", then 24, giving year 2024. A byte like 0x1A gives "1A", which
            // int.Parse rejects with a FormatException.
            int year = int.Parse(datas[0].ToString("X"))+2000;
            int month = int.Parse(datas[2].ToString("X"));
            int day = int.Parse(datas[3].ToString("X"));
            int hour = int.Parse(datas[4].ToString("X"));
            int minute = int.Parse(datas[5].ToString("X"));
            int second = int.Parse(datas[6].ToString("X"));

            // The constructor throws ArgumentOutOfRangeException for impossible fields, such as
            // month 0 or day 31 in a 30-day month.
            time = new DateTime(year, month, day, hour, minute, second);

            paramDatas.Add(time);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
