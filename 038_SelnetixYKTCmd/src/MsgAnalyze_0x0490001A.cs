/*
 * Encodes and decodes request 0x0049001A, whose body is a map from int to
 * TimeIntervalF390GroupRecord. ToBytes writes the entry count and then, per entry, the key
 * followed by the record through WriteClass with the flag true. ToBody reads the same sequence
 * with ReadClass and the same flag, then appends the map to msgDataList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490001A : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001A;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // When slot 0 is not this dictionary type, 'as' gives null and the Count access throws
            // NullReferenceException.
            Dictionary<int, TimeIntervalF390GroupRecord> UpdateTimeIntervalF390GroupRecordDic = msgDataList[0] as Dictionary<int, TimeIntervalF390GroupRecord>;
            // The count prefix tells ToBody how many key/record pairs follow. Example: two entries
            // produce 2, key1, record1, key2, record2.
            BaseParseUtility.WriteObject(stream, UpdateTimeIntervalF390GroupRecordDic.Count);
            foreach (KeyValuePair<int, TimeIntervalF390GroupRecord> item in UpdateTimeIntervalF390GroupRecordDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                // The true flag must match the one ReadClass receives in ToBody.
                BaseParseUtility.WriteClass(stream, item.Value, true);
            }
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, TimeIntervalF390GroupRecord> UpdateTimeIntervalF390GroupRecordDic = new Dictionary<int, TimeIntervalF390GroupRecord>();
            // A count of 0 yields an empty map that is still appended.
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                int key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                TimeIntervalF390GroupRecord value = BaseParseUtility.ReadClass<TimeIntervalF390GroupRecord>(bytes, ref offSet, true);
                // Unlike the duplicate check in some of the other parsers, Dictionary.Add here
                // throws ArgumentException on a repeated key, which aborts the parse.
                UpdateTimeIntervalF390GroupRecordDic.Add(key, value);             
            }
            msgDataList.Add(UpdateTimeIntervalF390GroupRecordDic);
        }
    }
}
