/*
 * Turns the one-byte body of response 0x2D into a bool in paramDatas. The ToBytes side writes
 * nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 停止播音 0x0000002D
    /// <summary>停止播音 0x0000002D </summary>
    class Response_0x0000002D : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID reports 0x102D, which is the class-name number plus 0x1000.
            get { return 0x102D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Because the test compares against 0x01, a body byte of 0x02 yields false, not true.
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
