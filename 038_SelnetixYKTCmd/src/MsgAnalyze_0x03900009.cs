/*
 * Handles the request for message ID 0x00390009: a transaction ID string, an Int32 voiceLength and
 * a UInt64 crcCheck, in that order. ToBytes pulls them from list indexes 0 to 2, and ToBody
 * appends them back in the same order.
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
    /// E8传送声音请求
    /// </summary>
    public class MsgAnalyze_0x03900009: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            int voiceLength = 0;
            voiceLength = (int)msgDataList[1]; 

            ulong crcCheck = (ulong)0;
            // Index 2 must be an exact boxed ulong. A boxed int such as a plain 0 throws
            // InvalidCastException, so callers pass 0UL, not 0.
            crcCheck = (ulong)msgDataList[2]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            BaseParseUtility.WriteObject(stream, voiceLength);
            BaseParseUtility.WriteObject(stream, crcCheck);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            int voiceLength = 0;
            voiceLength = BaseParseUtility.ReadInt32(bytes, ref offSet); 

            ulong crcCheck = (ulong)0;
            // The fields are read in the order they were written (string, Int32, UInt64), and each
            // read moves offSet past its own field.
            crcCheck = BaseParseUtility.ReadUInt64(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(voiceLength);
            msgDataList.Add(crcCheck);
        }

        #endregion
    }

}
