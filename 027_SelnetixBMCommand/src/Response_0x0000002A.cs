/*
 * Parses response 0x2A as a one-byte status, turns it into a bool and appends it to paramDatas.
 * Nothing is serialized.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 下载人脸底库（取消） 0x0000002A
    /// <summary>下载人脸底库（取消） 0x0000002A </summary>
    class Response_0x0000002A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x102A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Only the exact byte 0x01 gives true. A byte of 0x00, 0x02 or 0xFF gives false, so
            // any value other than one is reported as false.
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
