/*
 * Decodes the 0x22 response: ToBody reads one UInt32 with ReadUInt32Rev starting at offSet and
 * appends it boxed to paramDatas. ToBytes is left empty.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x22
namespace Selnetix.U20C.Command
{
    class Response_0x00000022 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x22; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 val = 0;
            val = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            // Callers must unbox this entry as UInt32; unboxing it as int throws
            // InvalidCastException.
            paramDatas.Add(val);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
