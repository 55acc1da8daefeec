/*
 * Models 50 weekly time-interval groups, each holding seven per-day items with start and end
 * times. Create builds the 50 groups, each filled by CreateEmptyList. CopyTo, Reset and
 * ConvertToNoEntryTimeInterval copy or reset the per-day times by position. ResultCode, with its
 * derived text and brush, shows a result for each group. ItemTimeRecord is the bindable per-day
 * entry; its DisplayColor is white only when both times are zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Windows
{
    public class TimeIntervalF390Record : BaseNotifyPropertyChanged
    {
       
        private bool m_IsChecked;
        /// <summary>
        /// The constructor leaves an empty item list, which Create replaces with seven day items.
        /// </summary>
        public TimeIntervalF390Record()
        {
            this.m_Items = new ObservableCollection<ItemTimeRecord>();
        }

        /// <summary>
        /// Group number, 1 to 50 when built by Create.
        /// </summary>
        public int Index { get; set; }

        public bool IsChecked {
            get
            {
                return m_IsChecked;
            }
            set
            {
                m_IsChecked = value;

                this.OnPropertyChanged("IsChecked");
            }
        }

        private ObservableCollection<ItemTimeRecord> m_Items;

        public ObservableCollection<ItemTimeRecord> Items {
            get { return m_Items; }
            set
            {
                m_Items = value;
                this.OnPropertyChanged("Items");
            }
        }

        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;

        public YKTResultCode ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;

                this.OnPropertyChanged("ResultCode");
                this.OnPropertyChanged("ResultDes");
                this.OnPropertyChanged("ResultBrush");
            }
        }

        /// <summary>
        /// Empty for a value outside the YKTResultCode enum. Codes IsOK accepts show their own
        /// localized text, and other defined codes are placed into a localized template.
        /// </summary>
        public string ResultDes
        {
            get
            {
                if (Enum.IsDefined(typeof(YKTResultCode), (int)this.ResultCode))
                {
                    if (YKTResultCodeHelper.IsOK(this.ResultCode))
                    {
                        return LanguageManager.GetString(this.ResultCode);
                    }

                    return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(this.ResultCode)));
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the shared static brushes: lime for codes IsOK accepts and red otherwise.
        /// </summary>
        public SolidColorBrush ResultBrush
        {
            get
            {
                if (YKTResultCodeHelper.IsOK(this.ResultCode))
                {
                    return Brushes.Lime;
                }

                return Brushes.Red;
            }
        }

        /// <summary>
        /// Copies start and end times day by day into targetRecord. Nothing happens when the target
        /// is null or the item counts differ (seven each after Create). Index, IsChecked and
        /// ResultCode are not copied.
        /// </summary>
        public void CopyTo(TimeIntervalF390Record targetRecord)
        {
            if (targetRecord!=null && targetRecord.Items.Count== this.Items.Count)
            {
                for (int i = 0; i < targetRecord.Items.Count; i++)
                {
                    targetRecord.Items[i].StartTime = this.Items[i].StartTime;
                    targetRecord.Items[i].EndTime = this.Items[i].EndTime;
                }
            }
        }

        /// <summary>
        /// Calls Reset on every day item, which sets it to 00:00:00 through 23:59:59.
        /// </summary>
        public void Reset()
        {
            this.Items.ToList().ForEach(c => c.Reset());
        }

        /// <summary>
        /// Copies the items by position into a new NoEntryTimeInterval. Its Items must hold at
        /// least as many entries as this record (seven after Create), or the indexing throws.
        /// </summary>
        public NoEntryTimeInterval ConvertToNoEntryTimeInterval()
        {
            var noEntryTimeInterval = new NoEntryTimeInterval();

            for (int i = 0; i < this.Items.Count; i++)
            {
                noEntryTimeInterval.Items[i].StartTime = this.Items[i].StartTime;
                noEntryTimeInterval.Items[i].EndTime = this.Items[i].EndTime;
            }

            return noEntryTimeInterval;
        }

        /// <summary>
        /// Builds groups 1 to 50, each with its own seven new day items.
        /// </summary>
        public static ObservableCollection<TimeIntervalF390Record> Create()
        {
            var collection = new ObservableCollection<TimeIntervalF390Record>();

            //01-50 W1-W7
            for (int i = 1; i <= 50; i++)
            {
                var item = new TimeIntervalF390Record();
                item.Index = i;
                item.Items= CreateEmptyList();

                collection.Add(item);
            }

            return collection;
        }

        /// <summary>
        /// Day items with Week 1 to 7, each running from 00:00 to 23:59:00; Reset later uses
        /// 23:59:59 as the end.
        /// </summary>
        public static ObservableCollection<ItemTimeRecord> CreateEmptyList()
        {
            var collection = new ObservableCollection<ItemTimeRecord>();

            for (int i = 1; i <= 7; i++)
            {
                var item = new ItemTimeRecord(TimeSpan.Zero, new TimeSpan(23, 59, 00));
                item.Week = i;
                collection.Add(item);
            }

            return collection;
        }
    }

    /// <summary>
    /// Start and end time of one weekday; setting either time also notifies DisplayColor.
    /// </summary>
    public class ItemTimeRecord : BaseNotifyPropertyChanged
    {
        public ItemTimeRecord(TimeSpan startTime, TimeSpan endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        private TimeSpan m_StartTime;
        public TimeSpan StartTime {

            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
                this.OnPropertyChanged("StartTime");
                this.OnPropertyChanged("DisplayColor");
            }
        }

        private TimeSpan m_EndTime;

        public TimeSpan EndTime {

            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
                this.OnPropertyChanged("EndTime");
                this.OnPropertyChanged("DisplayColor");
            }
        }

        private int m_Week;

        public int Week
        {

            get
            {
                return m_Week;
            }
            set
            {
                m_Week = value;
                this.OnPropertyChanged("Week");
            }
        }

        public SolidColorBrush DisplayColor
        {
            get
            {
                // Items from CreateEmptyList or Reset are lime because their end time is non-zero;
                // only both times at zero, as Reset2 leaves them, gives white.
                return this.StartTime!=TimeSpan.Zero || this.EndTime!=TimeSpan.Zero ? Brushes.Lime : Brushes.White;
            }
        }

        public void Reset()
        {
            this.StartTime = TimeSpan.Zero;
            this.EndTime = new TimeSpan(23, 59, 59);
        }

        /// <summary>
        /// Sets both start and end to zero, the only state DisplayColor shows as white.
        /// </summary>
        public void Reset2()
        {
            this.StartTime = TimeSpan.Zero;
            this.EndTime = new TimeSpan(00, 00, 00);
        }

    }
}
