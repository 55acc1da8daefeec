/*
 * Request 0x4C (MsgID 76) is sent with an empty body, and both interface methods do nothing.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 设置多卡同开群
    /// </summary>
    class Request_0x0000004C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 76; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Nothing is read from paramDatas or written to the stream, so an empty parameter list
        /// works.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
