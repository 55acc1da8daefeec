/*
 * Declares response 0xFD with both ToBody and ToBytes empty, so receiving it leaves paramDatas and
 * offSet unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 获取报警的分区信息 0x000000FD
    /// <summary>获取报警的分区信息 0x000000FD </summary>
    class Response_0x000000FD : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x10FD; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        /// <summary>
        /// Because nothing is consumed, the caller's offSet stays where it was on entry, whatever
        /// length of body arrives.
        /// </summary>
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
