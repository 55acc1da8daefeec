/*
 * Serializes request 72 (0x48) from paramDatas[0] as SDIDType and paramDatas[1] as GroupIndex,
 * writing each narrowed to byte with the SDID first.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000048 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 72; }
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
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex gi = (GroupIndex)paramDatas[1];

            // In the default unchecked context, narrowing an enum to byte keeps only its low eight
            // bits, so both values are expected to fit in 0–255.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)gi);
        }
    }
}
