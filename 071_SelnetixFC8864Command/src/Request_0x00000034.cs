/*
 * Request 0x34 (52) whose body is one byte per RelayOutputType in the first parameter's list, in
 * list order.
 */
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000034 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x34; }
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
            // An empty list writes nothing; an element of another type turns null here and the
            // foreach throws NullReferenceException.
            List<RelayOutputType> relayOutputTypeList = paramDatas[0] as List<RelayOutputType>;
            foreach (RelayOutputType m in relayOutputTypeList)
            {
                stream.WriteByte((byte)m);
            }
        }
    }
}
