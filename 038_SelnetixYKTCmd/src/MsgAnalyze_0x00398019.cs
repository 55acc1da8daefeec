/*
 * Handles request message 0x00398019, whose body is a taskId string followed by a SetLanguageInfo
 * object. ToBytes takes these from msgDataList slots 0 and 1 and writes them in that order. ToBody
 * reads them in the same order and appends them, giving the two-slot layout ToBytes uses.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置语言版本信息
    /// </summary>
    public class MsgAnalyze_0x00398019:IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398019; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            SetLanguageInfo languageInfo = null;
            taskId = (string)msgDataList[0];
            // With as, a slot 1 value of another type becomes null here instead of failing the
            // conversion.
            languageInfo = msgDataList[1] as SetLanguageInfo;

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteClass(stream, languageInfo, true);
            
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            SetLanguageInfo languageInfo = null;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            languageInfo = BaseParseUtility.ReadClass<SetLanguageInfo>(bytes, ref offSet, true);

            msgDataList.Add(taskId);
            msgDataList.Add(languageInfo);

        }
    }
}
