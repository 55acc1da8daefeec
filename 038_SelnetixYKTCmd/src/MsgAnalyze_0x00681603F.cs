/*
 * Carries a dictionary of string keys to YKTResultCode values, written as a count followed by that
 * many key and value pairs. ToBody reverses the same sequence and appends the rebuilt dictionary
 * as its only entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681603F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 批量设置主机4个输入参数（传入：数组-映射）
        /// </summary>
        public int MsgID
        {
            get { return 0x00681603F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            Dictionary<string, YKTResultCode> dic = msgDataList[0] as Dictionary<string, YKTResultCode>;

            // Writing the count first lets the reader size its loop. If slot 0 is not such a
            // dictionary, the as-cast gives null and dic.Count throws.
            BaseParseUtility.WriteObject(stream, dic.Count);
            foreach (KeyValuePair<string, YKTResultCode> kvp in dic)
            {
                BaseParseUtility.WriteObject(stream, kvp.Key);
                BaseParseUtility.WriteObject(stream, kvp.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            Dictionary<string, YKTResultCode> dic = new Dictionary<string, YKTResultCode>();

            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                YKTResultCode resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Repeated keys are skipped rather than overwritten: the pairs (K, 1) then (K, 2)
                // leave K mapped to 1. Every pair is still consumed, so offSet stays aligned with
                // the bytes that follow.
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, resultCode);
                }
            }

            msgDataList.Add(dic);
        }
        #endregion
    }
}
