/*
 * Converts the response body of message 0x06816016 to and from a dictionary that maps int keys to
 * YKTResultCode values. The body is an entry count followed by that many key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816016 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816016; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // msgDataList[0] must hold this dictionary type, or the as-cast yields null and
            // reading Count throws.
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
                var beginSrc = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Each value is read as a 32-bit integer and cast back to YKTResultCode.
                var val = (YKT.Comm.YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Dictionary.Add throws ArgumentException on a repeated key, so a body that lists
                // the same key twice fails to parse instead of keeping one entry.
                dic.Add(beginSrc, val);
            }
            msgDataList.Add(dic);
        }
    }
}
