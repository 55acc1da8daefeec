/*
 * Converts request message 393740 between one S7CommInfo and bytes; the object sits at index 0
 * when writing and is appended after any existing items when reading.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机修改企业消息
    /// </summary>
    public class MsgAnalyze_0x000S700C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393740; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An empty list makes the indexer throw ArgumentOutOfRangeException before anything is
            // written.
            S7CommInfo ticketInfo = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass(stream, ticketInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7CommInfo ticketInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
