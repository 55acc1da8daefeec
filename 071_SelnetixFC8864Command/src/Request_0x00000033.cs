/*
 * Request 0x33 (51) without a payload: ToBody and ToBytes leave everything they receive untouched.
 */
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000033 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x33; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        /// <summary>
        /// Writes no bytes, so only the ID and request type matter.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            
        }
    }
}
