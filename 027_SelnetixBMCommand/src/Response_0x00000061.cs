/*
 * Reads a door number and a flag byte from the body, and appends the door number and a bool that
 * is set only when the byte is exactly 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000061 : IMsgAnalyze
    {
        public int MsgID { get { return 4193; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // A flag byte of 0, 2 or any value other than 1 yields false here.
            bool bJustCard = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1;

            paramDatas.Add(doorNumber);
            paramDatas.Add(bJustCard);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
