/*
 * Parses response 0x27: SDID, six-character card number, year, month, day, hour and a result byte.
 * It then rebuilds the timestamp as a DateTime whose century comes from the local clock.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;
using System;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000027 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x27; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int year = 0;
            byte sdid = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            ushort nYear = BaseParseUtility.ReadUInt16(bodyByteArray, ref offSet);
            ushort nMonth = BaseParseUtility.ReadUInt16(bodyByteArray, ref offSet);
            ushort nDay = BaseParseUtility.ReadUInt16(bodyByteArray, ref offSet);
            ushort nHourMin = BaseParseUtility.ReadUInt16(bodyByteArray, ref offSet);
            byte result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // nYear is treated as two digits, and the current year's first two digits supply the
            // century. Example: in 2024 with nYear 5, "20" plus "05" gives 2005.
            string yearStr = DateTime.Now.Year.ToString();
            string strYear = string.Format("{0}{1:00}", yearStr.Substring(0, 2), nYear);

            // The four values are added only when the year string parses; otherwise paramDatas is
            // left unchanged. The hour comes from nHourMin with minutes and seconds at zero, and
            // DateTime throws if month, day or hour is out of range.
            if (int.TryParse(strYear, out year))
            {
                paramDatas.Add(sdid);
                paramDatas.Add(cardNo);
                paramDatas.Add(new DateTime(year, nMonth, nDay, nHourMin, 0,0));
                paramDatas.Add(result);
            }
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
