/*
 * Decodes response 0x4C as a door index byte followed by a month and a day, each written as two
 * ASCII digits. It returns the door index and a DateTime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 删除公共节假日1.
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
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // int.Parse throws a FormatException if either two-character field is not numeric.
            int month = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            int day = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            paramDatas.Add(doorIndex);
            // The year is fixed at 1990, so only the month and day carry data. Impossible dates
            // throw; for example, month 02 with day 29 throws because 1990 is not a leap year.
            paramDatas.Add(new DateTime(1990, month, day, 0, 0, 0));
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
