/*
 * The handler has a body of zero bytes. ToBytes leaves the stream untouched and ToBody neither
 * advances offSet nor appends anything, so any bytes after the header are left for the caller to
 * handle.
 */
using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;

using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S710B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0007020B; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            // Returns Response unconditionally, independent of any message content.
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {

        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {

        }

        #endregion
    }


}
