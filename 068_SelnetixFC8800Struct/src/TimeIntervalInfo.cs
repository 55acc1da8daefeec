/*
 * Holds one daily opening window and the verification modes allowed in it. It is serialized as
 * start hour-minute, end hour-minute, then one mode byte. Write and Read handle these fields in
 * the same order, moving through the caller's shared offset.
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
    public class TimeIntervalInfo : IStructSerializable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TimeIntervalInfo()
            : base()
        {

        }

        /// <summary>
        /// Calls the parameterless constructor first, then sets all three fields.
        /// </summary>
        public TimeIntervalInfo(TimeSpan startTime, TimeSpan endTime, ReadCardValidataMode mode) : this()
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Mode = mode;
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
        /// 当前模式
        /// </summary>
        public ReadCardValidataMode Mode { get; set; }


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
            // Mode is a flag set, so ReadCard|Password is written as the single byte 0x03.
            stream.WriteByte((byte)this.Mode);
            return stream.ToArray();
        }

        /// <summary>
        /// 读取流
        /// </summary>
        /// <param name="buffer">数据流</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.StartTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
            this.EndTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HM, ref offSet);
            // The mode byte is cast back without checking, so any undefined bits are kept as they
            // are.
            this.Mode = (ReadCardValidataMode)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
