/*
 * Identifies message 0x0049800F as a Response whose body carries nothing. ToBytes writes no bytes,
 * and ToBody leaves offSet and msgDataList as it received them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取图像右上角信息
    /// </summary>
    public class MsgAnalyze_0x0049800F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049800F; }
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
