/*
 * Serialises message 0x00050201's body as a single CardAuthorize using the Ex variants of the
 * class writer and reader, with CreateInstance<CardAuthorize> passed as the reader's factory.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x00050201 查询门口人脸机工作状态
    /// </summary>
    public class MsgAnalyze_0x00050201 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00050201;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Index 0 must hold a CardAuthorize; any other type is turned into null by the
            // as-cast.
            CardAuthorize cardAuthorize = msgDataList[0] as CardAuthorize;
            stream.WriteClassEx<CardAuthorize>(cardAuthorize);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            CardAuthorize cardAuthorize = bytes.ReadClassEx<CardAuthorize>(ref offSet, BaseObject.InstanceCreator.CreateInstance<CardAuthorize>);
            // Exactly one item is appended per call.
            msgDataList.Add(cardAuthorize);
        }
    }
}
