/*
 * Encodes request 0x39 as two bytes: the numeric value of a TimeCheckMode, followed by a minute
 * count. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x39
    /// 功能描述     校验时间
    /// </summary>
    class Request_0x00000039 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000039; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            TimeCheckMode timeCheckMode = (TimeCheckMode)paramDatas[0];
            // The minute count must be a boxed byte, so an int argument throws
            // InvalidCastException on unboxing, and the range it can carry is 0 to 255.
            byte byte_Minute = (byte)paramDatas[1];

            stream.WriteByte((byte)timeCheckMode);
            stream.WriteByte(byte_Minute);
        }
        #endregion
    }
}
