/*
 * Reads a month and a day as two 2-character ASCII numbers from the 0x4C response, and appends
 * them as a DateTime at midnight with the year always 1990.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 设置节假日日期
    /// </summary>
    class Response_0x0000004C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // int.Parse throws on non-digit text, and the DateTime constructor throws for an
            // impossible date. For example, "02" then "29" fails because 1990 is not a leap year.
            int mouth = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));
            int day = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            paramDatas.Add(new DateTime(1990, mouth, day, 0, 0, 0));
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
