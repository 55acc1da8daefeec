/*
 * Represents a month-day pair with change notifications and value equality on Month and Day,
 * serialized as two Int32 values in that order. Equality ignores IsChecked, and nothing limits the
 * values, so month 13 is accepted.
 */
using Selnetix.Comm;
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    public class HolidayTime : BaseNotifyPropertyChanged, IStructSerializable, ICloneable
    {
        public HolidayTime() { }

        public HolidayTime(int month, int day)
        {
            this.Month = month;
            this.Day = day;
        }

        private int m_Month;
        public int Month
        {
            get { return m_Month; }
            set
            {
                m_Month = value;
                this.OnPropertyChanged("Month");
                this.OnPropertyChanged("TimeDes");
            }
        }

        private int m_Day;
        public int Day
        {
            get { return m_Day; }
            set
            {
                m_Day = value;
                this.OnPropertyChanged("Day");
                this.OnPropertyChanged("TimeDes");
            }
        }

        /// <summary>
        /// No zero padding: Month 1 and Day 5 give 1-5, and Month 12 and Day 25 give 12-25.
        /// </summary>
        public string TimeDes { get { return string.Format("{0}-{1}", Month, Day); } }

        private bool m_IsChecked;
        public bool IsChecked { get { return m_IsChecked; } set { m_IsChecked = value; this.OnPropertyChanged("IsChecked"); } }

        public void Read(byte[] buffer, ref int offSet)
        {
            this.Month = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Day = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();

            stream.WriteObject(this.Month);
            stream.WriteObject(this.Day);

            return stream.ToArray();
        }

        /// <summary>
        /// Casting to object makes these null checks compare references instead of calling this
        /// operator again, which would recurse endlessly. Two nulls are equal; one null and one
        /// instance are not.
        /// </summary>
        public static bool operator ==(HolidayTime h1, HolidayTime h2)
        {
            if ((object)h1 != null && (object)h2 != null)
            {
                return h1.Month == h2.Month && h1.Day == h2.Day;
            }
            else if ((object)h1 == null && (object)h2 == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors ==: with h1 null the result is whether h2 is non-null, with only h2 null it is
        /// true, and otherwise it is the negation of ==.
        /// </summary>
        public static bool operator !=(HolidayTime h1, HolidayTime h2)
        {
            if ((object)h1 == null)
            {
                return (object)h2 != null;
            }
            else if ((object)h2 == null)
            {
                return true;
            }
            else
            {
                return !(h1 == h2);
            }
        }

        /// <summary>
        /// Null and non-HolidayTime objects give false; otherwise the result is the same Month and
        /// Day comparison as ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is HolidayTime))
            {
                return false;
            }

            HolidayTime h = (HolidayTime)obj;

            return this == h;
        }

        /// <summary>
        /// Copies Month and Day only; IsChecked on the clone starts false.
        /// </summary>
        public object Clone()
        {
            var h1 = new HolidayTime();
            h1.Month = this.Month;
            h1.Day = this.Day;
            return h1;
        }
    }
}
