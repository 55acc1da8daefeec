/*
 * Encodes request 0x18 with a one-byte payload: 0x01 when the caller passes true and 0x00 when it
 * passes false. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x18
    /// 功能描述     权限中断切换模式
    /// </summary>
    class Request_0x00000018 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000018; }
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
            // Unboxing needs a boxed bool in paramDatas[0]; any other type throws
            // InvalidCastException, and null throws NullReferenceException.
            bool isPermissionInterrupted = (bool)paramDatas[0];
            stream.WriteByte((byte)(isPermissionInterrupted ? 0x01 : 0x00));
        }
        #endregion
    }
}
