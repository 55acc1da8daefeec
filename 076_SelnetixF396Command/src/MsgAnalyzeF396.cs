/*
 * Base classes for the F396 message codecs, which carry JSON bodies. A request writes the JSON
 * string from paramDatas[0] to the stream through BaseParseUtility.WriteJson. A response reads the
 * whole body as JSON, turns it into a ResultJsonF396 and appends that to paramDatas. Each concrete
 * command subclass supplies only MsgID and Cmd.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Protocol;
using Selnetix.F396.Struct;

namespace Selnetix.F396.Command
{
    /// <summary>
    /// 请求报文: 报文体是F396ServerHandler放在MessageData[0]的Json字符串(RequesttJsonF396: cmd, data), UTF-8, 不写长度
    /// </summary>
    abstract class RequestF396 : IMsgAnalyzeV2
    {
        /// <summary>报文ID</summary>
        public abstract int MsgID { get; }

        /// <summary>命令字</summary>
        public abstract string Cmd { get; }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
            // Sealed to Request here, so a subclass cannot change the direction.
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据: [0] 请求的Json字符串</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas must have at least one entry, or the indexer throws
            // ArgumentOutOfRangeException. An entry that is not a string becomes null through the
            // as cast.
            string json = paramDatas[0] as string;
            BaseParseUtility.WriteJson(stream, json);
        }
    }

    /// <summary>
    /// 响应报文: 整个报文体是设备的Json(cmd, result_code, result_data), 解析为ResultJsonF396;
    /// result_data由F396ServerHandler按命令转换为对应结构
    /// </summary>
    abstract class ResponseF396 : IMsgAnalyzeV2
    {
        /// <summary>报文ID</summary>
        public abstract int MsgID { get; }

        /// <summary>命令字</summary>
        public abstract string Cmd { get; }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
            // Fixed to Response for every subclass.
            get { return MsgType.Response; }
        }

        /// <summary>将报文体的字节数组解析成参数数据集合</summary>
        /// <param name="paramDatas">参数数据集合: [0] ResultJsonF396</param>
        /// <param name="bodyByteArray">报文体的字节数组</param>
        /// <param name="offSet">字节数组位移</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The whole byte array is read, whatever offSet is on entry.
            string json = BaseParseUtility.ReadJson(bodyByteArray);
            // Add appends, so the ResultJsonF396 lands at [0] only when paramDatas starts out
            // empty.
            paramDatas.Add(JsonHelper.ToObject(json, typeof(ResultJsonF396)));
            // Moving offSet to the end marks the body as fully consumed.
            offSet = bodyByteArray.Length;
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
