/*
 * Declares the 0x00904008 response, whose body is empty in both directions.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;

    public class MsgAnalyze_0x00904008 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904008;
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
        /// Has no statements, so nothing is written to the stream and the body is empty.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// Consumes no bytes and adds nothing to msgDataList, so offSet stays unchanged.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
