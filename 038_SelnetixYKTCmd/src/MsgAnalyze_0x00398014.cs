/*
 * Handles request message 0x00398014, whose body is three strings, taskId, userName and passWord,
 * followed by the int userId. ToBytes takes these four values from msgDataList slots 0 to 3 and
 * writes them in order. ToBody reads the same four fields at offSet and appends them, leaving the
 * list in the layout ToBytes expects.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取进程信息
    /// </summary>
    public class MsgAnalyze_0x00398014 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398014; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            string userName = string.Empty;
            string passWord = string.Empty;
            int userId = 0;
            taskId = (string)msgDataList[0];
            userName = (string)msgDataList[1];
            passWord = (string)msgDataList[2];
            // The (int) cast unboxes, so slot 3 must hold a boxed int exactly. A boxed long, a
            // short or null there throws.
            userId = (int)msgDataList[3];

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteObject(stream, userName);
            BaseParseUtility.WriteObject(stream, passWord);
            BaseParseUtility.WriteObject(stream, userId);

            
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            string userName = string.Empty;
            string passWord = string.Empty;
            int userId = 0;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            userName = BaseParseUtility.ReadString(bytes, ref offSet);
            passWord = BaseParseUtility.ReadString(bytes, ref offSet);
            // The int is read last, after the three strings, matching the position at which
            // ToBytes writes userId.
            userId = BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(taskId);
            msgDataList.Add(userName);
            msgDataList.Add(passWord);
            msgDataList.Add(userId);

        }
    }
}
