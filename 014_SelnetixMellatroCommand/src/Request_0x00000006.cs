/*
 * Request with message code 6 and type Request that carries no payload: ToBytes writes nothing to
 * the stream, and ToBody neither reads bodyByteArray nor moves offSet.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000006 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 6; }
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
    }
}
