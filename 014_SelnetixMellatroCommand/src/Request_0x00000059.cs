/*
 * Serializes request 89 (0x59), carrying only the SDID from paramDatas[0], cast to SDIDType and
 * narrowed to byte; other entries are ignored.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000059 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 89; }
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
            // An empty list throws ArgumentOutOfRangeException here, before the stream is touched.
            SDIDType sdid = (SDIDType)paramDatas[0];

            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
    }
}
