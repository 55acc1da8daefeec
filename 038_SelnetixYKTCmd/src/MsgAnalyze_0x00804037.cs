/*
 * Serialises a map from area strings to card authorisation lists. ToBytes writes the entry count
 * and then each key followed by its list. ToBody reads the count, reads that many key and list
 * pairs, and appends the rebuilt map as the list's only new item.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804037 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804037; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            Dictionary<string, List<CardAuthorize>> cardAuthorizes = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;

            // The dictionary must not be null: reading Count on null throws here.
            BaseParseUtility.WriteObject(stream, cardAuthorizes.Count);
            foreach (var pair in cardAuthorizes)
            {
                BaseParseUtility.WriteObject(stream, pair.Key);
                BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, pair.Value);
            }

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, List<CardAuthorize>> cardAuthorizes = new Dictionary<string, List<CardAuthorize>>();

            // count decides how many pairs are read. A value of 0 produces an empty map.
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for(int i=0;i<count; ++i)
            {
                string area = BaseParseUtility.ReadString(bytes, ref offSet);
                List<CardAuthorize> authorize = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                // Repeated keys keep only the first list. For example, if the bytes hold "A", then
                // "B", then "A", the map ends with two entries and the second "A" list is dropped,
                // although it was still read so that offSet moves past it.
                if (!cardAuthorizes.ContainsKey(area))
                {
                    cardAuthorizes.Add(area, authorize);
                }
            }

            msgDataList.Add(cardAuthorizes);
        }

    }
}
