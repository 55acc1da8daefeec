/*
 * Defines request 0x2A as an IMsgAnalyze message that carries no payload: ToBody and ToBytes are
 * both empty, so nothing reaches the stream and paramDatas is never read.
 */
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x2A
    /// 功能描述     查询试验档案
    /// </summary>
    class Request_0x0000002A : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000002A; }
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
