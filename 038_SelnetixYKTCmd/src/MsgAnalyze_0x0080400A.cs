/*
 * Converts request message 0x0080400A between msgDataList and bytes: a string key followed by a
 * SpeechSoundSwitchInfo. ToBody reads the fields in the order ToBytes writes them and advances
 * offSet past each one, so the two methods must change together.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400A;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string dbkey = (string)msgDataList[0];
            // The as cast yields null when index 1 holds another type, while the string cast at
            // index 0 throws instead.
            SpeechSoundSwitchInfo softSwitch = msgDataList[1] as SpeechSoundSwitchInfo;

            stream.WriteObject(dbkey);
            stream.WriteClass(softSwitch, true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string dbkey = bytes.ReadString(ref offSet);
            SpeechSoundSwitchInfo softSwitch = bytes.ReadClass<SpeechSoundSwitchInfo>(ref offSet, true);

            msgDataList.Add(dbkey);
            msgDataList.Add(softSwitch);

        }
        #endregion
    }
}
