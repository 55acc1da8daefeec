/*
 * Serializes request 0x00396003 as a string followed by a list of PersonnelRecordF396, and parses
 * the same layout back. ToBody reads the list from wherever the string read left offSet, so both
 * methods must keep this field order.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396003 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396003;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            List<PersonnelRecordF396> personnelList = null;

            method = (string)msgDataList[0];
            // The as cast gives null instead of throwing when slot 1 holds a different type, and
            // that null goes on to WriteClassList unchanged.
            personnelList = msgDataList[1] as List<PersonnelRecordF396>;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClassList<List<PersonnelRecordF396>,
                                            PersonnelRecordF396>(stream, personnelList);

        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            List<PersonnelRecordF396> personnelList = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            personnelList = BaseParseUtility.ReadClassList<List<PersonnelRecordF396>,
                                                           PersonnelRecordF396>(bytes, ref offSet);


            // Values are appended in wire order, so the string sits at index 0 and the list at
            // index 1 only if msgDataList started empty.
            msgDataList.Add(method);
            msgDataList.Add(personnelList);

        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
