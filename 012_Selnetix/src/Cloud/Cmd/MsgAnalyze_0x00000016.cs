/*
 * Carries request message 22 (0x16), whose body is one System.Data DataTable, written with
 * WriteObject and rebuilt with ReadDataTable.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // DataTable

    public class MsgAnalyze_0x00000016 : IMsgAnalyze
    {
        public int MsgID { get { return 22; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // With as, a value in slot 0 that is not a DataTable reaches WriteObject as null.
            DataTable dt = msgDataList[0] as DataTable;
            BaseParseUtility.WriteObject(stream, dt);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DataTable dt = BaseParseUtility.ReadDataTable(bytes, ref offSet);
            msgDataList.Add(dt);
        }
    }

}
