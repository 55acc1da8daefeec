/*
 * Reads one byte from the 0x41 response, casts it to GroupIndex and appends it to paramDatas as
 * the only item.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 删除刷卡时段 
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
            // The cast is unchecked, so a byte that GroupIndex does not name is stored as its
            // numeric value.
            GroupIndex result = (GroupIndex)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
