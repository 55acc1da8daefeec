/*
 * Decodes response 0x47 as a door index byte, one byte that packs the open mode and the time
 * group, then a begin time and an end time of four bytes each. Results are appended as door, mode,
 * group, begin, end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 远程开门1.
    /// </summary>
    class Response_0x00000047 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x47; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte mode = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte[] beginTimeArray = new byte[4];
            byte[] endTimeArray = new byte[4];

            // The time blocks start at the offset left after the two ReadByte calls. The begin
            // time comes first and the end time four bytes later.
            Array.Copy(bodyByteArray, offSet, beginTimeArray, 0, beginTimeArray.Length);
            Array.Copy(bodyByteArray, offSet + beginTimeArray.Length, endTimeArray, 0, endTimeArray.Length);

            TimeSpan beginTime = FormatConvertHelper.ConvertToTimeV2(beginTimeArray, DateTimeType.HM);
            TimeSpan endTime = FormatConvertHelper.ConvertToTimeV2(endTimeArray, DateTimeType.HM);

            // The mode byte is split into nibbles through an 8-digit binary string. The high four
            // bits give the open mode and the low four bits give the time group; for example, 0x23
            // becomes "00100011", which gives mode 2 and group 3.
            string tempMode = Convert.ToString(mode, 2).PadLeft(8, '0');
            string modeString = tempMode.Substring(0, 4);
            string groupString = tempMode.Substring(4);

            OpenDoorMode opendoorMode = (OpenDoorMode)Convert.ToByte(modeString, 2);
            GroupIndex timeGroupIndex = (GroupIndex)Convert.ToByte(groupString, 2);

            paramDatas.Add(doorIndex);
            paramDatas.Add(opendoorMode);
            paramDatas.Add(timeGroupIndex);
            paramDatas.Add(beginTime);
            paramDatas.Add(endTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
