/*
 * Sends a list of HolidayInfo records followed by a bool flag. ToBody reads the list and then the
 * flag, and appends them in the same slot order the sender used.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816047 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置节假日列表 （传入：节假日数组、节假日来源标志）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816047; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slot 0 is taken with as and becomes null on a type mismatch. Slot 1 is unboxed and
            // must hold a bool, or the cast throws.
            List<HolidayInfo> holidayInfos = msgDataList[0] as List<HolidayInfo>;
            bool isTXXHoliday = (bool)msgDataList[1];

            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, holidayInfos);
            BaseParseUtility.WriteObject(stream, isTXXHoliday);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The list must be read before the flag, because the flag sits after it in the byte
            // stream.
            List<HolidayInfo> holidayInfo = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);
            bool isTXXHoliday = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(holidayInfo);
            msgDataList.Add(isTXXHoliday);
        }
        #endregion
    }
}
