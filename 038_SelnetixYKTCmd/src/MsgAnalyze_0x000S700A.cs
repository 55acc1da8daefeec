/*
 * Handles request message 393738 as one S7CommInfo, writing the first list item and appending the
 * decoded one.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S700A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393738; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            S7CommInfo ticketInfo = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass(stream, ticketInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Unlike the other S7CommInfo readers in this namespace, ReadClass also gets true
            // here, matching the flag ToBytes passes to WriteClass.
            S7CommInfo ticketInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(ticketInfo);
        }
    }
}
