/*
 * Carries a map from string keys to YKTResultCode values. ToBytes writes the entry count followed
 * by each key and value pair. ToBody reads the count, then that many key/value pairs, and appends
 * the rebuilt dictionary.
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
    public class MsgAnalyze_0x006816038 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 批量设置 读卡器 0x31：输出信息（传入：数组-映射）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816038; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            Dictionary<string, YKTResultCode> dic = msgDataList[0] as Dictionary<string, YKTResultCode>;

            // The count goes first so the reader knows how many pairs follow. A null slot 0 makes
            // dic.Count throw NullReferenceException.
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
                string newOutputRegisters = BaseParseUtility.ReadString(bytes, ref offSet);
                YKTResultCode setResult = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Duplicate keys keep their first value. For count 3 with keys A, B, A, the
                // dictionary ends with two entries, yet all three pairs are still read, so offSet
                // lands past the whole block.
                if (!dic.ContainsKey(newOutputRegisters))
                {
                    dic.Add(newOutputRegisters, setResult);
                }
            }
            msgDataList.Add(dic);
        }
        #endregion
    }
}
