using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// 远程开门的响应
    /// </summary>
    internal class Response_0x0000006A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get { return 0x6A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        /// <summary>
        /// 将消息数据内容解析成各种数据类型.
        ///     解析消息体(Body)
        /// </summary>
        /// <param name="paramDatas">消息结构类型数组</param>
        /// <param name="bodyByteArray">第1参数所消息的原始完整数据(完整的Byte数组)</param>
        /// <param name="offSet">偏移量</param>
        /// <remarks>
        ///  此方法,处理消息体的解析相关工作.
        /// </remarks>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The card number occupies a fixed 32-byte field, so offSet always advances by 32.
            string cardNum = BaseParseUtility.ReadASCIIV2(bodyByteArray, ref offSet, 32);
            paramDatas.Add(cardNum);
        }
        /// <summary>
        /// 将消息数据内容传换成对应的字节流数据类型的方法
        ///     生成消息体(Body)
        /// </summary>
        /// <param name="paramDatas">消息结构类型数组</param>
        /// <remarks>
        ///  此方法,处理消息体的生成相关工作.
        /// </remarks>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Expects paramDatas[0] to be a string; any other type throws an InvalidCastException,
            // and an empty list throws on the index.
            string cardNum = (string)paramDatas[0];
            BaseParseUtility.WriteObjectASCII(stream, cardNum);
        }
        #endregion
    }
}
