/*
 * Handles response message 0x06816018, whose body is empty on both sides.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816018 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816018; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// No bytes are consumed, so offSet is unchanged and msgDataList gets no entry.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
