/*
 * Carries one DataTable as the body. ToBytes hands data-list entry 0 to WriteObject, and ToBody
 * rebuilds a table with ReadDataTable and appends it to the data list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 解析答复报文 DataTable
    /// </summary>
    public class MsgAnalyze_0x00010008 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The direct cast throws InvalidCastException when entry 0 holds another type, while a
            // null entry passes through as null.
            DataTable dataTable = (DataTable)msgDataList[0];
            BaseParseUtility.WriteObject(stream, dataTable);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DataTable dataTable = BaseParseUtility.ReadDataTable(bytes, ref offSet);
            msgDataList.Add(dataTable);
        }
    }
}
