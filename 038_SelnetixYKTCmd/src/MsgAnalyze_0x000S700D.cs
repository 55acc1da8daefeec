/*
 * Encodes request message 393741 as a single S7CommInfo, serialized with WriteClass and the true
 * flag and parsed with ReadClass from the current offSet.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机发送给平台的企业消息
    /// </summary>
    public class MsgAnalyze_0x000S700D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393741; }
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
            // The object read here is appended, so its position in msgDataList depends on what the
            // caller already put there.
            S7CommInfo ticketInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
