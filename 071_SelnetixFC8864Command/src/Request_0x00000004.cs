/*
 * Encodes request 0x0004 for the controller. ToBytes serializes the first parameter with
 * WriteClassV2 straight onto the stream, and ToBody does nothing because this class decodes no
 * reply.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Writes the TCP parameters: the body is the one IPInfo the caller passes.
    /// </summary>
    internal class Request_0x00000004 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0004; }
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
            // The as-cast gives null when paramDatas[0] is not an IPInfo.
            IPInfo ipInfo = paramDatas[0] as IPInfo;
            BaseParseUtility.WriteClassV2(stream, ipInfo);
        }


        #endregion
    }
}
