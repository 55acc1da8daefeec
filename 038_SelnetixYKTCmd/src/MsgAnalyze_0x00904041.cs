/*
 * Declares response 0x00904041 with an empty body. Only MsgID and MsgType are meaningful, because
 * ToBytes and ToBody move no payload data.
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
    public class MsgAnalyze_0x00904041 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904041; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// Nothing is written, so the stream position after this call is the same as before it.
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
