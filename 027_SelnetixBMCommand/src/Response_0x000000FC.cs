/*
 * Declares response 0xFC with empty handlers: ToBody reads nothing and adds nothing, and ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 获取报警的分区信息 0x000000FC
    /// <summary>获取报警的分区信息 0x000000FC </summary>
    class Response_0x000000FC : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID is 0x10FC. Responses 0x10FD and 0x10FE are declared the same way, with the
            // same empty handlers.
            get { return 0x10FC; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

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
