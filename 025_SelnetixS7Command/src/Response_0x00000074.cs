/*
 * Declares the 0x74 response as carrying no data. ToBody neither reads the body nor moves offSet,
 * and adds nothing to paramDatas, while ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 删除操作员编号
    /// </summary>
    class Response_0x00000074 : IMsgAnalyze
    { 
        public int MsgID
        {
            get { return 0x74; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        { 
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
