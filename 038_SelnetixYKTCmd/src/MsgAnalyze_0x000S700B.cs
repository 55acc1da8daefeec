/*
 * Serializes request message 393739 as a list of S7CommInfo: ToBytes writes the whole list held at
 * index 0 with WriteClassList, and ToBody reads one list back and appends it as a single item.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S700B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393739; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            List<S7CommInfo> ticketInfo = msgDataList[0] as List<S7CommInfo>;
            BaseParseUtility.WriteClassList<List<S7CommInfo>, S7CommInfo>(stream, ticketInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded list is added as one element, not spread into msgDataList.
            List<S7CommInfo> ticketInfo = BaseParseUtility.ReadClassList<List<S7CommInfo>, S7CommInfo>(bytes, ref offSet);
            msgDataList.Add(ticketInfo);
        }
    }
}
