/*
 * Reads a two-character month and a two-character day from the 0x4E response, and appends them as
 * a DateTime at midnight on that date in the year 1990.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7  校验节假日设置时间
    /// </summary>
    class Response_0x0000004E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Both fields go through int.Parse, so non-digit text throws. A month such as "13", or
            // a day past the end of the month in 1990, makes the DateTime constructor throw.
            int mouth = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));
            int day = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            paramDatas.Add(new DateTime(1990, mouth, day, 0, 0, 0));
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
