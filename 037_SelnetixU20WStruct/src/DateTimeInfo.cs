/*
 * Holds a device clock value as seven separate byte fields and converts between those fields and a
 * DateTime. The DTime property maps a DateTime into the fields and back. Write and Read move the
 * fields to and from a buffer in the order year, month, day, week, hour, minute, second, using the
 * ASCII-form helpers on both sides.
 */
using System;
using System.Linq;
using Selnetix.Comm;


namespace Selnetix.U20W.Struct
{
    public class DateTimeInfo : IStructSerializable
    {
        public byte Year { get; set; }
        public byte Month { get; set; }
        public byte Day { get; set; }
        public byte Week { get; set; }
        public byte Hour { get; set; }
        public byte Minute { get; set; }
        public byte Second { get; set; }

        /// <summary>
        /// Year is stored as an offset from 2000, so setting 2024-03-05 gives Year 24 and getting
        /// rebuilds 2024. A Year of 0 is read back as 1990, not 2000. Week is written by the setter
        /// but ignored by the getter. A Month or Day of 0, as in a new instance, makes the DateTime
        /// constructor throw.
        /// </summary>
        public DateTime DTime
        {
            get
            {
                if (this.Year > 0)
                {
                    return new DateTime(Year + 2000, Month, Day, Hour, Minute, Second);
                }
                else
                {
                    return new DateTime(1990, Month, Day, Hour, Minute, Second);
                }
            }
            set
            {
                this.Year = (byte)(value.Year - 2000);
                this.Month = (byte)value.Month;
                this.Day = (byte)value.Day;
                this.Hour = (byte)value.Hour;
                this.Minute = (byte)value.Minute;
                this.Second = (byte)value.Second;
                // DayOfWeek counts Sunday as 0; mapping it to 7 gives Monday 1 through Sunday 7.
                this.Week = value.DayOfWeek == 0 ? (byte)7 : (byte)value.DayOfWeek;
            }
        }


        public byte[] Write()
        {
            System.IO.MemoryStream ntMessage = new System.IO.MemoryStream();
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Year);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Month);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Day);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Week);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Hour);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Minute);
            BaseParseUtility.WriteObjectASCII(ntMessage, this.Second);
            return ntMessage.ToArray();
        }


        public void Read(byte[] buffer, ref int offSet)
        {
            this.Year = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Month = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Day = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Week = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Hour = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Minute = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Second = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
        }
    }
}
