/*
 * Parses response 0x9E by reading a single unsigned 16-bit length and appending it to paramDatas.
 * ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 服务器下发透传至客户端 0x0000009E
    /// <summary>服务器下发透传至客户端 0x0000009E </summary>
    class Response_0x0000009E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x109E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The length is stored as a boxed ushort, so consumers must unbox it as ushort. Any
            // bytes after it are left for the caller, who resumes from the returned offSet.
            ushort len = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            paramDatas.Add(len);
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
