/*
 * Handles request 0x00396011, which carries a string and a SetUsersTimeGroupsRecord. ToBytes
 * writes them from msgDataList slots 0 and 1. ToBody reads them back in the same order, passing
 * true to ReadClass as ToBytes does to WriteClass.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396011 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396011;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            SetUsersTimeGroupsRecord setUtimeGrp = null;

            method = (string)msgDataList[0];
            // A wrong type in slot 1 is turned into null by the as cast instead of throwing here.
            setUtimeGrp = msgDataList[1] as SetUsersTimeGroupsRecord;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, setUtimeGrp, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            SetUsersTimeGroupsRecord setUtimeGrp = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // This read must stay after ReadString, because the record begins at the offSet the
            // string read leaves.
            setUtimeGrp = BaseParseUtility.ReadClass<SetUsersTimeGroupsRecord>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(setUtimeGrp);


        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
