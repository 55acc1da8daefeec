/*
 * Handles the request for message ID 0x00390005, whose body carries only a transaction ID string.
 * It is written from msgDataList[0] and, on decode, appended to the list.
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
    /// E8获取专项业务信息请求
    /// </summary>
    public class MsgAnalyze_0x03900005: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390005; }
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
        /// ToBody only appends, so any entries already in msgDataList stay in place and the
        /// transaction ID lands after them.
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
