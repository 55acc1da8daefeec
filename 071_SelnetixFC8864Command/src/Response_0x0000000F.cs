/*
 * Parses the body of response 0x100F into one SpeechSoundSwitchInfo object and appends it to
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000000F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x100F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The bytes consumed and their meaning come from SpeechSoundSwitchInfo through
            // ReadClassV2. This method adds no checks of its own.
            SpeechSoundSwitchInfo speechSoundSwitchInfo = BaseParseUtility.ReadClassV2<SpeechSoundSwitchInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(speechSoundSwitchInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
