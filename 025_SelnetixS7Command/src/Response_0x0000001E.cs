/*
 * Reads two single bytes from the 0x1E response, a check mode followed by a data byte. Both are
 * appended to paramDatas in that same order.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7,  校验时间
    /// </summary>
    class Response_0x0000001E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast does not check the byte against the members of TimeCheckMode, so an
            // undefined value passes through as its raw number.
            TimeCheckMode mode = (TimeCheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte data = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(mode);
            paramDatas.Add(data);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
