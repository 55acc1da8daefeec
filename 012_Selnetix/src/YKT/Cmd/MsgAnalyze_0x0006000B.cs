/*
 * Describes a response message with no body. ToBytes and ToBody are empty, so nothing is written,
 * read or added to the data list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 终端设备退出登录
    /// </summary>
    public class MsgAnalyze_0x0006000B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0006000B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
