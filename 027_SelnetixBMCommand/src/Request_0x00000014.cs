/*
 * Encodes request 0x14 as an IMsgAnalyze message whose only payload is one SpeechSoundSwitchInfo
 * object, serialized into the stream by BaseParseUtility.WriteClassV2. ToBody is empty, so only
 * ToBytes produces bytes.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x14
    /// 功能描述     语音开关设置
    /// </summary>
    class Request_0x00000014 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000014; }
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
            // The first parameter is read with as, so an object of any other type becomes null
            // here instead of throwing.
            SpeechSoundSwitchInfo speeshSoundSwitchInfo = paramDatas[0] as SpeechSoundSwitchInfo;
            BaseParseUtility.WriteClassV2<SpeechSoundSwitchInfo>(stream, speeshSoundSwitchInfo);
        }
        #endregion
    }
}
