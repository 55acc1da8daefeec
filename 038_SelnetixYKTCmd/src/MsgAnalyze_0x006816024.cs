/*
 * Converts the response body of message 0x06816024 to and from a dictionary of int door indexes to
 * YKTResultCode values. The body is an entry count followed by index/value pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816024 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816024; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // msgDataList[0] must be this dictionary type, or the as-cast gives null and dic.Count
            // throws.
            var dic = msgDataList[0] as Dictionary<int, YKT.Comm.YKTResultCode>;
            BaseParseUtility.WriteObject(stream, dic.Count);
            foreach (var item in dic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dic = new Dictionary<int, YKT.Comm.YKTResultCode>();
            var dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                var doorIndex = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // The value is read as a 32-bit integer and cast to YKTResultCode when it is
                // stored.
                var value = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A repeated door index keeps the first value. Later pairs are still read to keep
                // offSet aligned. For example, (1,0) then (1,3) give {1: (YKTResultCode)0}.
                if (!dic.ContainsKey(doorIndex))
                {
                    dic.Add(doorIndex, (YKT.Comm.YKTResultCode)value);
                }
            }
            msgDataList.Add(dic);
        }
    }
}
