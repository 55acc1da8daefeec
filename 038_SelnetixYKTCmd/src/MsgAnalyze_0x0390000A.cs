/*
 * Serializes the request for message ID 0x0039000A: a transaction ID string followed by an int
 * voiceKey. The list order and the wire order match, with the string first and the key second.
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
    /// E8传送声音完成请求
    /// </summary>
    public class MsgAnalyze_0x0390000A: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0039000A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            int voiceKey = 0;
            // Index 1 must be a boxed int; null or another numeric type makes the unboxing throw.
            voiceKey = (int)msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            BaseParseUtility.WriteObject(stream, voiceKey);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            int voiceKey = 0;
            // The key is read right after the string, using the offset ReadString left, and is
            // appended after the transaction ID.
            voiceKey = BaseParseUtility.ReadInt32(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(voiceKey);
        }

        #endregion
    }

}
