/*
 * Decodes the 0x30 response: ToBody reads one UInt32 with ReadUInt32Rev at offSet and appends it
 * to paramDatas. ToBytes writes nothing for this message.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x30
namespace Selnetix.U20C.Command
{
    class Response_0x00000030 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x30; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 val = 0;
            // Since offSet is a ref argument, the position after this read is handed back to the
            // caller.
            val = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(val);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
