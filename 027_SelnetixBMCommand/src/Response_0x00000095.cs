/*
 * Decodes the one-byte body of response 0x95 into a bool and appends it to paramDatas. ToBytes
 * does nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 设置透传至客户端的保活心跳时间 0x00000095
    /// <summary>设置透传至客户端的保活心跳时间 0x00000095 </summary>
    class Response_0x00000095 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID reports 0x1095, which is the class-name number plus 0x1000.
            get { return 0x1095; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The result is true only for byte 0x01. A body byte of 0x02 is read as false.
            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 0x01;
            paramDatas.Add(state);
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
