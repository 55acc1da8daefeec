/*
 * Request 0x21 (33) with no body: neither method reads the parameter list or writes to the stream.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000021 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x21; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Adds no bytes, so only the ID and request type describe this message.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            
        }
    }
}
