/*
 * Reads one byte from the 0x70 response and appends it unchanged to paramDatas. No enum conversion
 * is applied, so callers receive the raw byte.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7, 校验打开掉电自动关功能
    /// </summary>
    class Response_0x00000070 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x70; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Any byte value is accepted, and nothing here maps it to on or off.
            byte type = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(type);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
