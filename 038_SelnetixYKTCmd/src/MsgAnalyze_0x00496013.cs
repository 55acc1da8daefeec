/*
 * Encodes response 0x00496013 as a single PersonnelRecordF396 with no leading string. ToBytes
 * writes it from slot 0, and ToBody reads it back and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496013 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496013;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {

            // The as cast gives null when slot 0 is another type, and that null is passed on to
            // WriteClass.
            PersonnelRecordF396 getPerRecord = msgDataList[0] as PersonnelRecordF396;

            BaseParseUtility.WriteClass(stream, getPerRecord, true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            PersonnelRecordF396 getPerRecord = BaseParseUtility.ReadClass<PersonnelRecordF396>(bytes, ref offSet, true);

            msgDataList.Add(getPerRecord);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }

    }
}
