/*
 * Defines request 0x1D as an IMsgAnalyze message with no payload: ToBody and ToBytes are both
 * empty, so the message is identified only by its code 0x1D and the Request type.
 */
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x1D
    /// 功能描述     物料计量方法设置
    /// </summary>
    class Request_0x0000001D : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000001D; }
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
            
        }
        #endregion
    }
}
