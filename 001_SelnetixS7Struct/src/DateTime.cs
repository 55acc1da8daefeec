/*
 * Stores a device clock value as separate fields and converts it to and from a DateTime and a byte
 * form. DTime maps between the two forms, keeping Year as years past 2000 and Week as 1 for Monday
 * through 7 for Sunday, following DayType. Write and Read then pass each field through the ASCII
 * helpers in the same fixed order.
 */
using System;
using System.ComponentModel;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.S7.Struct
{
    public class DateTimeInfo : IStructSerializable
    {
        /// <summary>
        /// 年
        /// </summary>
        public ushort Year { get; set; }

        /// <summary>
        /// 月
        /// </summary>
        public ushort Month { get; set; }

        /// <summary>
        /// 日
        /// </summary>
        public ushort Day { get; set; }

        /// <summary>
        /// 周
        /// </summary>
        public byte Week { get; set; }

        /// <summary>
        /// 时
        /// </summary>
        public ushort Hour { get; set; }

        /// <summary>
        /// 分
        /// </summary>
        public ushort Minute { get; set; }

        /// <summary>
        /// 秒
        /// </summary>
        public ushort Second { get; set; }

        /// <summary>
        /// 标准格式的DateTime
        /// </summary>
        public DateTime DTime
        {
            // Month and Day must already be in range, because the DateTime constructor throws
            // ArgumentOutOfRangeException otherwise, and that includes a new instance where both
            // are 0. A Year of 0 gives a date in 1990 rather than 2000.
            get
            {
                if (Year > 0)
                    return new DateTime(Year + 2000, Month, Day, Hour, Minute, Second);
                else
                    return new DateTime(1990, Month, Day, Hour, Minute, Second);
            }
            set
            {
                Year = (ushort)(value.Year - 2000);
                Month = (ushort)value.Month;
                Day = (ushort)value.Day;
                Hour = (ushort)value.Hour;
                Minute = (ushort)value.Minute;
                Second = (ushort)value.Second;
                // DayOfWeek numbers Sunday 0 and Monday to Saturday 1–6, so only Sunday needs
                // remapping: Sunday becomes 7, and Wednesday stays 3.
                Week = (value.DayOfWeek == DayOfWeek.Sunday ? (byte)DayType.Sunday : (byte)value.DayOfWeek);
            }
        }

        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteObjectASCII(Year);
            ms.WriteObjectASCII(Month);
            ms.WriteObjectASCII(Day);
            ms.WriteObjectASCII(Week);
            ms.WriteObjectASCII(Hour);
            ms.WriteObjectASCII(Minute);
            ms.WriteObjectASCII(Second);
            return ms.ToArray();
        }

        /// <summary>
        /// Reads the fields in Write's order and advances offSet past them.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Year = buffer.ReadUInt16ASCII(ref offSet);
            Month = buffer.ReadUInt16ASCII(ref offSet);
            Day = buffer.ReadUInt16ASCII(ref offSet);
            Week = buffer.ReadByteASCII(ref offSet);
            Hour = buffer.ReadUInt16ASCII(ref offSet);
            Minute = buffer.ReadUInt16ASCII(ref offSet);
            Second = buffer.ReadUInt16ASCII(ref offSet);
        }
    }

    /// <summary>
    /// 星期
    /// </summary>
    public enum DayType
    {
        [Description("星期一")] Monday = 1,
        [Description("星期二")] Tuesday = 2,
        [Description("星期三")] Wednesday = 3,
        [Description("星期四")] Thursday = 4,
        [Description("星期五")] Friday = 5,
        [Description("星期六")] Saturday = 6,
        [Description("星期日")] Sunday = 7
    }
}
