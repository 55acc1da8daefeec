/*
 * Request 0x20 (32) whose body is the ReadCardSoundInfo from the first parameter, serialized by
 * BaseParseUtility.WriteClassV2; ToBody reads nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000020 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x20; }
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
            // as returns null for an element of another type instead of throwing, and that null
            // goes straight to WriteClassV2.
            ReadCardSoundInfo readCardSoundInfo = paramDatas[0] as ReadCardSoundInfo;
            BaseParseUtility.WriteClassV2<ReadCardSoundInfo>(stream, readCardSoundInfo);
        }
    }
}
