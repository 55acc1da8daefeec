/*
 * Decodes the 0x36 response: ToBody reads one UInt32 with ReadUInt32Rev at offSet and appends it
 * to paramDatas. ToBytes is empty.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x36
namespace Selnetix.U20C.Command
{
    class Response_0x00000036 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x36; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 ret = 0;
            // offSet is passed by ref, so the caller's position moves along with this read.
            ret = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(ret);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
