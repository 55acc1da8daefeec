/*
 * Converts message 0x00060218's Request body, one S7CommInfo object, between list index 0 and its
 * byte form.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S7018 发送"发送给卡机的命令后仍进入等卡状态"消息，并接收返回信息
    /// </summary>
    public class MsgAnalyze_0x000S7018 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00060218;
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
            // Unlike the neighbouring S7SysInfo messages, this one carries S7CommInfo; a list item
            // of the other type becomes null here.
            S7CommInfo s7CommInfo = msgDataList[0] as S7CommInfo;
            stream.WriteClass<S7CommInfo>(s7CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The read type must be S7CommInfo to match what ToBytes wrote.
            S7CommInfo s7CommInfo = bytes.ReadClass<S7CommInfo>(ref offSet, true);
            msgDataList.Add(s7CommInfo);
        }
    }
}
