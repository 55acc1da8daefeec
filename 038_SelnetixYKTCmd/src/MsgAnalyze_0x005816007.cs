/*
 * Converts a request made of a company code string and a list of HolidayInfo to bytes and back.
 * ToBytes writes the string, then the list. ToBody reads them in that order from bytes, moving
 * offSet forward, and appends them to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816007 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///String compCode
        /// List<HolidayInfo>
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The direct cast lets null through but throws InvalidCastException if the slot holds
            // a non-string.
            string compCode = (string)msgDataList[0];

            List<HolidayInfo> infoList = msgDataList[1] as List<HolidayInfo>;
             
            BaseParseUtility.WriteObject(stream,compCode);
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, infoList);
        }

        /// <summary>
        ///In
        //包含信息
        ///String compCode
        /// List<HolidayInfo>
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string compCode = BaseParseUtility.ReadString(bytes, ref offSet);
            List<HolidayInfo> list = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);


            // Results are appended rather than assigned, so the caller's list should be empty for
            // compCode to land at index 0.
            msgDataList.Add(compCode);
            msgDataList.Add(list);

        }
        #endregion
    }
}
