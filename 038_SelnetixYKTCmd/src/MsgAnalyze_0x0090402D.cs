/*
 * Maps response 0x0090402D to an empty body. Only MsgID and MsgType carry information; ToBytes
 * writes no bytes and ToBody reads none back.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 向消费机接口发送班次时段
    /// </summary>
    public class MsgAnalyze_0x0090402D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090402D; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// Nothing from msgDataList is written, so callers may pass an empty list for this message.
        /// </summary>
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
           
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        
        }

        #endregion
    }
}
