/*
 * Request 0x4A (MsgID 74) has an empty payload; neither method touches the stream, the body array
 * or the offset.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 查询节假日信息
    /// </summary>
    class Request_0x0000004A :IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 74; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// No parameters are read.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
