using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 远程开门 回应 (0x40226 的回应), written as its neighbours 0x00050228/0x00050229:
    /// the client reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050226 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050226; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

    /// <summary>
    /// DK402 紧急开门 回应 (0x40227 的回应).
    /// </summary>
    public class MsgAnalyze_0x00050227 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050227; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
