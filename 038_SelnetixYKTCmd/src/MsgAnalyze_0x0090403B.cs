/*
 * Gives response 0x0090403B an empty body. Encoding adds no bytes to the stream, and decoding
 * leaves offSet and the result list unchanged.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    ///删除指定的授权卡
    /// </summary>
    public class MsgAnalyze_0x0090403B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090403B; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
           
        }

        /// <summary>
        /// Nothing is decoded, so offSet is returned exactly as it came in and msgDataList gains no
        /// entry.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
           
        }

        #endregion
    }
}
