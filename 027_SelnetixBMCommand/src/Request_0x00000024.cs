/*
 * Encodes request 0x24 by serializing the ReadCardSoundInfo in paramDatas[0] with
 * BaseParseUtility.WriteClassV2, so that object's written form is the entire payload. ToBody is
 * empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x24
    /// 功能描述     语音设置
    /// </summary>
    class Request_0x00000024 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000024; }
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
            // Because the read uses as, a first parameter of any other type becomes null here
            // rather than throwing.
            ReadCardSoundInfo readCardSound = paramDatas[0] as ReadCardSoundInfo;
            BaseParseUtility.WriteClassV2<ReadCardSoundInfo>(stream, readCardSound);
        }
        #endregion
    }
}
