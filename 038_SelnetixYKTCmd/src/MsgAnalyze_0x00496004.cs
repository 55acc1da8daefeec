/*
 * Serializes response 0x00496004 as a list of PersonnelRecordF396 followed by a bool. ToBytes
 * reads both from msgDataList slots 0 and 1. ToBody decodes the list and then the bool, and
 * appends them in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496004 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496004;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A slot 0 value of another type becomes null through the as cast, and WriteClassList
            // receives that null.
            List<PersonnelRecordF396> personnelList = msgDataList[0] as List<PersonnelRecordF396>;
            bool success = (bool)msgDataList[1];

            BaseParseUtility.WriteClassList<List<PersonnelRecordF396>, PersonnelRecordF396>(stream, personnelList);
            BaseParseUtility.WriteObject(stream, success);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<PersonnelRecordF396> personnelList = BaseParseUtility.ReadClassList<List<PersonnelRecordF396>, PersonnelRecordF396>(bytes, ref offSet);
            // The bool is read from the offSet that ReadClassList left, just past the list.
            bool success = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(personnelList);
            msgDataList.Add(success);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }

    }
}
