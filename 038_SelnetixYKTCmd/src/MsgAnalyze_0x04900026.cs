/*
 * Declares the response for message ID 0x00490026 with an empty body. Neither method reads or
 * writes any data.
 */
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using Selnetix.Comm;

using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.HCC;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 后台下载业务数据请求
    /// </summary>
    public class MsgAnalyze_0x04900026: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490026; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        /// <summary>
        /// offSet is not advanced, since no field is read.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {


        }

        #endregion
    }
}
