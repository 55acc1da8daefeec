/*
 * Handles request message 0x00398017, whose body is only the taskId string. ToBytes writes slot 0
 * of msgDataList to the stream, and ToBody reads one string at offSet and appends it to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 注销
    /// </summary>
    public class MsgAnalyze_0x00398017:IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398017; }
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
