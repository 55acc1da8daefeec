/*
 * Describes one rest-day rule: a Tag, whether it is used, and a begin and end time, with HH:mm
 * texts for display. AttendanceRule keeps lists of these for weekday and date rest days and
 * serializes them through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using System.Collections.ObjectModel;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class RuleRecessDay : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// Days is filled with 31 pairs whose key and value are both the day number, 1 to 31. Write
        /// and Read never touch it, so an instance loaded from bytes keeps this list.
        /// </summary>
        public RuleRecessDay()
        {
            this.Days = new ObservableCollection<KeyValuePair<int, int>>();
            for (int index = 1; index <= 31; index++)
            {
                this.Days.Add(new KeyValuePair<int, int>(index, index));
            }
        }

        #region property

        public int Tag
        {
            get;
            set;
        }
        //添加月份中的天数
        private ObservableCollection<KeyValuePair<int, int>> m_Days;

        public ObservableCollection<KeyValuePair<int, int>> Days
        {
            get { return m_Days; }
            set { m_Days = value; OnPropertyChanged("Days"); }
        }

        private bool m_Use;

        public bool Use
        {
            get { return m_Use; }
            set { m_Use = value; OnPropertyChanged("Use"); }
        }

        private DateTime m_BeginTime;

        public DateTime BeginTime
        {
            get { return m_BeginTime; }
            // Setting BeginTime also raises BeginTimeDes so a bound label refreshes. EndTime does
            // the same for EndTimeDes.
            set { m_BeginTime = value; OnPropertyChanged("BeginTime"); OnPropertyChanged("BeginTimeDes"); }
        }
        public string BeginTimeDes
        {
            // Shows only the 24-hour hour and minute, so 23:59:59 displays as 23:59, and the date
            // and seconds are dropped.
            get { return BeginTime.ToString("HH:mm"); }
        }

        private DateTime m_EndTime;

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; OnPropertyChanged("EndTime"); OnPropertyChanged("EndTimeDes");  }
        }
        public string EndTimeDes
        {
            get { return EndTime.ToString("HH:mm"); }
        }
        #endregion

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteObject(Tag);
            stream.WriteObject(Use);
            stream.WriteObject(BeginTime);
            stream.WriteObject(EndTime);

            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Reads Tag, Use, BeginTime and EndTime in the same order Write emits them.
            this.Tag = buffer.ReadInt32(ref offSet);
            this.Use = buffer.ReadBoolean(ref offSet);
            this.BeginTime = buffer.ReadDateTime(ref offSet);
            this.EndTime = buffer.ReadDateTime(ref offSet);
        }
    }
}
