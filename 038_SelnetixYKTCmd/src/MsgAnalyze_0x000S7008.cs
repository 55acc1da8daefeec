/*
 * Converts request message 393736 between one S7CommInfo and bytes, using WriteClass with true on
 * the way out and ReadClass on the way in.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 发送定时充值
    /// </summary>
    public class MsgAnalyze_0x000S7008 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393736; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // When the item is another type, the as cast passes null on to WriteClass instead of
            // throwing here.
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
