/*
 * Declares the request/response tag and the contract for message analyzers. Each implementation
 * reports its message ID and direction, reads a body from a byte array starting at offSet and
 * moves offSet forward, and writes parameter data to a stream.
 */
namespace Selnetix.Comm
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 消息类型
    /// </summary>
    public enum MsgType
    {
        Request,
        Response
    }

    /// <summary>
    /// 消息解析器: 报文体与结构之间的映射, 由消息ID查找
    /// </summary>
    public interface IMsgAnalyze
    {
        int MsgID { get; }

        MsgType MsgType { get; }

        void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet);

        void ToBytes(Stream stream, List<object> paramDatas);
    }
}
