/*
 * Identifies message 0x0049800C as a Response with an empty body. ToBytes writes no bytes, and
 * ToBody reads none, so offSet and msgDataList stay unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 删除文件
    /// </summary>
    public class MsgAnalyze_0x0049800C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049800C; }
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
