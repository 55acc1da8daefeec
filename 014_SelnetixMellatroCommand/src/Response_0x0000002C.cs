/*
 * Parses response 0x2C: one unsigned 64-bit value is read from the body and appended to paramDatas
 * as a ulong.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x0000002C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x2C; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) 
        {
            // The value stays a single ulong, and no further fields are read after it.
            ulong crcMd5 = BaseParseUtility.ReadUInt64(bodyByteArray, ref offSet);
            paramDatas.Add(crcMd5);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
