/*
 * Maps request message 393733 to one S7CommInfo each way; the writer reads index 0 of the list and
 * the reader appends, so callers pair the two by list position.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 平台回复值机同步充值
    /// </summary>
    public class MsgAnalyze_0x000S7005 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393733; }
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
            // Reading starts at offSet, which moves past the consumed bytes so later reads
            // continue from there.
            S7CommInfo ticketInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
