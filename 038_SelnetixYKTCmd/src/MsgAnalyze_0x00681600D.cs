/*
 * Serializes and parses the response body of message 0x0681600D, a dictionary from int keys to
 * lists of TimeIntervalInfoV2. The body is an entry count, then for each entry the key followed by
 * its list in BaseParseUtility's class-list form. ToBody reads the fields in the same order that
 * ToBytes writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681600D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0681600D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // msgDataList[0] must be this exact dictionary type; otherwise the as-cast gives null
            // and dic.Count throws.
            var dic = msgDataList[0] as Dictionary<int, List<TimeIntervalInfoV2>>;
            BaseParseUtility.WriteObject(stream, dic.Count);
            foreach (var item in dic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dic = new Dictionary<int, List<TimeIntervalInfoV2>>();
            var dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                var beginSrc = BaseParseUtility.ReadInt32(bytes, ref offSet);
                var list = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);
                // A repeated key keeps its first list. Later entries with that key are still read,
                // so offSet moves past them, but they are dropped. For example, keys 1 and 1 with
                // lists A and B give {1: A}.
                if (!dic.ContainsKey(beginSrc))
                {
                    dic.Add(beginSrc, list);
                }
            }

            msgDataList.Add(dic);
        }
    }
}
