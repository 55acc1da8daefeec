/*
 * Maps request message 0x0039800F to a body of one string, the taskId held in slot 0 of
 * msgDataList. ToBytes writes it to the stream, and ToBody reads it from bytes at offSet and
 * appends it as the only entry it adds to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取录像回放信息解析
    /// </summary>
    public class MsgAnalyze_0x0039800F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0039800F; }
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
