/*
 * Reads a door number and a one-byte status from the response body and appends them to paramDatas
 * in that order; ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000052 : IMsgAnalyze
    {
        public int MsgID { get { return 4178; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Any nonzero byte becomes true; only 0 gives false.
            bool status = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) ==0?false:true;
        
            paramDatas.Add(doorNumber);
            paramDatas.Add(status);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
