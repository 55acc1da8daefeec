/*
 * Carries request message 393743 as a list of S7CommInfo; ToBytes writes the list found at index 0
 * through WriteClassList and ToBody reads one list with ReadClassList and appends it whole.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 心跳时收到的上传充值包
    /// </summary>
    public class MsgAnalyze_0x000S700F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393743; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
           // The first item must be a List<S7CommInfo>; an array or any other collection of
           // S7CommInfo becomes null through as.
           List<S7CommInfo> ticketInfo = msgDataList[0] as List<S7CommInfo>;
            BaseParseUtility.WriteClassList<List<S7CommInfo>, S7CommInfo>(stream, ticketInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<S7CommInfo> ticketInfo = BaseParseUtility.ReadClassList<List<S7CommInfo>, S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}
