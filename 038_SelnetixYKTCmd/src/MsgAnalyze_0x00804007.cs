/*
 * Handles a request whose body is a holiday group UID string followed by a list of HolidayInfo,
 * without the leading BaseObject that most of these analyzers carry. ToBytes takes the string from
 * slot 0 and the list from slot 1. ToBody reads them back in that order and appends them to the
 * same slots.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804007 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804007;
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
            // This is a direct cast, so slot 0 must hold a string or null; any other type throws
            // InvalidCastException.
            string holidayGroupUID = (string)msgDataList[0];
            List<HolidayInfo> holidayInfos = msgDataList[1] as List<HolidayInfo>;

            BaseParseUtility.WriteObject(stream, holidayGroupUID);
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, holidayInfos);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string holidayGroupUID = BaseParseUtility.ReadString(bytes, ref offSet);
            List<HolidayInfo> holidayInfos = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);

            msgDataList.Add(holidayGroupUID);
            msgDataList.Add(holidayInfos);
        }
    }

}
