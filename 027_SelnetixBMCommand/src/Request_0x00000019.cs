/*
 * Defines request 0x19 as an IMsgAnalyze message with no payload: ToBody and ToBytes are both
 * empty, so nothing is written and the code 0x19 with the Request type is all it carries.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x19
    /// 功能描述     检验开关设置
    /// </summary>
    class Request_0x00000019 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000019; }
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
