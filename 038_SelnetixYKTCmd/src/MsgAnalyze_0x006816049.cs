/*
 * Sends one SpeechSoundSwitchInfo object as the request body and rebuilds it in ToBody, which
 * appends it as the only decoded value. Both sides pass true as the third argument to the class
 * writer and reader.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816049 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 语音播报开关信息（传入：语音播报开关信息）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816049; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            SpeechSoundSwitchInfo info = msgDataList[0] as SpeechSoundSwitchInfo;

            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            SpeechSoundSwitchInfo info = BaseParseUtility.ReadClass<SpeechSoundSwitchInfo>(bytes, ref offSet, true);

            msgDataList.Add(info);
        }
        #endregion
    }
}
