/*
 * Decodes response 0x5C into a door index and a time-group index, one byte each, and appends them
 * to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 门磁报警事件1.
    /// </summary>
    class Response_0x0000005C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x5C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // These enum casts do not check the value, so undefined codes are stored as they are.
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
