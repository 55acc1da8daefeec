/*
 * Request 0x2A (42) without a payload: ToBody and ToBytes are both no-ops.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000002A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x2A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// No bytes reach the stream from this request, giving an empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            
        }
    }
}
