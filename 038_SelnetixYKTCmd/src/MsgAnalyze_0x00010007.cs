/*
 * Sends message 0x00010007's body as an entry count followed by pairs of a key string and a
 * DeviceStateInfo, taken from the dictionary at list index 0; ToBody rebuilds that dictionary and
 * appends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置设备状态
    /// </summary>
    public class MsgAnalyze_0x00010007 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010007;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {

            // A wrong item type gives null here, and dict.Count then throws.
            Dictionary<string, DeviceStateInfo> dict = msgDataList[0] as Dictionary<string, DeviceStateInfo>;
            stream.WriteObject(dict.Count);
            foreach (var item in dict)
            {
                stream.WriteObject(item.Key);
                stream.WriteClass<DeviceStateInfo>(item.Value, true);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, DeviceStateInfo> dict = new Dictionary<string, DeviceStateInfo>();

            // The count comes first so the loop knows how many key/value pairs follow; a count of
            // 0 yields an empty dictionary.
            int count = bytes.ReadInt32(ref offSet);
            for (int i = 0; i < count; i++)
            {
                string deviceNo = bytes.ReadString(ref offSet);
                DeviceStateInfo dsInfo = bytes.ReadClass<DeviceStateInfo>(ref offSet, true);

                // A repeated key keeps its first value and drops the later one, but the later
                // pair's bytes are still consumed, so offSet stays in step.
                if (!dict.ContainsKey(deviceNo))
                {
                    dict.Add(deviceNo, dsInfo);
                }
            }

            msgDataList.Add(dict);
        }
    }
}
