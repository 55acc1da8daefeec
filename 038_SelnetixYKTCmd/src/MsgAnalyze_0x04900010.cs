/*
 * Encodes and decodes request 0x00490010, whose body is a map from int to a list of CardRecord.
 * ToBytes writes the entry count and then, per entry, the key followed by its list through
 * WriteClassList. ToBody reads the count, then each key and list, and appends the rebuilt map to
 * msgDataList.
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
    public class MsgAnalyze_0x04900010 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490010;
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
            // If slot 0 is not this dictionary type, 'as' gives null and the Count access throws
            // NullReferenceException.
            Dictionary<int, List<CardRecord>> ResultinSingleEntryCountDic = msgDataList[0] as Dictionary<int, List<CardRecord>>;
            // The count prefix tells ToBody how many key/list pairs to read.
            BaseParseUtility.WriteObject(stream, ResultinSingleEntryCountDic.Count);
            foreach (KeyValuePair<int, List<CardRecord>> item in ResultinSingleEntryCountDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                // WriteClassList and ReadClassList use the same generic arguments, so each list is
                // framed the same way on both sides.
                BaseParseUtility.WriteClassList<List<CardRecord>, CardRecord>(stream, item.Value);
            }
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, List<CardRecord>> ResultinSingleEntryCountDic = new Dictionary<int, List<CardRecord>>();
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                int key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<CardRecord> value = BaseParseUtility.ReadClassList<List<CardRecord>, CardRecord>(bytes, ref offSet);
                // On a repeated key the first list is kept and later ones are dropped. Their bytes
                // are still consumed, so offSet stays aligned. Example: keys 3, 3, 5 give a map
                // with two entries, 3 (first list) and 5.
                if (!ResultinSingleEntryCountDic.ContainsKey(key))
                {
                    ResultinSingleEntryCountDic.Add(key, value);
                }
            }
            // The map is appended even when the count read was 0.
            msgDataList.Add(ResultinSingleEntryCountDic);
        }
    }
}
