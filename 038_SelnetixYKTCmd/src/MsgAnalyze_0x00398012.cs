/*
 * Handles request message 0x00398012, whose body is two strings, taskId and then context. ToBytes
 * reads them from msgDataList slots 0 and 1 and writes them in that order. ToBody reads two
 * strings from bytes at offSet and appends them in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置云台控制解析
    /// </summary>
    public class MsgAnalyze_0x00398012 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398012; }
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
        /// Swapping the two reads would put context into slot 0, because the wire holds no field
        /// names, only values in order.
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
