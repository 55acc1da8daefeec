/*
 * Carries request message 393731 as one S7SysInfo: ToBytes writes the list's first item through
 * WriteClass with true, and ToBody reads the same type with ReadClass and appends it.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机恢复在线/离线
    /// </summary>
    public class MsgAnalyze_0x000S7003 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393731; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // With an empty list the indexer throws; with an item that is not an S7SysInfo, as
            // yields null.
            S7SysInfo ticketInfo = msgDataList[0] as S7SysInfo;
            BaseParseUtility.WriteClass(stream, ticketInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7SysInfo ticketInfo = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
