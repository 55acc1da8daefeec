/*
 * Handles message 0x0006021D, a Request whose body is one S7CommInfo, encoding it from list index
 * 0 and decoding it into a new list item.
 */
using System.Collections.Generic;

using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S701D 发送社保卡读卡机消息
    /// </summary>
    public class MsgAnalyze_0x000S701D : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0006021D;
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
            // The as-cast turns a wrong-type item into null instead of throwing.
            S7CommInfo s7CommInfo = msgDataList[0] as S7CommInfo;
            stream.WriteClass<S7CommInfo>(s7CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reads S7CommInfo, the same type ToBytes writes, with the matching true flag.
            S7CommInfo s7CommInfo = bytes.ReadClass<S7CommInfo>(ref offSet, true);
            msgDataList.Add(s7CommInfo);
        }
    }
}
