/*
 * Declares the request side of message 0x1D with an empty body. ToBody adds nothing to paramDatas
 * and ToBytes writes nothing to the stream. The message therefore carries only its ID and its
 * Request type.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 对时数据
    /// </summary>
    class Request_0x0000001D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
        #endregion
    }
}
