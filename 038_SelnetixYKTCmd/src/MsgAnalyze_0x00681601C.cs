/*
 * Converts the response body of message 0x0681601C to and from a dictionary of int door indexes to
 * YKTResultCode values. The body is a count, then for each entry the index and the code as two
 * 32-bit integers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681601C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0681601C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var dic = msgDataList[0] as Dictionary<int, YKT.Comm.YKTResultCode>;
            BaseParseUtility.WriteObject(stream, dic.Count);
            foreach (var item in dic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                // Casting to int stores the code as a plain integer, the same width that ToBody
                // reads with ReadInt32.
                BaseParseUtility.WriteObject(stream, (int)item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dic = new Dictionary<int, YKT.Comm.YKTResultCode>();
            var dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                var doorIndex = BaseParseUtility.ReadInt32(bytes, ref offSet);
                var value = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // On a repeated door index the first code wins. The duplicate pair is still
                // consumed, so the next read starts at the right place. For example, (3,1) then
                // (3,4) give {3: (YKTResultCode)1}.
                if (!dic.ContainsKey(doorIndex))
                {
                    dic.Add(doorIndex, (YKT.Comm.YKTResultCode)value);
                }
            }
            msgDataList.Add(dic);
        }
    }
}
