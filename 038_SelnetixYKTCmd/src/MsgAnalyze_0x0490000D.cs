/*
 * Declares the response for message ID 0x0049000D with an empty body. Neither method touches the
 * stream, the byte buffer or the data list.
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
    /// 启用绑定终止绑定请求
    /// </summary>
    public class MsgAnalyze_0x0490000D: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049000D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        /// <summary>
        /// No bytes are consumed, so offSet keeps the value the caller passed in.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {


        }

        #endregion
    }
}
