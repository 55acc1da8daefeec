/*
 * Reads three bytes from the response body: a door number, a FirstCardMode1 value cast directly
 * from its byte, and a third byte.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000067 : IMsgAnalyze
    {
        public int MsgID { get { return 4199; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The cast does no range check, so a byte with no named FirstCardMode1 member still
            // becomes an enum value holding that number.
            FirstCardMode1 firstCardMode = (FirstCardMode1)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
             // The value of this third byte is dropped; the read only moves offSet one byte
             // further, so offSet ends three bytes past where it began.
             BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(doorNumber);
            paramDatas.Add(firstCardMode);
            paramDatas.Add(firstCardMode);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
