/*
 * Response 0x000100FE carries a map from integer keys to byte arrays, encoded as the entry count
 * followed by each key and its array. ToBody rebuilds the dictionary from that same layout and
 * appends it as the message's single data entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Search;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000100FE : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x000100FE; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream pStream, System.Collections.Generic.List<object> pcp)
        {
            // If slot 0 is of another type, `as` makes it null, and the Count call then throws
            // NullReferenceException.
            Dictionary<int, byte[]> dic = pcp[0] as Dictionary<int, byte[]>;
            //消息数量
            BaseParseUtility.WriteObject(pStream, dic.Count);
            foreach (KeyValuePair<int, byte[]> v in dic)
            {
                BaseParseUtility.WriteObject(pStream, v.Key);
                BaseParseUtility.WriteByteArray(pStream, v.Value);
            }
        }

        public void ToBody(System.Collections.Generic.List<object> pcp, byte[] pBodyByteArray, ref int offSet)
        {
            Dictionary<int, byte[]> dic = new Dictionary<int, byte[]>();
            //消息数量
            int paramsCount = BaseParseUtility.ReadInt32(pBodyByteArray, ref offSet);
            // A count of zero or less skips the loop and yields an empty dictionary. When a key
            // repeats, its first array is kept, but the later array is still read so offSet stays
            // aligned.
            for (int i = 0; i < paramsCount; i++)
            {
                int computerid = BaseParseUtility.ReadInt32(pBodyByteArray, ref offSet);
                byte[] sound = BaseParseUtility.ReadByteArray(pBodyByteArray, ref offSet);
                if (!dic.ContainsKey(computerid))
                {
                    dic.Add(computerid, sound);
                }
            }
            pcp.Add(dic);
        }

        #endregion
    }
}
