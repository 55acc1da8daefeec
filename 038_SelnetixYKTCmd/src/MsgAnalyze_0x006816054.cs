/*
 * Handles a response message whose body is empty: both ToBytes and ToBody do nothing.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816054 : IMsgAnalyze
    {
        /// <summary>
        /// 0x006816054 模块应答(扫描成功)
        /// </summary>
        public int MsgID {
            get {
                return 0x006816054;
            }
        }

        public MsgType MsgType
        {
            get {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// offSet is passed by ref but never moved, so a caller parsing after this body resumes at
        /// the same position it passed in.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
}
