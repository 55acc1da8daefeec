/*
 * Round-trips a dictionary of card authorisation lists keyed by area string. The writer emits a
 * count and then key and list pairs. The reader consumes the same number of pairs and appends the
 * resulting dictionary to the list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804038:IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804038; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            Dictionary<string, List<CardAuthorize>> status = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;

            // A null item 0, or one of another type, leaves status null and makes this Count
            // access throw.
            BaseParseUtility.WriteObject(stream, status.Count);
            foreach (var pair in status)
            {
                BaseParseUtility.WriteObject(stream, pair.Key);
                BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, pair.Value);
            }

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, List<CardAuthorize>> status = new Dictionary<string, List<CardAuthorize>>();

            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; ++i)
            {
                string area = BaseParseUtility.ReadString(bytes, ref offSet);
                // Each list is read before the key check, so the offset stays correct even when
                // the entry is skipped.
                List<CardAuthorize> authorize = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                // Only the first list for a repeated area is kept. Later duplicates are parsed and
                // discarded.
                if (!status.ContainsKey(area))
                {
                    status.Add(area, authorize);
                }
            }

            msgDataList.Add(status);
        }

    }
}
