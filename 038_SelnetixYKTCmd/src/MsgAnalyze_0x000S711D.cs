/*
 * Registers response message 459293, whose body is empty; ToBytes leaves the stream as it was and
 * ToBody neither moves offSet nor appends to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 回复上次修改的应用参数
    /// </summary>
    public class MsgAnalyze_0x000S711D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 459293; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        { }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        { }
    }
}
