/*
 * Decodes response 0x60 from a host index byte, a state byte, a 6-character ASCII version field,
 * and a YMDHM date read by ConvertToDateV2. The four values are appended in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读主机/分机状态
    /// </summary>
    class Response_0x00000060 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x60; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType mainHostIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            StateType stateType = (StateType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string verisonTime = BaseParseUtility.ReadASCII(bodyByteArray,ref offSet,6);
            DateTime nowTime = FormatConvertHelper.ConvertToDateV2(bodyByteArray, DateTimeType.YMDHM, ref offSet);
            // The date ends at the minute, so the second and millisecond are taken from the local
            // clock at parse time. Two parses of the same body can therefore differ below the
            // minute.
            nowTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            paramDatas.Add(mainHostIndex);
            paramDatas.Add(stateType);
            paramDatas.Add(verisonTime);
            paramDatas.Add(nowTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
