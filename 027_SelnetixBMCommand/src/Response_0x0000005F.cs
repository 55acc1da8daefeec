/*
 * Reads a door number and a flag byte, and stores the door number and a bool that is true only
 * when the flag byte equals 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000005F : IMsgAnalyze
    {
        public int MsgID { get { return 4191; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // This is an equality test, not a nonzero test: a flag of 2 or 0xFF gives false, and
            // only exactly 1 gives true.
            bool bJustPassword = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1;

            paramDatas.Add(doorNumber);
            paramDatas.Add(bJustPassword);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
