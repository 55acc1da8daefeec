/*
 * Describes request 0x03 as a message with an empty body in both directions: ToBytes writes
 * nothing to the stream and ToBody reads nothing. Only the fixed MsgID and MsgType tell it apart.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 查询 IP 配置 0x00000003
    /// <summary>查询 IP 配置 0x00000003 </summary>
    class Request_0x00000003 : IMsgAnalyze
    {
        /// <summary>报文ID</summary>
        public int MsgID
        {
            get { return 0x03; }
        }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
            // Returning Request here marks this class as the request side of message 0x03. Neither
            // getter touches state, so every instance reports the same pair.
            get { return MsgType.Request; }
        }

        /// <summary>将报文体的字节数组解析成参数数据集合</summary>
        /// <param name="paramDatas">参数数据集合</param>
        /// <param name="bodyByteArray">报文体的字节数组</param>
        /// <param name="offSet">字节数组位移</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
    #endregion
}
