/*
 * Handles request message 0x00398015, whose body holds only the taskId string. ToBytes writes slot
 * 0 of msgDataList to the stream. ToBody reads that one string from bytes at offSet and appends
 * it, so the decoded list has a single entry.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取视频流媒体配置解析
    /// </summary>
    public class MsgAnalyze_0x00398015 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398015; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            taskId = (string)msgDataList[0];

            BaseParseUtility.WriteObject(stream, taskId);


        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(taskId);
        }
    }
}
