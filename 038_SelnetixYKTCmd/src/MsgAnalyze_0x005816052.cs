/*
 * Carries a batch request made of a list of CU5816A records, an authKey string and an int named
 * push sequence index. ToBytes takes these three values from msgDataList slots 0 to 2 and writes
 * them in that order. ToBody reads the bytes back in the same order and appends them, so both
 * sides agree on slot positions.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816052 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816052; }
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
            var _cardAlarmLogList = (List<CU5816A>)msgDataList[0];
            var _authKey = (string)msgDataList[1];
            // Unboxing with (int) throws if slot 2 is null or holds a boxed value of another
            // numeric type, such as a long.
            var _pushSequenceIndex = (int)msgDataList[2];

            BaseParseUtility.WriteClassListEx<List<CU5816A>, CU5816A>(stream, _cardAlarmLogList);
            BaseParseUtility.WriteObject(stream, _authKey);
            BaseParseUtility.WriteObject(stream, _pushSequenceIndex);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var _cardAlarmLogList = BaseParseUtility.ReadClassListEx<List<CU5816A>, CU5816A>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<CU5816A>);
            var _authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            // The value is read as an Int32, so WriteObject must write an int in the same Int32
            // form for the two sides to line up.
            int _pushSequenceIndex = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(_cardAlarmLogList);
            msgDataList.Add(_authKey);
            msgDataList.Add(_pushSequenceIndex);
        }

        #endregion
    }
}
