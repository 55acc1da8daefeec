/*
 * Handles the response for message ID 0x0049000E: a DevToPersonnelRecord object followed by a
 * Boolean. The record is written and read with the class helpers, the flag with the primitive
 * ones, and the list order is record first, flag second.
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
    /// 人员绑定接收人员进度请求
    /// </summary>
    public class MsgAnalyze_0x0490000E: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049000E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevToPersonnelRecord personnelRecord = null;
            // The as operator turns an element of the wrong type into null instead of throwing,
            // and that null is what reaches WriteClass.
            personnelRecord = msgDataList[0] as DevToPersonnelRecord;

            Boolean isFinish = false;
            isFinish = (Boolean)msgDataList[1];

            // WriteClass here and ReadClass in ToBody both pass true as the last argument, and the
            // Boolean follows the record in both directions.
            BaseParseUtility.WriteClass(stream, personnelRecord, true);
            BaseParseUtility.WriteObject(stream, isFinish);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevToPersonnelRecord personnelRecord = BaseParseUtility.ReadClass<DevToPersonnelRecord>(bytes, ref offSet, true);

            // The flag is read from the offset ReadClass left, so the record has to be decoded
            // first.
            Boolean isFinish = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(personnelRecord);
            msgDataList.Add(isFinish);
        }

        #endregion
    }
}
