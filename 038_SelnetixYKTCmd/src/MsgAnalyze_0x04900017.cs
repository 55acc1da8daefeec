/*
 * Encodes and decodes request 0x00490017, whose body is a map from int to NoEntryTimeInterval.
 * Both directions hand the whole map to BaseParseUtility's WriteDictionary and ReadDictionary with
 * matching generic arguments, and ToBody appends the returned map to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900017 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490017;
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
            // 'as' gives null when slot 0 is not this dictionary type, and that null is passed on
            // to WriteDictionary.
            Dictionary<int, NoEntryTimeInterval> UpdateNoEntryTimeIntervalDic = msgDataList[0] as Dictionary<int, NoEntryTimeInterval>;
            // The generic arguments name the dictionary type, key type and value type. They must
            // match those in ToBody for the layout to line up.
            BaseParseUtility.WriteDictionary<Dictionary<int, NoEntryTimeInterval>, int, NoEntryTimeInterval>(stream, UpdateNoEntryTimeIntervalDic);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, NoEntryTimeInterval> UpdateNoEntryTimeIntervalDic = new Dictionary<int, NoEntryTimeInterval>();
            // ReadDictionary advances offSet past the whole map, and its result replaces the
            // dictionary created just above.
            UpdateNoEntryTimeIntervalDic = BaseParseUtility.ReadDictionary<Dictionary<int, NoEntryTimeInterval>, int, NoEntryTimeInterval>(bytes, ref offSet);
            msgDataList.Add(UpdateNoEntryTimeIntervalDic);
        }
    }
}
