/*
 * Serializes the request for message ID 0x00390008: a transaction ID string and then an int
 * maxLength. Both directions use the same field order, with the string at list index 0 and the int
 * at index 1.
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
    /// E8获取声音请求
    /// </summary>
    public class MsgAnalyze_0x03900008: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            int maxLength = 0;
            // Unboxing needs an exact boxed int at index 1. A boxed long or short throws
            // InvalidCastException even when its value would fit.
            maxLength = (int)msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            BaseParseUtility.WriteObject(stream, maxLength);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            int maxLength = 0;
            // ReadInt32 continues from where ReadString stopped, and its result becomes index 1 of
            // the decoded list.
            maxLength = BaseParseUtility.ReadInt32(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(maxLength);
        }

        #endregion
    }

}
