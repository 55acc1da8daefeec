/*
 * Represents response 0x0090403E as a bodiless message. No payload bytes are written on encode,
 * and none are read on decode.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 将指定的记录报文发给消费机接口
    /// </summary>
    public class MsgAnalyze_0x0090403E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090403E; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// Writes no bytes, so whatever msgDataList holds has no effect on what is sent for this
        /// message.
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
