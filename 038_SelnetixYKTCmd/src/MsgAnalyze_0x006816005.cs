/*
 * Encodes a response that maps int door IDs to YKTResultCode values as a count followed by key and
 * code pairs, and decodes it into a new dictionary. ToBytes takes the map from slot 0 of
 * msgDataList. ToBody appends the rebuilt map as a single item at the next free index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816005 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816005; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Indexing slot 0 needs at least one item in msgDataList. A null or non-dictionary
            // value there makes the as-cast yield null.
            var doorResultCodeList = msgDataList[0] as Dictionary<int, YKTResultCode>;

            if (doorResultCodeList != null)
            {
                BaseParseUtility.WriteObject(stream, doorResultCodeList.Count);

                foreach (KeyValuePair<int, YKTResultCode> _pair in doorResultCodeList)
                {
                    BaseParseUtility.WriteObject(stream, _pair.Key);
                    BaseParseUtility.WriteObject<YKTResultCode>(stream, _pair.Value);
                }
            }
            else
            {
                // When the map is null, a zero count is written, so the reader sees an empty map
                // instead of failing.
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var doorResultCodeList = new Dictionary<int, YKTResultCode>();

            int _count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < _count; i++)
            {
                int _doorID = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Each code arrives as an Int32 cast to YKTResultCode, so a value outside the
                // enum's named members passes through unchanged.
                YKTResultCode _resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Only the first pair for a door ID is stored. With a count of 3 and IDs 2, 5, 2
                // the map ends with two entries, though all three pairs advance offSet.
                if (!doorResultCodeList.ContainsKey(_doorID))
                {
                    doorResultCodeList.Add(_doorID, _resultCode);
                }
            }

            msgDataList.Add(doorResultCodeList);
        }

        #endregion
    }
}
