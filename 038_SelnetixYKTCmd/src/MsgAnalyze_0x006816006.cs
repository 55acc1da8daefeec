/*
 * Serializes a response that maps TimeIntervalGroup values to YKTResultCode values as a count
 * followed by group and code pairs, and parses it back into a new dictionary. When msgDataList is
 * null or empty, or the map is missing, ToBytes writes a zero count. ToBody appends the rebuilt
 * map to msgDataList as one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816006 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816006; }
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
            Dictionary<TimeIntervalGroup, YKTResultCode> groupResultCodeList = null;
            // The null and Count checks let an empty or null msgDataList through without an
            // exception; the map then stays null and a zero count is sent.
            if (msgDataList != null && msgDataList.Count > 0)
            {
                groupResultCodeList = msgDataList[0] as Dictionary<TimeIntervalGroup, YKTResultCode>;
            }

            if (groupResultCodeList != null)
            {
                BaseParseUtility.WriteObject(stream, groupResultCodeList.Count);

                foreach (KeyValuePair<TimeIntervalGroup, YKTResultCode> _pair in groupResultCodeList)
                {
                    // Keys are written with WriteObject<TimeIntervalGroup> but read back with
                    // ReadInt32, so the writer must produce the Int32 form the reader expects.
                    BaseParseUtility.WriteObject<TimeIntervalGroup>(stream, _pair.Key);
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
            var groupResultCodeList = new Dictionary<TimeIntervalGroup, YKTResultCode>();
            
            int _count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < _count; i++)
            {
                // Both enums come back from plain Int32 reads. With count 1 and values 2 then 0,
                // the map gets one entry that maps group 2 to code 0, whether or not those numbers
                // match named members.
                TimeIntervalGroup _group = (TimeIntervalGroup)BaseParseUtility.ReadInt32(bytes, ref offSet);
                YKTResultCode _resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A repeated group keeps its first code, while its bytes are still consumed so
                // later pairs stay aligned.
                if (!groupResultCodeList.ContainsKey(_group))
                {
                    groupResultCodeList.Add(_group, _resultCode);
                }
            }

            msgDataList.Add(groupResultCodeList);
        }

        #endregion
    }
}
