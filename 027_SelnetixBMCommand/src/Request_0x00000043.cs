/*
 * Encodes request 0x43 by passing the plaintext bytes from the first parameter to
 * BaseParseUtility.WriteByteArrayV2, which forms the whole payload. ToBody is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x43
    /// 功能描述     停止测距
    /// </summary>
    class Request_0x00000043 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000043; }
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
            // byte[] 是明文命令信息
            List<byte> list_Content_Plaintext = paramDatas[0] as List<byte>;
            // If the first parameter is not a List<byte>, as yields null and the ToArray call
            // throws NullReferenceException.
            BaseParseUtility.WriteByteArrayV2(stream, list_Content_Plaintext.ToArray());
        }
        #endregion
    }
}
