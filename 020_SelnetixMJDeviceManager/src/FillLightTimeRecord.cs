/*
 * Holds a named pair of begin and end times, raising a change notification whenever any of its
 * three values is assigned, and formats itself as a time-of-day range.
 */
using Selnetix.Comm;
using System;

namespace Selnetix.MJDeviceManager
{
    public class FillLightTimeRecord : BaseNotifyPropertyChanged
    {
        private string m_FuncType;
        private DateTime m_BeginTime;
        private DateTime m_EndTime;

        public FillLightTimeRecord() { }
        /// <summary>
        /// Constructors assign through the properties, so notifications also fire during
        /// construction; unassigned times stay DateTime.MinValue and an unassigned FuncType stays
        /// null.
        /// </summary>
        public FillLightTimeRecord(DateTime beginTime, DateTime endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }
        public FillLightTimeRecord(string funcType)
        {
            FuncType = funcType;
        }
        public FillLightTimeRecord(string funcType, DateTime beginTime, DateTime endTime)
        {
            FuncType = funcType;
            BeginTime = beginTime;
            EndTime = endTime;
        }

        public string FuncType
        {
            set
            {
                this.m_FuncType = value;
                // The notified name is a string literal, so renaming a property means updating
                // this text by hand.
                OnPropertyChanged("FuncType");
            }
            get { return this.m_FuncType; }
        }
        public DateTime BeginTime
        {
            set
            {
                this.m_BeginTime = value;
                OnPropertyChanged("BeginTime");
            }
            get { return this.m_BeginTime; }
        }
        public DateTime EndTime
        {
            set
            {
                this.m_EndTime = value;
                OnPropertyChanged("EndTime");
            }
            get { return this.m_EndTime; }
        }
        public override string ToString()
        {
            // Only the time of day is shown and dates are dropped, e.g. 08:05:00 to 17:30:00 gives
            // "08:05:00-17:30:00"; TimeSpan custom formats need the colons escaped.
            return string.Format("{0}-{1}", this.BeginTime.TimeOfDay.ToString("hh\\:mm\\:ss"), this.EndTime.TimeOfDay.ToString("hh\\:mm\\:ss"));

        }


    }
}
