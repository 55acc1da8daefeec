/*
 * Converts a response holding a map from int door ID to YKTResultCode into a count followed by ID
 * and code pairs, and back. ToBytes reads the map from slot 0 only when msgDataList is non-null
 * and non-empty, and otherwise writes a zero count. ToBody always builds a new dictionary and
 * appends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816009 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816009; }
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
            Dictionary<int, YKTResultCode> _doorResultList = null;
            // Because of this guard, a null or empty msgDataList and a non-dictionary in slot 0
            // all end up in the zero-count branch.
            if (msgDataList != null && msgDataList.Count > 0)
            {
                _doorResultList = msgDataList[0] as Dictionary<int, YKTResultCode>;
            }

            if (_doorResultList != null)
            {
                // The count goes first so ToBody knows how many pairs to read. A map with doors 1
                // and 4 writes 2, then 1 and its code, then 4 and its code.
                BaseParseUtility.WriteObject(stream, _doorResultList.Count);

                foreach (KeyValuePair<int, YKTResultCode> _pair in _doorResultList)
                {
                    BaseParseUtility.WriteObject(stream, _pair.Key);
                    BaseParseUtility.WriteObject<YKTResultCode>(stream, _pair.Value);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var _doorResultList = new Dictionary<int, YKTResultCode>();

            // A count of zero, or a negative one, skips the loop and yields an empty dictionary.
            int _count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < _count; i++)
            {
                int _doorId = BaseParseUtility.ReadInt32(bytes, ref offSet);
                YKTResultCode _resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // Later pairs whose door ID was already seen are read but dropped, so the first
                // code is kept.
                if (!_doorResultList.ContainsKey(_doorId))
                {
                    _doorResultList.Add(_doorId, _resultCode);
                }
            }

            msgDataList.Add(_doorResultList);
        }
    #endregion
    }
}
