/*
 * Reads a single byte from the 0x5F response, casts it to UseType and appends it to paramDatas as
 * the holiday time-limit setting. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 节日使用时限  
    /// </summary>
    class Response_0x0000005F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x5F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // An undefined byte is not rejected; it stays in the enum as its number.
            UseType result = (UseType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        { 
        }
    }
}
