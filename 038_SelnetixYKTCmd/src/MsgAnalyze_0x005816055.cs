/*
 * Packs a request holding one CU5816A record followed by an int named push sequence index, and
 * unpacks it again in ToBody. ToBody appends the record at the next free slot and the int right
 * after it. Both methods rely on msgDataList holding the record at index 0 and the int at index 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816055 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816055; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            var _ICCardAlarmLog = msgDataList[0] as CU5816A;
            // Unboxing needs a boxed int here; null or another numeric type throws before anything
            // is written.
            int _pushSequenceIndex = (int)msgDataList[1];

            BaseParseUtility.WriteClass<CU5816A>(stream, _ICCardAlarmLog, true);
            BaseParseUtility.WriteObject(stream, _pushSequenceIndex);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            CU5816A _ICCardAlarmLog = BaseParseUtility.ReadClass<CU5816A>(bytes, ref offSet, true);
            int _pushSequenceIndex = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(_ICCardAlarmLog);
            msgDataList.Add(_pushSequenceIndex);
        }

        #endregion
    }
}
