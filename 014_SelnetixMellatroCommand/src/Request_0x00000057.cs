/*
 * Builds request 87 (0x57) with the same body layout as 0x40: the SDID byte, the group byte, then
 * the start and end TimeSpans converted by FormatConvertHelper with DateTimeType.HM.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000057 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 87; }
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
            // Indices 0–3 of paramDatas are read by position.
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex gi = (GroupIndex)paramDatas[1];
            // Both times are converted before anything is written, so a failing cast or conversion
            // leaves the stream untouched.
            byte[] timeSpanStart = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[2], DateTimeType.HM);
            byte[] timeSpanEnd = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[3], DateTimeType.HM);

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)gi);
            BaseParseUtility.WriteObject(stream, timeSpanStart);
            BaseParseUtility.WriteObject(stream, timeSpanEnd);
        }
    }
}
