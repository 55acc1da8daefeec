/*
 * Declares the 0x0090400E response, which carries no body data.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;

    public class MsgAnalyze_0x0090400E : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0090400E;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// Writes nothing, so the encoded body of this response is empty.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            return;
        }

        /// <summary>
        /// Reads nothing from bytes and leaves both msgDataList and offSet as they were.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            return;
        }
    }
}
