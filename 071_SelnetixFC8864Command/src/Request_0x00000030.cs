/*
 * Request 0x30 (48) that writes the DateTime in the first parameter as seven bytes, seconds first
 * and two-digit year last.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000030 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x30; }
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
            // Each field's decimal text is parsed as hex, so minute 59 becomes byte 0x59 and
            // second 7 becomes 0x07.
            DateTime dt = (DateTime)paramDatas[0];
            //秒          
            stream.WriteByte(Convert.ToByte(dt.Second.ToString(), 16));
            //分            
            stream.WriteByte(Convert.ToByte(dt.Minute.ToString(), 16));
            //时        
            stream.WriteByte(Convert.ToByte(dt.Hour.ToString(), 16));
            //天（日）
            stream.WriteByte(Convert.ToByte(dt.Day.ToString(), 16));
            //月            
            stream.WriteByte(Convert.ToByte(dt.Month.ToString(), 16));
            //星期              
            byte dayOfWeek = (byte)dt.DayOfWeek == 0 ? (byte)7 : (byte)dt.DayOfWeek;              
            // Sunday (0 in DayOfWeek) is sent as 7, so Monday to Sunday run 1 to 7; the year line
            // keeps the digits after its first two.
            stream.WriteByte(Convert.ToByte(dayOfWeek.ToString(), 16));              
            //年              
            stream.WriteByte(Convert.ToByte(dt.Year.ToString().Substring(2), 16));
        }
    }
}
