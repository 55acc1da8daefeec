/*
 * Declares the 0x4D response as carrying no parsed data. ToBody adds no items to paramDatas and
 * does not move offSet, and ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 删除节假日设置时间  
    /// </summary>
    class Response_0x0000004D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4D; }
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
