/*
 * Converts a start and end time of day to and from a buffer. Write converts each TimeSpan and
 * writes the start before the end, and Read takes them back in the same order using the shared
 * offSet.
 */
using System;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.U20W.Struct
{
    /// <summary>
    /// An interval is a start and end time of day, each written in the HM form.
    /// </summary>
    public class TimeIntervalInfo : IStructSerializable
    {
        /// <summary>
        /// Leaves both times at TimeSpan.Zero; K58ParamInfo fills its table with such defaults.
        /// </summary>
        public TimeIntervalInfo()
        {

        }

        public TimeIntervalInfo(TimeSpan startTime, TimeSpan endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }
        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public byte[] Write()
        {
            System.IO.MemoryStream ntMessage = new System.IO.MemoryStream();

            // Both conversions finish before anything is written, and the start-then-end order
            // must match Read.
            byte[] tStart = FormatConvertHelper.ConvertToByteArrayV2(this.StartTime, DateTimeType.HM);
            byte[] tEnd = FormatConvertHelper.ConvertToByteArrayV2(this.EndTime, DateTimeType.HM);
            BaseParseUtility.WriteByteArrayV2(ntMessage, tStart);
            BaseParseUtility.WriteByteArrayV2(ntMessage, tEnd);
            return ntMessage.ToArray();
        }


        public void Read(byte[] buffer, ref int offSet)
        {
            this.StartTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
            this.EndTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
        }
    }
}
