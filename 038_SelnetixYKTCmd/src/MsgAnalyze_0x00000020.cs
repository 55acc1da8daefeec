/*
 * Packs a data sync request of four values in fixed order: a DataTable, a begin time, an end time
 * and a date string. ToBytes takes them from msgDataList positions 0 to 3 and writes each with
 * WriteObject. ToBody reads them with the type-specific readers in the same order and appends them
 * at the same positions.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;
using System.Data;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.DataSync;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DataTable dtData = msgDataList[0] as DataTable;
            // The DateTime entries are unboxed, so a null or other-typed entry throws. The
            // DataTable and string casts let a null through.
            DateTime dtBeginTime = (DateTime)msgDataList[1];
            DateTime dtEndTime = (DateTime)msgDataList[2];
            string strDate = (string)msgDataList[3];
            BaseParseUtility.WriteObject(stream, dtData);
            BaseParseUtility.WriteObject(stream, dtBeginTime);
            BaseParseUtility.WriteObject(stream, dtEndTime);
            BaseParseUtility.WriteObject(stream, strDate);
            
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DataTable dtData = BaseParseUtility.ReadDataTable(bytes, ref offSet);
           DateTime dtBeginTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
           DateTime dtEndTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
           string strDate = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(dtData);
            msgDataList.Add(dtBeginTime);
            msgDataList.Add(dtEndTime);
            msgDataList.Add(strDate);
        }

       #endregion
    }
}
