/*
 * Encodes request message 393748 as a single S7SysInfo written with WriteClass and the true flag,
 * and decodes it with ReadClass at the current offSet.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机将交易信息上送平台
    /// </summary>
    public class MsgAnalyze_0x000S7014 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393748; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            S7SysInfo ticketInfo = msgDataList[0] as S7SysInfo;
            BaseParseUtility.WriteClass(stream, ticketInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded object is appended after whatever msgDataList already holds, and offSet
            // ends just past its bytes.
            S7SysInfo ticketInfo = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
