using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 主机重启异常
    /// </summary>
    class Response_0x00000065:IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x65; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        /// <summary>
        /// Layout is a host index byte followed by a date in YMDHM form that ends at
        /// the minute.
        /// </summary>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType mainHostIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            DateTime nowTime = FormatConvertHelper.ConvertToDateV2(bodyByteArray, DateTimeType.YMDHM, ref offSet);
            // The seconds and milliseconds are taken from DateTime.Now, so two decodes of the same
            // bytes can differ.
            nowTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            paramDatas.Add(mainHostIndex);
            paramDatas.Add(nowTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
