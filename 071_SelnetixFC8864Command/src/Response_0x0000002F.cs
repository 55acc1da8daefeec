/*
 * Decodes seven BCD bytes from the body of response 0x102F into a DateTime and appends it to
 * paramDatas. The bytes are reversed first, so the last byte received holds the two-digit year.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000002F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x102F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            DateTime dt;

            byte[] xx = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 7);
            // After the reverse, xx[0] is the year, xx[2] to xx[6] are month through second, and
            // xx[1] is never read.
            Array.Reverse(xx);
            // Each byte is printed in hex and parsed as decimal. For example, 0x12 prints as "12"
            // and gives 12. A nibble from A to F, as in 0x1A, makes int.Parse throw
            // FormatException.
            int year = int.Parse(xx[0].ToString("X")) + 2000;
            int mon = int.Parse(xx[2].ToString("X"));
            int date = int.Parse(xx[3].ToString("X"));
            int hour = int.Parse(xx[4].ToString("X"));
            int minute = int.Parse(xx[5].ToString("X"));
            int second = int.Parse(xx[6].ToString("X"));

            // An impossible combination, such as month 13 or day 31 in a 30-day month, makes the
            // DateTime constructor throw ArgumentOutOfRangeException.
            dt = new DateTime(year, mon, date, hour, minute, second);
            paramDatas.Add(dt);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
