/*
 * Encodes and decodes the body of request message 0x00398001 as three strings kept in msgDataList
 * as taskId, context and path. ToBytes writes them to the stream in that order. ToBody reads them
 * back in the same order and appends them, so the list it fills has the three-slot layout that
 * ToBytes expects.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 更新训练信息
    /// </summary>
    public class MsgAnalyze_0x00398001 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398001; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Needs at least three entries in msgDataList. A missing slot throws, and a non-null value
        /// that is not a string fails the cast.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            string context = string.Empty;
            string path = string.Empty;
            taskId = (string)msgDataList[0];
            context = (string)msgDataList[1];
            path = (string)msgDataList[2];

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteObject(stream, context);
            BaseParseUtility.WriteObject(stream, path);
          
            
        }
        /// <summary>
        /// offSet is passed by ref through each read in turn, so the read order here must stay the
        /// same as the write order in ToBytes.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            string context = string.Empty;
            string path = string.Empty;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            context = BaseParseUtility.ReadString(bytes, ref offSet);
            path = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(taskId);
            msgDataList.Add(context);
            msgDataList.Add(path);
        }
    }
}
