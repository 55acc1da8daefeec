/*
 * Serializes request message 393744 as a whole List<S7CommInfo>, paired with ReadClassList on
 * decode so the list comes back as one msgDataList item.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机下发充值包
    /// </summary>
    public class MsgAnalyze_0x000S7010 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393744; }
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
            // ReadClassList advances offSet past every element it reads, and the resulting list is
            // appended as a single object rather than element by element.
            List<S7CommInfo> ticketInfo = BaseParseUtility.ReadClassList<List<S7CommInfo>, S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
