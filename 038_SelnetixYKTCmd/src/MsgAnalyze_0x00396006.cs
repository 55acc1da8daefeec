/*
 * Serializes request 0x00396006 as a string plus one GetLogDataRecord object. WriteClass and
 * ReadClass both receive true as their last argument, and ToBody reads the record from the
 * position the string read leaves in offSet.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396006 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396006;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            GetLogDataRecord getLogData = null;

            method = (string)msgDataList[0];
            // If slot 1 is not a GetLogDataRecord, the as cast turns it into null, and that null
            // is passed to WriteClass.
            getLogData = msgDataList[1] as GetLogDataRecord;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, getLogData, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            GetLogDataRecord getLogData = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // Keep this true argument the same as the one given to WriteClass in ToBytes.
            getLogData = BaseParseUtility.ReadClass<GetLogDataRecord>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(getLogData);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
