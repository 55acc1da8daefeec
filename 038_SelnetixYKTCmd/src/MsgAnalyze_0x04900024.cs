/*
 * Handles the response for message ID 0x00490024, whose body is a dictionary from Int32 keys to
 * DevToPersonnelRecord values. The whole map goes through BaseParseUtility's generic dictionary
 * helpers, and it sits alone at index 0 of the data list.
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
    /// 输出人员绑定人脸进度
    /// </summary>
    public class MsgAnalyze_0x04900024: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490024; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<Int32, DevToPersonnelRecord> personnelRecords = null;
            // as yields null for an element that is not this dictionary type, and that null is
            // handed on to WriteDictionary.
            personnelRecords = msgDataList[0] as Dictionary<Int32, DevToPersonnelRecord>;

            BaseParseUtility.WriteDictionary<Dictionary<Int32, DevToPersonnelRecord>, Int32, DevToPersonnelRecord>(stream, personnelRecords);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadDictionary uses the same three generic arguments as WriteDictionary, so both
            // sides agree on the key and value types.
            Dictionary<Int32, DevToPersonnelRecord> personnelResultCodes = BaseParseUtility.ReadDictionary<Dictionary<Int32, DevToPersonnelRecord>, Int32, DevToPersonnelRecord>(bytes, ref offSet);

            msgDataList.Add(personnelResultCodes);
        }

        #endregion
    }
}
