/*
 * Reads one signed 32-bit value through ReadInt32Rev and appends it, boxed as int, as the only
 * entry of paramDatas; ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000072 : IMsgAnalyze
    {
        public int MsgID { get { return 4210; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int pwdNumber = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);

            paramDatas.Add(pwdNumber);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
