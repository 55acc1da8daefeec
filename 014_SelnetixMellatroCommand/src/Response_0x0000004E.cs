/*
 * Decodes response 0x4E as a door index byte followed by month and day fields of two ASCII digits
 * each. It appends the door index and a DateTime built from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 删除公共节假日.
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
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            int month = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            int day = int.Parse(BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 2));

            paramDatas.Add(doorIndex);
            // Only the month and day come from the body, because the year is always 1990. A day
            // the month lacks, such as 02 and 30, makes the constructor throw.
            paramDatas.Add(new DateTime(1990, month, day, 0, 0, 0));
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
