/*
 * Converts the 0x00904009 response between a dictionary mapping integer keys to YKTResultCode and
 * bytes. ToBytes writes an entry count, then each key and value. ToBody reads the same sequence
 * back into a fresh dictionary and appends it to msgDataList, so both methods must keep this
 * layout in step.
 */
namespace Selnetix.YKT.Cmd
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.YKT.Comm;

    public class MsgAnalyze_0x00904009 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904009;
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
            Dictionary<int, YKTResultCode> res = null;
            // If msgDataList is null, empty, or its first item is not this dictionary type, the
            // else branch writes a count of 0 and the body decodes as an empty dictionary.
            if (msgDataList != null && msgDataList.Count > 0)
            {
                res = msgDataList[0] as Dictionary<int, YKTResultCode>;
            }

            if (res != null)
            {
                BaseParseUtility.WriteObject(stream, res.Count);

                foreach (var item in res)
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
            var dic = new Dictionary<int, YKTResultCode>();
            var iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                // Each pair is two 32-bit reads that share offSet. The key stays a plain int, and
                // the value is cast to YKTResultCode.
                var key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                var value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // With keys 1, 2, 1, the dictionary ends with two entries, and key 1 keeps its
                // first value. The repeated pair is still read, so offSet ends past all the pairs
                // the count announced.
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, value);
                }
            }

            msgDataList.Add(dic);
        }
    }
}
