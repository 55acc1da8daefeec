/*
 * Reads one byte from the 0x75 response, casts it to UrgentType as the emergency opening mode, and
 * appends it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 紧急开门模式
    /// </summary>
    class Response_0x00000075 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x75; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // No range check is made, so a byte outside the members of UrgentType is kept as its
            // numeric value.
            UrgentType urgentMode = (UrgentType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(urgentMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
