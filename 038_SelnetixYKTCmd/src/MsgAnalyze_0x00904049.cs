/*
 * Converts the 0x00904049 response, holding one SpeechSoundSwitchInfo, to and from bytes. It uses
 * WriteClass and ReadClass, both called with the same true argument.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;

    public class MsgAnalyze_0x00904049 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904049;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var switchInfo = msgDataList[0] as SpeechSoundSwitchInfo;
            // The true argument must match the one ReadClass gets in ToBody so both sides use the
            // same encoding.
            BaseParseUtility.WriteClass<SpeechSoundSwitchInfo>(stream, switchInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded object is appended to msgDataList, so it sits at index 0 for the caller.
            var switchInfo = BaseParseUtility.ReadClass<SpeechSoundSwitchInfo>(bytes, ref offSet, true);
            msgDataList.Add(switchInfo);
        }
    }
}
