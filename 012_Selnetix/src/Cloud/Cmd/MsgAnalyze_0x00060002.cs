/*
 * Carries a set of integers in a response, in the same way as the 0x00050002 request. ToBytes
 * writes the HashSet<int> at msgDataList[0], and ToBody reads one at offSet and appends it.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060002：Probe获取Web Server信息
    /// </summary>
    public class MsgAnalyze_0x00060002 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060002; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            HashSet<int> hs = msgDataList[0] as HashSet<int>;

            stream.WriteObject<HashSet<int>, int>(hs);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The set read here is the only entry ToBody adds.
            HashSet<int> hs = bytes.ReadObject<HashSet<int>, int>(ref offSet);

            msgDataList.Add(hs);
        }
        #endregion
    }
}
