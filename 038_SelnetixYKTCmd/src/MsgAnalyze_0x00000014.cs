/*
 * Serializes a set of GUID strings for message 0x00000014 as a 32-bit count followed by each
 * string. ToBody rebuilds the set by reading the count, then that many strings, all from one
 * shared byte cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000014 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return 0x00000014;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        //UI -> 后台数据传送
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            HashSet<string> guidSet = msgDataList[0] as HashSet<string>;
            BaseParseUtility.WriteObject(stream, guidSet.Count);
            foreach (string strGUID in guidSet)
            {
                BaseParseUtility.WriteObject(stream, strGUID);
            }
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            HashSet<string> guidSet = new HashSet<string>();
            // The count bounds the loop. A count of zero yields an empty set, and that set is
            // still added to msgDataList.
            int guidCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < guidCount; i++)
            {
                string strGUID = BaseParseUtility.ReadString(bytes, ref offSet);
                // Add ignores repeats, so a count of 3 with two equal strings leaves a set of 2.
                guidSet.Add(strGUID);
            }
            msgDataList.Add(guidSet);
        }
        #endregion
    }
}
