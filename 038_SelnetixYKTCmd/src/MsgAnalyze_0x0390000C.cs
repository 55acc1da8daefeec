/*
 * Serializes the request for message ID 0x0039000C, whose body is a single transaction ID string.
 * It is written from msgDataList[0] and appended back on decode.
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
    /// 获取E8声音转文本结果请求
    /// </summary>
    public class MsgAnalyze_0x0390000C: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0039000C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            BaseParseUtility.WriteObject(stream, transactionID);
        }

        /// <summary>
        /// offSet ends just past the string, which is the end of this body.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 
            msgDataList.Add(transactionID);
        }

        #endregion
    }

}
