/*
 * Converts request message 393749 between one S7SysInfo and bytes; ToBytes reads the first list
 * item and ToBody appends the decoded one.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 平台收到充值值机通知企业充值，平台下发此消息
    /// </summary>
    public class MsgAnalyze_0x000S7015 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393749; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An empty msgDataList throws ArgumentOutOfRangeException from the indexer before any
            // byte is written to the stream.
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
