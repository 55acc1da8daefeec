/*
 * Converts the body of request message 393729 between a single S7CommInfo and bytes: ToBytes
 * serializes the first list item, and ToBody reads one back and appends it, so decoding into an
 * empty list restores it at index 0.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机上传充值记录
    /// </summary>
    public class MsgAnalyze_0x000S7001 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393729; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A first item of another type becomes null through as, and an empty list makes the
            // indexer throw.
            S7CommInfo value = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass(stream, value, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7CommInfo value = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(value);
        }
    }
}
