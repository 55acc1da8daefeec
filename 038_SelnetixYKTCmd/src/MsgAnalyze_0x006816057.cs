/*
 * Declares a response ID whose body is empty; both conversion methods are no-ops.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816057 : IMsgAnalyze
    {
        /// <summary>
        /// 写模块端口属性表_异常
        /// </summary>
        public int MsgID {
            get {
                return 0x006816057;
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
        /// The ref offSet is not advanced, since this message carries no payload after its header.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
}
