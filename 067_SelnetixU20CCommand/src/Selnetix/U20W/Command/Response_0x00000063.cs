/*
 * Decodes the 0x63 response in the U20W namespace: ToBody reads one uint with ReadUInt32, not the
 * ReadUInt32Rev the U20C responses use, and appends it to paramDatas.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.U20W.Command
{
    class Response_0x00000063 : IMsgAnalyze

    {
        public int MsgID
        {
            get
            {
                return 0x63;
            }
        }

        public MsgType MsgType
        {
            get { return Comm.MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint count = 0;
            // Because offSet is a ref argument, the position after this read goes back to the
            // caller.
            count = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            paramDatas.Add(count);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            ;
        }
    }
}
