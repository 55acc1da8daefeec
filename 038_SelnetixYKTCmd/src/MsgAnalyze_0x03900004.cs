/*
 * Serializes the request for message ID 0x00390004: a transaction ID string followed by a
 * DateTime. Both methods keep that field order, and the data list follows it too, with the string
 * at index 0 and the time at index 1.
 */
using System;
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
    /// E8发送联动日志文件请求
    /// </summary>
    public class MsgAnalyze_0x03900004: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390004; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string transactionID = string.Empty;
            transactionID = (string)msgDataList[0]; 

            DateTime fileTime = DateTime.Now;
            // Index 1 must hold a boxed DateTime. A null there throws NullReferenceException on
            // unboxing, and any other type throws InvalidCastException.
            fileTime = (DateTime)msgDataList[1]; 

            BaseParseUtility.WriteObject(stream, transactionID);
            BaseParseUtility.WriteObject(stream, fileTime);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string transactionID = string.Empty;
            transactionID = BaseParseUtility.ReadString(bytes, ref offSet); 

            DateTime fileTime = DateTime.Now;
            // The time is read second because ReadString has already moved offSet to the start of
            // the time field.
            fileTime = BaseParseUtility.ReadDateTime(bytes, ref offSet); 
            msgDataList.Add(transactionID);
            msgDataList.Add(fileTime);
        }

        #endregion
    }

}
