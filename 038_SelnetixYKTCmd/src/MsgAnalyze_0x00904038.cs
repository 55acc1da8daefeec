/*
 * Carries a map from string keys to YKTResultCode values as the body of response 0x00904038.
 * ToBytes writes the entry count, then each key followed by its code. ToBody reads the count, then
 * that many key and code pairs, and appends the rebuilt dictionary to msgDataList.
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
    /// <summary>
    /// 将指定的班次时段上传发给客户端，返回值指定哪些班次时段已保存成功和失败的错误码
    /// </summary>
    public class MsgAnalyze_0x00904038 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904038; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<string, YKTResultCode>  sgTimes = msgDataList[0] as Dictionary<string, YKTResultCode>;
            // The count goes first so the reader knows how many pairs follow. Without it the
            // reader has no way to find the end of the map.
            BaseParseUtility.WriteObject(stream, sgTimes.Count);
            foreach (var item in sgTimes)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, YKTResultCode> sgTimes = new Dictionary<string, YKTResultCode>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                // Each code is read as an Int32 and cast to YKTResultCode.
                YKTResultCode ykt = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A repeated key is still read, which keeps offSet in step, but only its first
                // value is kept. For example, pairs (A,1), (A,2), (B,3) give {A:1, B:3}.
                if (!sgTimes.ContainsKey(key))
                {
                    sgTimes.Add(key, ykt);
                }            
            }
            msgDataList.Add(sgTimes);
        }

        #endregion
    }
}
