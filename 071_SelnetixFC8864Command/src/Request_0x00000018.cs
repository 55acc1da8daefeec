/*
 * Request 0x18 (24) that writes one ReadCardValidataInfo object, the first parameter, through
 * BaseParseUtility.WriteClassV2; ToBody reads nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000018 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x18; }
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
            // With as, an element of another type becomes null instead of raising
            // InvalidCastException, and that null is passed on to WriteClassV2.
            ReadCardValidataInfo m = paramDatas[0] as ReadCardValidataInfo;
            BaseParseUtility.WriteClassV2<ReadCardValidataInfo>(stream, m);
        }
    }
}
