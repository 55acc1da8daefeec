/*
 * Identifies message 0x00498006 as a Response whose body carries no fields. ToBytes writes
 * nothing, and ToBody neither reads bytes nor moves offSet nor adds to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取人员信息
    /// </summary>
    public class MsgAnalyze_0x00498006 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498006; }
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
