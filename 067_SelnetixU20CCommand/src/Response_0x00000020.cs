/*
 * Decodes the 0x20 response: ToBody reads one UInt32 with ReadUInt32Rev at offSet and appends it
 * to paramDatas. ToBytes writes nothing.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x20
namespace Selnetix.U20C.Command
{
    class Response_0x00000020 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x20; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 val = 0;
            // offSet is passed by ref, so the caller sees whatever position ReadUInt32Rev leaves.
            val = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(val);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
