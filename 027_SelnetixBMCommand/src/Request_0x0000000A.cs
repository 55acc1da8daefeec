/*
 * Serializes request 0x0A from one KeyboardInfo object and lets BaseParseUtility.WriteClassV2
 * produce the body bytes, so the layout depends wholly on how that helper walks KeyboardInfo.
 * Incoming bodies are ignored.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 键盘设置信息 0x0000000A
    /// <summary>键盘设置信息 0x0000000A </summary>
    class Request_0x0000000A : IMsgAnalyze
    {
        /// <summary>报文ID</summary>
        public int MsgID
        {
            get { return 0x0A; }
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
            // Unlike the as-casts used for IPInfo and InterlockingInfo, this direct cast throws
            // InvalidCastException when index 0 holds another type. An empty list throws
            // ArgumentOutOfRangeException.
            KeyboardInfo keyboardInfo = (KeyboardInfo)paramDatas[0];
            BaseParseUtility.WriteClassV2(stream, keyboardInfo);
        }
    }
    #endregion
}
