/*
 * Encodes and decodes request 0x0049001E, whose body is a map from int to
 * TimeIntervalF390AssembleRecord. Both directions delegate the whole map to WriteDictionary and
 * ReadDictionary with matching generic arguments, and ToBody appends the returned map to
 * msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490001E : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001E;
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
            // A slot of another type becomes null through 'as', and that null is what
            // WriteDictionary receives.
            Dictionary<int, TimeIntervalF390AssembleRecord> UpdateTimeIntervalF390AssembleRecordDic = msgDataList[0] as Dictionary<int, TimeIntervalF390AssembleRecord>;
            // These generic arguments must stay identical to the ones in ToBody, or the two sides
            // will frame the map differently.
            BaseParseUtility.WriteDictionary<Dictionary<int, TimeIntervalF390AssembleRecord>, int, TimeIntervalF390AssembleRecord>(stream, UpdateTimeIntervalF390AssembleRecordDic);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadDictionary advances offSet past the entire map. The map is then appended at the
            // end of msgDataList.
            Dictionary<int, TimeIntervalF390AssembleRecord> UpdateTimeIntervalF390AssembleRecordDic = BaseParseUtility.ReadDictionary<Dictionary<int, TimeIntervalF390AssembleRecord>, int, TimeIntervalF390AssembleRecord>(bytes, ref offSet);
            msgDataList.Add(UpdateTimeIntervalF390AssembleRecordDic);
        }
    }
}
