/*
 * Serializes the request for message ID 0x00390006: a transaction ID string, then a byte array.
 * ToBytes takes them from list indexes 0 and 1 in that order, and ToBody reads them back in the
 * same order and appends them.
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
    /// E8获取声纹列表请求
    /// </summary>
    public class MsgAnalyze_0x03900006: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            byte[] voiceList = null;
            voiceList = (byte[])msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            // The array goes through WriteByteArray rather than WriteObject, which pairs it with
            // the ReadByteArray call in ToBody.
            BaseParseUtility.WriteByteArray(stream, voiceList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            byte[] voiceList = null;
            // The array is read from the offset that ReadString left, so the two reads must stay
            // in this order to line up with the writes.
            voiceList = BaseParseUtility.ReadByteArray(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(voiceList);
        }

        #endregion
    }

}
