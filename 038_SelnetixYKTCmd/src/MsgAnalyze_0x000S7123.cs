/*
 * Converts a dictionary that maps string keys to YKTResultCode values to and from the body bytes,
 * as an Int32 count followed by key and code pairs. ToBytes writes every entry of the dictionary
 * at index 0. ToBody rebuilds a new dictionary from the pairs and appends it as one list entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.YKT.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7123 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070223; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(result);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            Dictionary<string, YKTResultCode> result = msgDataList[0] as Dictionary<string, YKTResultCode>;

            // Every entry is written, so the count equals the number of pairs that follow.
            BaseParseUtility.WriteObject(stream, result.Count);
            foreach (var item in result)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject<YKTResultCode>(stream, item.Value);
            }
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// Dictionary<string, YKTResultCode> specialCardCodeList
        /// msgDataList.Add(specialCardCodeList);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, YKTResultCode> specialCardCodeList = new Dictionary<string, YKTResultCode>();

            int dictCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dictCount; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // A repeated key keeps its first value, and its later pairs are still read so
                // offSet stays aligned. With keys A, B, A, the count is 3 but the dictionary ends
                // with 2 entries.
                if (!specialCardCodeList.ContainsKey(key))
                {
                    specialCardCodeList.Add(key, value);
                }
            }

            msgDataList.Add(specialCardCodeList);
        }

        #endregion
    }


}
