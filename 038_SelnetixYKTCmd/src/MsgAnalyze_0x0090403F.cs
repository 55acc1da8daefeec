/*
 * Carries a map from string keys to YKTResultCode values as the body of response 0x0090403F.
 * ToBytes writes a count and then alternating keys and codes. ToBody reads the same sequence and
 * appends a new dictionary to msgDataList as one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0090403F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090403F; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<string, YKTResultCode> recordHandleInfoList = msgDataList[0] as Dictionary<string, YKTResultCode>;
            // The entry count goes ahead of the pairs because ToBody uses it to decide how many
            // key and code pairs to read.
            BaseParseUtility.WriteObject(stream, recordHandleInfoList.Count);
            foreach (var item in recordHandleInfoList)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, YKTResultCode> recordHandleInfoList = new Dictionary<string, YKTResultCode>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                // Codes are read as Int32 values and cast to YKTResultCode.
                YKTResultCode ykt = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Duplicate keys are read in full so that offSet stays aligned, but later values
                // are dropped. For example, (K,5) followed by (K,7) leaves K mapped to 5.
                if (!recordHandleInfoList.ContainsKey(key))
                {
                    recordHandleInfoList.Add(key, ykt);
                }
            }

            msgDataList.Add(recordHandleInfoList);

        }

        #endregion
    }
}
