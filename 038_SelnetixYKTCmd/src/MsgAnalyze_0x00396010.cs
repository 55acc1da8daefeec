/*
 * Serializes request 0x00396010 as a string plus one GetPageLogDataRecord. ToBytes writes both in
 * that order, with true passed to WriteClass. ToBody reads them back with the same true argument
 * to ReadClass and appends them to msgDataList.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396010 :IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396010;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            GetPageLogDataRecord getPageLog = null;

            method = (string)msgDataList[0];
            // The as cast yields null when slot 1 holds another type, and WriteClass then receives
            // that null.
            getPageLog = msgDataList[1] as GetPageLogDataRecord;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, getPageLog, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            GetPageLogDataRecord getPageLog = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // Decoding starts at the offSet that the string read left behind and ends just past
            // the record.
            getPageLog = BaseParseUtility.ReadClass<GetPageLogDataRecord>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(getPageLog);


        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
