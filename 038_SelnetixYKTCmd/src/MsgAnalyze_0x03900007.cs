/*
 * Handles the request for message ID 0x00390007, whose body is a transaction ID string followed by
 * a GetAmountType value. The data list mirrors this order, and ToBody rebuilds the enum from an
 * Int32 read.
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
    public class MsgAnalyze_0x03900007: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            GetAmountType amountType = (GetAmountType)0;
            // Index 1 must hold a boxed GetAmountType. A null element throws on unboxing, and
            // another boxed type fails the cast.
            amountType = (GetAmountType)msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            BaseParseUtility.WriteObject<GetAmountType>(stream, amountType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            GetAmountType amountType = (GetAmountType)0;
            // The value is read as an Int32 and cast, so any integer in the stream becomes a
            // GetAmountType, even one matching no named member.
            amountType = (GetAmountType)BaseParseUtility.ReadInt32(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(amountType);
        }

        #endregion
    }

}
