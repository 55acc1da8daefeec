/*
 * Turns a request made of a company code and a SpeechSoundSwitchInfo into bytes and parses it
 * back. ToBytes writes the string, then the info object. ToBody reads them in the same order,
 * moving offSet past each, and appends them to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581600A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00581600A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///String compCode
        /// SpeechSoundSwitchInfo info
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string compCode = (string)msgDataList[0];
            SpeechSoundSwitchInfo info = msgDataList[1] as SpeechSoundSwitchInfo;

            BaseParseUtility.WriteObject(stream,compCode);
            BaseParseUtility.WriteClass<SpeechSoundSwitchInfo>(stream, info, true);
        }

        /// <summary>
        ///In
        //包含信息
        ///String compCode
        /// SpeechSoundSwitchInfo info
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string compCode = BaseParseUtility.ReadString(bytes, ref offSet);
            // Passes the same true flag that ToBytes gives WriteClass, and starts at the offset
            // where ReadString left off.
            SpeechSoundSwitchInfo info = BaseParseUtility.ReadClass<SpeechSoundSwitchInfo>(bytes, ref offSet, true);

            msgDataList.Add(compCode);
            msgDataList.Add(info);

        }
        #endregion
    }
}
