/*
 * Handles request 0x0039600C: a string followed by a DevParamsInfoRecordF396. ToBytes pulls both
 * from msgDataList slots 0 and 1. ToBody decodes them in that order and appends the string and
 * then the record.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039600C : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039600C;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;

            DevParamsInfoRecordF396 devParamsRecord = null;

            method = (string)msgDataList[0];
            // A non-matching object in slot 1 becomes null through the as cast and is passed to
            // WriteClass as null.
            devParamsRecord = msgDataList[1] as DevParamsInfoRecordF396;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, devParamsRecord, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            DevParamsInfoRecordF396 devParamsRecord = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // The record's bytes begin where the string ended, so these two reads cannot be
            // reordered without also reordering the writes.
            devParamsRecord = BaseParseUtility.ReadClass<DevParamsInfoRecordF396>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(devParamsRecord);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
