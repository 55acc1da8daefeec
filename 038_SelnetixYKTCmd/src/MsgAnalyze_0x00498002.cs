/*
 * Identifies message 0x00498002 as a Response whose body has no fields. ToBytes writes nothing,
 * and ToBody reads nothing, adds nothing to the list and leaves offSet as it was.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取状态(心跳)
    /// </summary>
    public class MsgAnalyze_0x00498002 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498002; }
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
