/*
 * Holds one weekday's eight time intervals for setting up times. The constructor creates eight
 * BaseTimeIntervalRecord items ordered 1 to 8. Setting DayWeek rebuilds Header from the localized
 * Comm_Key3271 pattern and the day name. CreateEmptyList builds seven days of plain intervals.
 * CreateValidataEmptyList builds seven days whose items are ValidataTimeIntervalRecord, which
 * carry the open-door modes. CopyTo and Reset act on the items in place.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class TimeIntervalBH804Record : BaseNotifyPropertyChanged
    {
        public TimeIntervalBH804Record()
        {
            Items = new ObservableCollection<BaseTimeIntervalRecord>();
            for (int i = 1; i <= 8; i++)
            {
                BaseTimeIntervalRecord b = new BaseTimeIntervalRecord();
                b.Order = i;
                Items.Add(b);
            }
        }
        private string m_Header;
        public string Header
        {
            get { return m_Header; }
            set { m_Header = value; OnPropertyChanged("Header"); }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        /// <summary>当前日期</summary>
        private int m_DayWeek;

        public int DayWeek
        {
            get { return m_DayWeek; }
            // DayWeek raises no change notice of its own; views see only the Header change.
            set { m_DayWeek = value;
            Header = string.Format(LanguageManager.GetString(CommKey.Comm_Key3271), CommHelper.NumberToDate(m_DayWeek));
            }
        }

        private ObservableCollection<BaseTimeIntervalRecord> m_Items;
        public ObservableCollection<BaseTimeIntervalRecord> Items
        {
            get { return m_Items; }
            set { m_Items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Items are copied pairwise by position, and only when both records hold the same number
        /// of items; otherwise nothing happens. Only BeginTime and EndTime are copied, so mode
        /// flags on ValidataTimeIntervalRecord items stay as they were.
        /// </summary>
        public void CopyTo(TimeIntervalBH804Record targetRecord)
        {
            if (targetRecord != null && targetRecord.Items.Count == this.Items.Count)
            {
                for (int i = 0; i < targetRecord.Items.Count; i++)
                {
                    targetRecord.Items[i].BeginTime = this.Items[i].BeginTime;
                    targetRecord.Items[i].EndTime = this.Items[i].EndTime;
                }
            }
        }

        public void Reset()
        {
            // ToList takes a snapshot, and each item is reset in place; the collection itself is
            // not replaced.
            Items.ToList().ForEach(c => { c.Reset(); });
        }

        public static ObservableCollection<TimeIntervalBH804Record> CreateEmptyList()
        {
            ObservableCollection<TimeIntervalBH804Record> result = new ObservableCollection<TimeIntervalBH804Record>();
            for (int i = 1; i <= 7; i++)
            {
                TimeIntervalBH804Record timeIntervalBH804Record = new TimeIntervalBH804Record();
                timeIntervalBH804Record.DayWeek = i;
                // This sets the same text the DayWeek setter already produced.
                timeIntervalBH804Record.Header = string.Format(LanguageManager.GetString(CommKey.Comm_Key3271), CommHelper.NumberToDate(i));
                result.Add(timeIntervalBH804Record);
            }
            return result;
        }

        /// <summary>创建授权用的数据</summary>
        public static ObservableCollection<TimeIntervalBH804Record> CreateValidataEmptyList()
        {
            ObservableCollection<TimeIntervalBH804Record> result = new ObservableCollection<TimeIntervalBH804Record>();
            for (int i = 1; i <= 7; i++)
            {
                TimeIntervalBH804Record timeIntervalBH804Record = new TimeIntervalBH804Record();
                timeIntervalBH804Record.DayWeek = i;
                // Here the header is the bare day name, replacing the localized pattern set by
                // DayWeek.
                timeIntervalBH804Record.Header = string.Format("{0}", CommHelper.NumberToDate(i));
                // This replaces the eight plain items made by the constructor, so every day holds
                // eight ValidataTimeIntervalRecord items ordered 1 to 8.
                timeIntervalBH804Record.Items = new ObservableCollection<BaseTimeIntervalRecord>();
                for (int j = 1; j <= 8; j++)
                {
                    ValidataTimeIntervalRecord b = new ValidataTimeIntervalRecord();
                    b.Order = j;
                    timeIntervalBH804Record.Items.Add(b);
                }
                result.Add(timeIntervalBH804Record);
            }
            return result;
        }
    }
}
