/*
 * Encodes and decodes request 0x0049001D, whose body is a map from int to YKTResultCode. ToBytes
 * writes the entry count followed by each key and code. ToBody reads that layout into a new map
 * and appends it to msgDataList.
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
    public class MsgAnalyze_0x0490001D : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001D;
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
            // 'as' gives null for a slot of another type, and the Count access below then throws
            // NullReferenceException.
            Dictionary<int, YKTResultCode> ResultinPersonnelRecordCodeDic = msgDataList[0] as Dictionary<int, YKTResultCode>;
            // The count is written first so the reader knows how many pairs follow. Example: {4:
            // A, 6: B} becomes 2, 4, A, 6, B.
            BaseParseUtility.WriteObject(stream, ResultinPersonnelRecordCodeDic.Count);
            foreach (KeyValuePair<int, YKTResultCode> item in ResultinPersonnelRecordCodeDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> ResultinPersonnelRecordCodeDic = new Dictionary<int, YKTResultCode>();
            // A zero count skips the loop, and an empty map is still appended.
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                int key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Read as an Int32 and cast, so any integer becomes a YKTResultCode, even one with
                // no named member.
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A repeated key makes Dictionary.Add throw ArgumentException and stops the parse
                // partway through the body.
                ResultinPersonnelRecordCodeDic.Add(key, value);
            }
            msgDataList.Add(ResultinPersonnelRecordCodeDic);
        }
    }
}
