/*
 * Decodes response 0x61 with the same layout as a host status reply: host index byte, state byte,
 * a version string of six ASCII characters, then a YMDHM date. paramDatas receives them in that
 * order.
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
    class Response_0x00000061 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x61; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType mainHostIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            StateType stateType = (StateType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string verisonTime = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            DateTime nowTime = FormatConvertHelper.ConvertToDateV2(bodyByteArray, DateTimeType.YMDHM, ref offSet);
            // The rebuilt DateTime keeps year through minute from the body and takes second and
            // millisecond from DateTime.Now. The result is not reproducible below the minute.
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
