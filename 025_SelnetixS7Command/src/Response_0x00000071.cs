/*
 * Reads one byte from the 0x71 response, casts it to OperatorTag as the card issuing mode, and
 * appends it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 发卡方式  
    /// </summary>
    class Response_0x00000071 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x71; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast is unchecked, so a byte that OperatorTag does not name is stored as its
            // number.
            OperatorTag userCardMode = (OperatorTag)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(userCardMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
