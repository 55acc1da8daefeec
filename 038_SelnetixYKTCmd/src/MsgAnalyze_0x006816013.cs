/*
 * Handles response message 0x06816013, which has no body: ToBytes emits no bytes and ToBody parses
 * none.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816013 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816013; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// Adds nothing to msgDataList and leaves offSet untouched.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
