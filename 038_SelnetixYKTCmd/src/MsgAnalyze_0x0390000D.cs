/*
 * Handles message ID 0x0039000D, which MsgType reports as a Request. Its body is a result code
 * string followed by a byte array, and the list holds them at indexes 0 and 1 in that wire order.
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
    /// 声音转文本完成响应
    /// </summary>
    public class MsgAnalyze_0x0390000D: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0039000D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string resultCode = string.Empty;
            resultCode = (string)msgDataList[0]; 

            byte[] transactionID = null;
            // In this message the transaction ID is a byte array, not a string, and it comes
            // second, after the result code.
            transactionID = (byte[])msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, resultCode);
            BaseParseUtility.WriteObject(stream, transactionID);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string resultCode = string.Empty;
            resultCode = BaseParseUtility.ReadString(bytes, ref offSet); 
            byte[] transactionID = null;
            // The array is read from where ReadString left offSet, so swapping the two reads would
            // misparse both fields.
            transactionID = BaseParseUtility.ReadByteArray(bytes, ref offSet); 
            msgDataList.Add(resultCode);
            msgDataList.Add(transactionID);
        }

        #endregion
    }

}
