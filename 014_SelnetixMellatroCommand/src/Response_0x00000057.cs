/*
 * Decodes response 0x57 from a door index byte, a time-group byte and two 4-byte time blocks that
 * become TimeSpans. paramDatas receives door, group, begin and end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 软输出时段1.
    /// </summary>
    class Response_0x00000057 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x57; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            GroupIndex timeGroupIndex = (GroupIndex)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            byte[] beginTimeArray = new byte[4];
            byte[] endTimeArray = new byte[4];

            // The begin bytes are copied from offSet and the end bytes from offSet + 4. Array.Copy
            // throws if fewer than eight bytes remain.
            Array.Copy(bodyByteArray, offSet, beginTimeArray, 0, beginTimeArray.Length);
            Array.Copy(bodyByteArray, offSet + beginTimeArray.Length, endTimeArray, 0, endTimeArray.Length);
            // Array.Copy does not change the ref offset, so this line moves it eight bytes
            // forward. offSet then points at the first byte after the end time.
            offSet += beginTimeArray.Length + endTimeArray.Length;

            // Both times use the HM format. The results are times of day, not full dates.
            TimeSpan beginTime = FormatConvertHelper.ConvertToTimeV2(beginTimeArray, DateTimeType.HM);
            TimeSpan endTime = FormatConvertHelper.ConvertToTimeV2(endTimeArray, DateTimeType.HM);

            paramDatas.Add(doorIndex);
            paramDatas.Add(timeGroupIndex);
            paramDatas.Add(beginTime);
            paramDatas.Add(endTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
