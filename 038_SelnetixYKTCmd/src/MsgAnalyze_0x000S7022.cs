/*
 * Converts message 0x00060222's Request body, a single S7CommInfo, to bytes and back with
 * WriteClass and ReadClass.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S7022 发送"从社保卡读数据"消息，不接收返回信息
    /// </summary>
    public class MsgAnalyze_0x000S7022 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00060222;
            }
        }


        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A wrong-type item at index 0 becomes null through the as-cast rather than raising an
            // error.
            S7CommInfo s7CommInfo = msgDataList[0] as S7CommInfo;
            stream.WriteClass<S7CommInfo>(s7CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7CommInfo s7CommInfo = bytes.ReadClass<S7CommInfo>(ref offSet, true);
            // Exactly one item is added per decode, after any items the list already holds.
            msgDataList.Add(s7CommInfo);
        }
    }
}
