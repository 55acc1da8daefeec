/*
 * Serializes the response for message ID 0x00490025, a map from Int32 keys to YKTResultCode
 * values. The encoding is written by hand: an Int32 count, then one key and result code pair per
 * entry. ToBody rebuilds a fresh dictionary from that layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SqlClient;
using Selnetix.Comm;

using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.HCC;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 输出交易结果响应
    /// </summary>
    public class MsgAnalyze_0x04900025: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490025; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<Int32, YKTResultCode> personnelResultCodes = null;
            personnelResultCodes = msgDataList[0] as Dictionary<Int32, YKTResultCode>;

            // For a map of {5: OK, 9: OK} the stream gets 2, 5, OK, 9, OK. If the as cast gave
            // null, the Count access throws NullReferenceException.
            BaseParseUtility.WriteObject(stream, personnelResultCodes.Count);

            foreach (Int32 key in personnelResultCodes.Keys)
            {
                BaseParseUtility.WriteObject(stream, key);
                BaseParseUtility.WriteObject<YKTResultCode>(stream, personnelResultCodes[key]);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<Int32, YKTResultCode> personnelResultCodes = new Dictionary<Int32, YKTResultCode>();

            // A count of 0 or a negative count skips the loop and yields an empty dictionary.
            Int32 count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int index = 0; index < count; index++)
            {
                Int32 key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Each code is read as an Int32 and cast, so undefined numbers still become
                // YKTResultCode values.
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // Add throws ArgumentException if the stream repeats a key.
                personnelResultCodes.Add(key, value);
            }

            msgDataList.Add(personnelResultCodes);
        }

        #endregion
    }
}
