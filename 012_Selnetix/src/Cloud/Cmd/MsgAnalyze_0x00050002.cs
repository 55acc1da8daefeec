/*
 * Carries a set of integers in a request. ToBytes writes the HashSet<int> at msgDataList[0], and
 * ToBody reads one at offSet and appends it as the only list entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050002：Probe获取HTTP Server信息
    /// </summary>
    public class MsgAnalyze_0x00050002 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050002; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The as-cast yields null rather than throwing when the element is not a HashSet<int>.
            HashSet<int> hashsetPort = msgDataList[0] as HashSet<int>;
            stream.WriteObject<HashSet<int>, int>(hashsetPort);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            HashSet<int> hashsetPort = bytes.ReadObject<HashSet<int>, int>(ref offSet);
            msgDataList.Add(hashsetPort);
        }
        #endregion
    }
}
