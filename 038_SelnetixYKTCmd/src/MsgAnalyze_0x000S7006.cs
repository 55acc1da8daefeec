/*
 * Encodes request message 393734 as a single S7CommInfo written by WriteClass with true and read
 * back by ReadClass, which appends the result to the caller's list.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机通知平台充值完成
    /// </summary>
    public class MsgAnalyze_0x000S7006 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393734; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Only index 0 is read; further items in the list are ignored, and an item of another
            // type turns into null.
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
