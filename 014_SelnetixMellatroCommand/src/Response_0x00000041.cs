/*
 * Decodes response 0x41 as two single bytes, a door index and a time-group index. Each is cast to
 * its enum and added to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 联动开门.
    /// </summary>
    class Response_0x00000041 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x41; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // These enum casts do no range check, so any byte value becomes an enum value even
            // when no member has that value.
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            GroupIndex timeGroupIndex = (GroupIndex)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
            paramDatas.Add(timeGroupIndex);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
