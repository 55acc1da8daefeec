/*
 * Encodes and decodes response 0x00496001, whose body is one DevBaseInfoRecordF396. ToBytes hands
 * msgDataList[0] to WriteClass. ToBody reads the object back with ReadClass using the same true
 * flag, advances offSet, and appends it to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.F398.Struct;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;
using Selnetix.Config;


namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496001 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00496001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as cast gives null, not an exception, when index 0 holds some other type.
            DevBaseInfoRecordF396 devBaseInfoRecord = msgDataList[0] as DevBaseInfoRecordF396;

            BaseParseUtility.WriteClass(stream, devBaseInfoRecord, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevBaseInfoRecordF396 devBaseInfoRecord = BaseParseUtility.ReadClass<DevBaseInfoRecordF396>(bytes, ref offSet, true);

            msgDataList.Add(devBaseInfoRecord);
        }
        #endregion
    }
}
