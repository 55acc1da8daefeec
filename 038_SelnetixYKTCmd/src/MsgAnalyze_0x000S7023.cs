/*
 * Serializes request message 393763 as a dictionary from string keys to lists of CardAuthorize,
 * with the same layout as message 393732: a count read back with ReadInt32, then each key followed
 * by its list. ToBody rebuilds the dictionary and appends it to msgDataList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 推送余额无感知人员名单
    /// </summary>
    public class MsgAnalyze_0x000S7023 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393763; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<string, List<CardAuthorize>> cardAuthorizeList = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;
            // Entries are written in the dictionary's enumeration order; the reader does not rely
            // on that order, only on the count.
            BaseParseUtility.WriteObject(stream, cardAuthorizeList.Count);
            foreach (var item in cardAuthorizeList)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, List<CardAuthorize>> msgList = new Dictionary<string, List<CardAuthorize>>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                List<CardAuthorize> cardAuthorize = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                // A duplicate key keeps its first list, and later lists are still read so offSet
                // advances past them. With a count of 0, an empty dictionary is still appended.
                if (!msgList.ContainsKey(key))
                {
                    msgList.Add(key,cardAuthorize);
                }
            }
            msgDataList.Add(msgList);
        }
    }
}
