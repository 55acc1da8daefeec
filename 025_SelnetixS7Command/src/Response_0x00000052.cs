/*
 * Reads one byte from the 0x52 response, casts it to UseType as the door opening mode, and appends
 * it to paramDatas as the single item.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 ,校验开门方式
    /// </summary>
    class Response_0x00000052 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x52; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The enum cast is unchecked, so bytes outside the members of UseType pass through as
            // raw numbers.
            UseType openDoorMode = (UseType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(openDoorMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
