/*
 * Handles request message 0x00398013, whose body is a taskId string followed by a context string.
 * ToBytes takes both from msgDataList slots 0 and 1 and writes them to the stream. ToBody reverses
 * this, reading both strings at offSet and appending them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 启动进程更新配置
    /// </summary>
    public class MsgAnalyze_0x00398013 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398013; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            string context = string.Empty;
            taskId = (string)msgDataList[0];
            context = (string)msgDataList[1];

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteObject(stream, context);
         
        }
        /// <summary>
        /// The list is filled in the same slot order that ToBytes reads from, so a decoded list can
        /// be encoded again unchanged.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            string context = string.Empty;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            context = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(taskId);
            msgDataList.Add(context);
            
        }
    }
}
