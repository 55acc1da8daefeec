/*
 * Serializes request 73 (0x49), whose body is just the SDIDType from paramDatas[0] narrowed to a
 * byte; ToBody does nothing.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000049 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 73; }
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
            // Entries after index 0 are ignored, and an empty list throws
            // ArgumentOutOfRangeException.
            SDIDType sdid = (SDIDType)paramDatas[0];

            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
    }
}
