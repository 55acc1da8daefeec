/*
 * Builds the body of request 64 (0x40) from four positional parameters: an SDID, a group index and
 * two TimeSpan values. The fields are written in list order: the SDID byte, the group byte, the
 * start time and then the end time. FormatConvertHelper converts both times using DateTimeType.HM.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x40
    /// </summary>
    class Request_0x00000040 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 64; }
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
            // paramDatas needs at least four entries of these types. A missing index or a value
            // that cannot be unboxed throws here, before anything is written to the stream.
            SDIDType sdt = (SDIDType)paramDatas[0];
            GroupIndex gi = (GroupIndex)paramDatas[1];
            byte[] timeSpanStart = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[2], DateTimeType.HM);
            byte[] timeSpanEnd = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[3], DateTimeType.HM);
            BaseParseUtility.WriteObject(stream, (byte)sdt);
            BaseParseUtility.WriteObject(stream, (byte)gi);
            BaseParseUtility.WriteObject(stream, timeSpanStart);
            BaseParseUtility.WriteObject(stream, timeSpanEnd);
        }

    }
}
