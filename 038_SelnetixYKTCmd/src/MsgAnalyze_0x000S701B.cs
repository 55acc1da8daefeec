/*
 * Serialises the single S7SysInfo that makes up the Request body of message 0x0006021B and
 * restores it on decode.
 */
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S701B 发送"读卡机状态"消息，并接收返回信息
    /// </summary>
    public class MsgAnalyze_0x000S701B : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0006021B;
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
            // A null or wrongly typed item at index 0 reaches WriteClass as null.
            S7SysInfo s7CommInfo = msgDataList[0] as S7SysInfo;
            stream.WriteClass<S7SysInfo>(s7CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7SysInfo s7SysInfo = bytes.ReadClass<S7SysInfo>(ref offSet, true);
            // One S7SysInfo is appended; with an empty starting list it lands at index 0, where
            // ToBytes looks for it.
            msgDataList.Add(s7SysInfo);
        }
    }
}
