/*
 * Decodes the 0x21 response into a single UInt32 from ReadUInt32Rev, which becomes the only item
 * this method adds to paramDatas. ToBytes is empty.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.U20C.Command
{
    class Response_0x00000021 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x21; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 val = 0;
            // The ref offSet carries the read position back to the caller.
            val = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(val);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
