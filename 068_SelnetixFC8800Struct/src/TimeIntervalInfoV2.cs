/*
 * Holds one daily opening window with no mode byte, serialized as start hour-minute then end
 * hour-minute. Read consumes the two fields in the same order Write emits them and advances the
 * caller's shared offset, so the record can sit inside a larger one.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 开门时间段信息(时间段号与界面保持一致：Y(year)/M(mon)/D(day)/H(hour)/S(sec))
    /// </summary>
    public class TimeIntervalInfoV2 : IStructSerializable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TimeIntervalInfoV2()
            : base()
        {

        }

        /// <summary>
        /// Calls the parameterless constructor first, then sets both times.
        /// </summary>
        public TimeIntervalInfoV2(TimeSpan startTime,TimeSpan endTime) : this() {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan StartTime { get; set; }

        /// <summary>
        ///  结束时间
        /// </summary>
        public TimeSpan EndTime { get; set; }


        /// <summary>
        /// 写入结构
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            byte[] startTimeBuffer = FormatConvertHelper.ConvertToByteArrayV2(StartTime, DateTimeType.HM);
            byte[] endTimeBuffer = FormatConvertHelper.ConvertToByteArrayV2(EndTime, DateTimeType.HM);
            stream.WriteByteArrayV2(startTimeBuffer);
            stream.WriteByteArrayV2(endTimeBuffer);
            return stream.ToArray();
        }

        /// <summary>
        /// 读取流
        /// </summary>
        /// <param name="buffer">数据流</param>
        public void Read(byte[] buffer, ref int offSet)
        {

            // Unlike TimeIntervalInfo, no mode byte follows the end time, so neither layout can be
            // read with the other type's Read.
            this.StartTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
            this.EndTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
        }
    }
}
