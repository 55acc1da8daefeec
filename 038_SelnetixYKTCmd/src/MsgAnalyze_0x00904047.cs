/*
 * Converts the 0x00904047 response between a list of HolidayInfo plus one boolean and bytes.
 * ToBytes writes the list first and the flag after it. ToBody reads them in the same order and
 * appends the list at index 0 and the flag at index 1, matching what ToBytes expects.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;

    public class MsgAnalyze_0x00904047 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904047;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var holidayItems = msgDataList[0] as List<HolidayInfo>;
            // The unboxing cast needs a boxed bool at index 1. A missing item or another type
            // throws.
            var ignoreExpire = (bool)msgDataList[1];
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, holidayItems);
            BaseParseUtility.WriteObject(stream, ignoreExpire);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var holidayItems = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);
            // Read after the list, so the flag is found only once ReadClassList has moved offSet
            // past every HolidayInfo.
            var ignoreExpire = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            msgDataList.Add(holidayItems);
            msgDataList.Add(ignoreExpire);
        }
    }
}
