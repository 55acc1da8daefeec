/*
 * Serializes request 69 (0x45) from the SDIDType in paramDatas[0] and the GroupIndex in
 * paramDatas[1]. Each is narrowed to byte and passed to WriteObject in that order.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000045 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 69; }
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

            // The SDID must come before the group, because swapping these calls swaps the fields
            // in the body.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)gi);
        }
    }
}
