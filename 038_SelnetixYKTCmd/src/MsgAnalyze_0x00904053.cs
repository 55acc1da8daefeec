/*
 * Converts the 0x00904053 response, made of a dictionary mapping integer keys to YKTResultCode
 * followed by one BHCommDevice, to and from bytes. ToBytes writes an entry count, each key and
 * value, and then the device. ToBody reads the same sequence, so the device is found only after
 * every pair has been consumed. The dictionary and device are appended at indices 0 and 1,
 * mirroring where ToBytes takes them.
 */
namespace Selnetix.YKT.Cmd
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;

    public class MsgAnalyze_0x00904053 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904053;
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
            Dictionary<int, YKTResultCode> result = null;

            // When the list is empty or its first item is not this dictionary type, the else
            // branch writes a count of 0 in place of the entries.
            if (msgDataList != null && msgDataList.Count > 0)
            {
                result = msgDataList[0] as Dictionary<int, YKTResultCode>;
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

            // The device is written after the dictionary. ToBody relies on this order to find it
            // once the pairs have been read.
            var device = msgDataList[1] as BHCommDevice;
            BaseParseUtility.WriteClassEx<BHCommDevice>(stream, device);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dic = new Dictionary<int, YKTResultCode>();

            var iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                var key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                var value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // With a count of 3 and keys 4, 4, 9, only the first 4 is kept, giving two
                // entries. All three pairs are still read, so offSet lands on the device data.
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, value);
                }
            }

            // Read only after the loop, because the device bytes begin where the last dictionary
            // pair ends.
            var device = BaseParseUtility.ReadClassEx<BHCommDevice>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);

            msgDataList.Add(dic);
            msgDataList.Add(device);
        }
    }
}
