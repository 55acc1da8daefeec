/*
 * Declares a response message ID with an empty body; serializing writes nothing and parsing adds
 * no items to msgDataList.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816056 : IMsgAnalyze
    {
        /// <summary>
        /// 0x006816056 写模块端口属性表_成功
        /// </summary>
        public int MsgID {
            get {
                return 0x006816056;
            }
        }

        public MsgType MsgType {
            get {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        /// <summary>
        /// Leaves offSet untouched because nothing is read, so parsing of any following data starts
        /// at the same index.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
}
