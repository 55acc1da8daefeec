/*
 * Reads response 0x45 as a door index byte followed by a time-group byte. Both values are cast to
 * enums and appended to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 系统自动开门
    /// </summary>
    class Response_0x00000045 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x45; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Casting a byte to an enum does not check that the value is defined, so unknown codes
            // pass through unchanged.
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
