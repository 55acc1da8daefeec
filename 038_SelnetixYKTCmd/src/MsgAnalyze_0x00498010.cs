/*
 * Identifies message 0x00498010 as a Response with an empty body. ToBytes writes nothing, and
 * ToBody reads nothing and adds nothing to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 推送播放状态事件
    /// </summary>
    public class MsgAnalyze_0x00498010 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498010; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
           
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
}
