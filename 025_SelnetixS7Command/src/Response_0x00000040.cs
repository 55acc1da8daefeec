/*
 * Reads a group index byte and two four-byte times from the 0x40 response. The times are converted
 * by ConvertToTimeV2 in hour-minute form, and the index, start time and end time are appended to
 * paramDatas in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 校验开锁时段
    /// </summary> 
    class Response_0x00000040 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x40; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        /// <summary>
        /// Layout is an index byte, then two 4-byte HHmm times.
        /// </summary>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast keeps any byte value, including values GroupIndex does not name.
            GroupIndex passTimeIdx = (GroupIndex)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            byte[] startTimeByteArray = new byte[4];
            byte[] endTimeByteArray = new byte[4];

            // The start bytes are copied from offSet as the index read left it, and the end bytes
            // from offSet plus 4. Array.Copy throws ArgumentException when fewer than eight bytes
            // remain from offSet.
            Array.Copy(bodyByteArray, offSet, startTimeByteArray, 0, startTimeByteArray.Length);
            Array.Copy(bodyByteArray, offSet + startTimeByteArray.Length, endTimeByteArray, 0, endTimeByteArray.Length);

            TimeSpan startTime = FormatConvertHelper.ConvertToTimeV2(startTimeByteArray, DateTimeType.HM);
            TimeSpan endTime = FormatConvertHelper.ConvertToTimeV2(endTimeByteArray, DateTimeType.HM);

            paramDatas.Add(passTimeIdx);
            paramDatas.Add(startTime);
            paramDatas.Add(endTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
