/*
 * Describes a request with no body. Both methods leave the stream, the list and offSet untouched.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804033 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804033; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

    }
}
