/*
 * Represents request 0x06 with an empty body. Neither ToBytes nor ToBody touches its arguments, so
 * paramDatas may be empty without error, and offSet stays where the caller set it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 读取远程开门记录 0x00000006
    /// <summary>读取远程开门记录 0x00000006 </summary>
    class Request_0x00000006 : IMsgAnalyze
    {
        /// <summary>报文ID</summary>
        public int MsgID
        {
            // The ID is fixed at 0x06. Because ToBytes ignores paramDatas, any items a caller
            // places there are dropped rather than written to the stream.
            get { return 0x06; }
        }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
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
