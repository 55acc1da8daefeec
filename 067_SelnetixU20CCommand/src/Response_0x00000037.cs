/*
 * Decodes the 0x37 response into one UInt32 from ReadUInt32Rev, which ToBody appends to
 * paramDatas. ToBytes writes nothing for this message.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x37
namespace Selnetix.U20C.Command
{
    class Response_0x00000037 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x37; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 ret = 0;
            // Callers must unbox this entry as UInt32; any other numeric type throws
            // InvalidCastException.
            ret = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(ret);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
