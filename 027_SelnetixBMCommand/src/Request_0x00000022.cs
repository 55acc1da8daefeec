/*
 * Encodes request 0x22 with a one-byte payload taken from a bool: true is sent as 0x01 and false
 * as 0x00. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x22
    /// 功能描述     语音发生切换,仅用于站是带语音
    /// </summary>
    class Request_0x00000022 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000022; }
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
            // Unboxing needs a boxed bool; any other type throws InvalidCastException, and null
            // throws NullReferenceException.
            bool isNoVoice = (bool)paramDatas[0];

            stream.WriteByte((byte)(isNoVoice ? 0x01 : 0x00));
        }
        #endregion
    }
}
