/*
 * Request 0x31 (49) with no body: both methods ignore their arguments and write nothing.
 */
using Selnetix.Comm;
using System.IO;
using System.Collections.Generic;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000031 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x31; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// The stream gets zero bytes from this request.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
