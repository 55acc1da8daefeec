/*
 * Pairs a BaseObject with a list of HolidayInfo entries. ToBytes writes the action from slot 0 and
 * then the list from slot 1, and ToBody reads the two back in that order and appends them in the
 * same order.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804008 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804008;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            // The `as` cast turns a list of some other element type into null here instead of
            // throwing, and that null is what reaches WriteClassList.
            List<HolidayInfo> holidayInfos = msgDataList[1] as List<HolidayInfo>;

            BaseParseUtility.WriteClassEx(stream, action);
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, holidayInfos);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            List<HolidayInfo> holidayInfos = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);

            msgDataList.Add(action);
            msgDataList.Add(holidayInfos);
        }
    }

}
