/*
 * Serializes request message 393732 as a dictionary from string keys to CardAuthorize lists. The
 * body is a count followed, for each entry, by the key and its list; ToBody rebuilds the
 * dictionary in that same order and appends it to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7004 : IMsgAnalyze 
    {
        public int MsgID
        {
            get { return 393732; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<string, List<CardAuthorize>> cardAuthorizeList = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;
            // The entry count goes first so the reader knows how many key and list pairs follow; a
            // null dictionary throws NullReferenceException here.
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
                // A repeated key keeps its first list and drops later ones, but their bytes are
                // still read so offSet stays aligned: count 2 with keys "A" and "A" gives one
                // entry.
                if (!msgList.ContainsKey(key))
                {
                    msgList.Add(key,cardAuthorize);
                }
            }
            msgDataList.Add(msgList);
        }
    }
}
