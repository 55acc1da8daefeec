/*
 * Parses response 0x26: a result byte followed by a 64-bit unsigned state value, both appended to
 * paramDatas with the result first.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000026 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x26; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The state value is kept as a raw ulong; no bits are decoded here, so callers must
            // interpret it.
            ulong dtState = BaseParseUtility.ReadUInt64(bodyByteArray, ref offSet);
            paramDatas.Add(result);
            paramDatas.Add(dtState);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
