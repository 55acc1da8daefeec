/*
 * Serializes request 88 (0x58) as the SDID from paramDatas[0] and then the GroupIndex from
 * paramDatas[1], each narrowed to byte; ToBody leaves offSet unchanged.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000058 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 88; }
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

            // Both casts run before either write, so a bad second entry leaves nothing partly
            // written.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)gi);
        }
    }
}
