/*
 * Converts the 0x00904006 response between a dictionary mapping TimeIntervalGroup to YKTResultCode
 * and bytes. ToBytes writes an entry count, then each key and value in turn. ToBody reads that
 * same layout back into a new dictionary and appends it to msgDataList. The count is the only
 * thing that tells ToBody how many pairs follow, so both methods must keep the count-then-pairs
 * order.
 */
namespace Selnetix.YKT.Cmd
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;
    using Selnetix.YKT.Comm;

    public class MsgAnalyze_0x00904006 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904006;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<TimeIntervalGroup, YKTResultCode> result = null;

            // A null list, an empty list or a first item of another type all end up writing a
            // count of 0, which ToBody reads back as an empty dictionary.
            if (msgDataList != null && msgDataList.Count > 0)
            {
                result = msgDataList[0] as Dictionary<TimeIntervalGroup, YKTResultCode>;
            }

            if (result != null)
            {
                BaseParseUtility.WriteObject(stream, result.Count);

                foreach (var item in result)
                {
                    BaseParseUtility.WriteObject(stream, item.Key);
                    BaseParseUtility.WriteObject(stream, item.Value);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dic = new Dictionary<TimeIntervalGroup, YKTResultCode>();

            var iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                // Keys and values travel as 32-bit integers and are cast back to their enum types
                // here, so both enums must keep the numbers the sender used.
                var key = (TimeIntervalGroup)BaseParseUtility.ReadInt32(bytes, ref offSet);
                var value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // With a count of 3 and keys 5, 5, 7, the second 5 is read but dropped, leaving
                // two entries that keep the first value for 5. Its bytes are still consumed, so
                // the next pair stays aligned.
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, value);
                }
            }

            msgDataList.Add(dic);
        }
    }
}
