/*
 * Reads a 32-bit count from the body of response 0x104C, then that many HolidayInfo records. It
 * appends the count and then the list to paramDatas.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000004C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x104C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint holidayNum;
            List<HolidayInfo> holidayList = new List<HolidayInfo>();
            {
                // The count must come first because it sets how many records follow. Each record
                // starts where the previous ReadClassV2 left offSet.
                holidayNum = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
                // A count of 0 skips the loop, and an empty list is still appended.
                for (int i = 0; i < holidayNum; i++)
                {
                    HolidayInfo hi64 = BaseParseUtility.ReadClassV2<HolidayInfo>(bodyByteArray, ref offSet);
                    holidayList.Add(hi64);
                }
            }
            // Both values are appended, so callers read the count at index 0 and the list at index
            // 1.
            paramDatas.Add(holidayNum);
            paramDatas.Add(holidayList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
