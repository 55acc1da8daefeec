/*
 * Reads a door number and a control byte, and appends the door number and a bool that is true only
 * when the control byte equals 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000063 : IMsgAnalyze
    {
        public int MsgID { get { return 4195; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Because the test is "== 1", a byte such as 0x02 gives false rather than true.
            bool bControl = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1;

            paramDatas.Add(doorNumber);
            paramDatas.Add(bControl);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
