/*
 * Encodes request 0x1E by serializing the MainEngineInfo in paramDatas[0] with
 * BaseParseUtility.WriteClassV2, which forms the whole payload. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x1E
    /// 功能描述     查询主机设置
    /// </summary>
    class Request_0x0000001E : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000001E; }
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
             // Because the read uses as, a first parameter of any other type becomes null instead
             // of throwing.
             MainEngineInfo mainEngine = paramDatas[0] as MainEngineInfo;
             BaseParseUtility.WriteClassV2<MainEngineInfo>(stream, mainEngine);
        }
        #endregion
    }
}
