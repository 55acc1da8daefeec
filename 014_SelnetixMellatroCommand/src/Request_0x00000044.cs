/*
 * Writes request 0x44's body: an SDID byte, a group index byte, then a start time and an end time.
 * Each time is a TimeSpan converted to an HMS byte array by FormatConvertHelper.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000044 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x44; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex grpNo = (GroupIndex)paramDatas[1];
            // paramDatas[2] and [3] must be boxed TimeSpan values, not DateTime. Both are
            // converted before any byte is written, so a bad cast leaves the stream empty.
            byte[] startTime= FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[2], DateTimeType.HMS);
            byte[] endTime = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[3], DateTimeType.HMS);
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)grpNo);
            BaseParseUtility.WriteObject(stream, startTime);
            BaseParseUtility.WriteObject(stream, endTime);
        }
        #endregion
    }
}
