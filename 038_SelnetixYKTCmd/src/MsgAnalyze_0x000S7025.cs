/*
 * Message 0x00060225's Request body is a deviceNo string followed by a CardAuthorize; ToBytes
 * writes both from list indexes 0 and 1, and ToBody reads them back in that order and appends
 * them.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S7025 发送"下载社保卡授权信息"消息，并接收返回信息
    /// </summary>
    public class MsgAnalyze_0x000S7025 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00060225;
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
            // The string is cast directly and throws on a wrong type, while the CardAuthorize uses
            // as and becomes null instead.
            string deviceNo = (string)msgDataList[0];
            CardAuthorize carbAuthorize = msgDataList[1] as CardAuthorize;
            stream.WriteObject(deviceNo);
            stream.WriteClass<CardAuthorize>(carbAuthorize, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The string must be read before the object, matching the write order in ToBytes.
            string deviceNo = bytes.ReadString(ref offSet);
            CardAuthorize cardAuthorize = bytes.ReadClass<CardAuthorize>(ref offSet, true);

            msgDataList.Add(deviceNo);
            msgDataList.Add(cardAuthorize);
        }
    }
}
