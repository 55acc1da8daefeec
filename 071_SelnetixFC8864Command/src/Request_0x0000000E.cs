/*
 * Request 0xE (14) whose body is one SpeechSoundSwitchInfo, taken from the first parameter and
 * written by BaseParseUtility.WriteClassV2; ToBody reads nothing back.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000000E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0xE; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The as cast yields null instead of throwing when the element has another type, so
            // WriteClassV2 then receives null.
            SpeechSoundSwitchInfo speechSoundSwitchInfo = paramDatas[0]as SpeechSoundSwitchInfo;
            BaseParseUtility.WriteClassV2<SpeechSoundSwitchInfo>(stream,speechSoundSwitchInfo);
        }
    }
}
