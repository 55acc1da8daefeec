/*
 * Encodes request 0x3B as four bytes, one per ReadCardType in the list passed as the first
 * parameter. A list shorter than four is padded by repeating its last entry. ToBody is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x3B
    /// 功能描述     读卡模式
    /// </summary>
    class Request_0x0000003B : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000003B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            List<ReadCardType> list_ReadCardType_List = paramDatas[0] as List<ReadCardType>;

            // The padding is appended to the caller's own list, so it holds four entries
            // afterwards: [A, B] becomes [A, B, B, B]. An empty list throws
            // ArgumentOutOfRangeException at index Count - 1.
            if (list_ReadCardType_List.Count < 4)
            {
                for (int i = list_ReadCardType_List.Count; i < 4; i++)
                {
                    list_ReadCardType_List.Add(list_ReadCardType_List[list_ReadCardType_List.Count - 1]);
                }
            }
            
            // Only the first four entries are written, so any entries after the fourth are not
            // sent.
            stream.WriteByte((byte)list_ReadCardType_List[0]);
            stream.WriteByte((byte)list_ReadCardType_List[1]);
            stream.WriteByte((byte)list_ReadCardType_List[2]);
            stream.WriteByte((byte)list_ReadCardType_List[3]);
        }
        #endregion
    }
}
