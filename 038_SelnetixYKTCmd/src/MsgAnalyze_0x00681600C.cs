/*
 * Handles message ID 0x0681600C as a response with an empty body: ToBytes writes nothing to the
 * stream and ToBody reads nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681600C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0681600C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// Leaves offSet unchanged and adds no entry to msgDataList.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
