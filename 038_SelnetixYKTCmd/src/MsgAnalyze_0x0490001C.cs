/*
 * Encodes and decodes request 0x0049001C, whose body is a map from int to
 * TimeIntervalF390UserRecord. The whole map goes through BaseParseUtility's WriteDictionary and
 * ReadDictionary with the same generic arguments, and ToBody appends the result to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490001C : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001C;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // 'as' yields null when slot 0 holds another type, and that null is passed to
            // WriteDictionary.
            Dictionary<int, TimeIntervalF390UserRecord> UpdateTimeIntervalF390UserRecordDic = msgDataList[0] as Dictionary<int, TimeIntervalF390UserRecord>;
            // The type arguments give the dictionary, key and value types. They must match those
            // in ToBody so both sides frame the map identically.
            BaseParseUtility.WriteDictionary<Dictionary<int, TimeIntervalF390UserRecord>, int, TimeIntervalF390UserRecord>(stream, UpdateTimeIntervalF390UserRecordDic);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadDictionary moves offSet past the whole map before the map is appended.
            Dictionary<int, TimeIntervalF390UserRecord> UpdateTimeIntervalF390UserRecordDic = BaseParseUtility.ReadDictionary<Dictionary<int, TimeIntervalF390UserRecord>, int, TimeIntervalF390UserRecord>(bytes, ref offSet);
            msgDataList.Add(UpdateTimeIntervalF390UserRecordDic);
        }
    }
}
