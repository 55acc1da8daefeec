/*
 * Encodes and decodes request 0x00490016, whose body is a map from int to YKTResultCode. ToBytes
 * writes the entry count and then each key/value pair in order. ToBody reads the same layout back,
 * skipping repeated keys, and appends the resulting map to msgDataList.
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
    public class MsgAnalyze_0x04900016 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490016;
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
            // A slot of another type becomes null through 'as', and the Count access below then
            // throws NullReferenceException.
            Dictionary<int, YKTResultCode> ResultinNoEntryTimeIntervalCodeDic = msgDataList[0] as Dictionary<int, YKTResultCode>;
            BaseParseUtility.WriteObject(stream, ResultinNoEntryTimeIntervalCodeDic.Count);
            foreach (KeyValuePair<int, YKTResultCode> item in ResultinNoEntryTimeIntervalCodeDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                // Example: {7: A, 9: B} is written as 2, 7, A, 9, B, in the dictionary's
                // enumeration order.
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> ResultinNoEntryTimeIntervalCodeDic = new Dictionary<int, YKTResultCode>();
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                int key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // The result code is read as an Int32 and cast, so numbers with no named enum
                // member are accepted unchanged.
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // On a duplicate key the first pair wins. The later pair has already been read, so
                // offSet still advances correctly.
                if (!ResultinNoEntryTimeIntervalCodeDic.ContainsKey(key))
                {
                    ResultinNoEntryTimeIntervalCodeDic.Add(key, value);
                }
            }
            // The map is appended even when empty.
            msgDataList.Add(ResultinNoEntryTimeIntervalCodeDic);
        }
    }
}
