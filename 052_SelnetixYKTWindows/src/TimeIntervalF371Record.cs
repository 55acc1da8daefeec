/*
 * Holds the editable rows of a time interval table that ConvertToNoEntryTimeInterval turns into
 * the SDK's NoEntryTimeInterval. Create builds 50 rows indexed 1 to 50, each with six
 * ItemTimeRecord slots whose Week runs 1 to 6. Row 1's first slot starts as 00:00 to 23:59 and
 * every other slot starts at zero length. Reset keeps the same split by calling Reset on that one
 * slot and Reset2 on the rest. CopyTo and the conversion move start and end times slot by slot,
 * and ResultCode drives the status text and brush.
 */
using Selnetix.Comm;
using Selnetix.F370_390.SDK;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class TimeIntervalF371Record : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Position in the list built by Create, from 1 to 50; Reset and CreateEmptyList treat
        /// index 1 specially.
        /// </summary>
        public int Index { get; set; }
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        private ObservableCollection<ItemTimeRecord> m_Items;
        public ObservableCollection<ItemTimeRecord> Items
        {
            get { return m_Items; }
            set { m_Items = value; OnPropertyChanged("Items"); }
        }
        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            // ResultDes and ResultBrush are computed from this value, so one assignment raises all
            // three.
            set { m_ResultCode = value; OnPropertyChanged("ResultCode"); OnPropertyChanged("ResultDes"); OnPropertyChanged("ResultBrush"); }
        }
        public string ResultDes
        {
            get
            {
                // Undefined values give empty text, and failure text is wrapped in the
                // Comm_Key3273 format string.
                if (Enum.IsDefined(typeof(YKTResultCode), ResultCode))
                {
                    if (YKTResultCodeHelper.IsOK(ResultCode))
                    {
                        return LanguageManager.GetString(ResultCode);
                    }
                    else
                    {
                        return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(ResultCode)));
                    }
                }

                return string.Empty;
            }
        }
        public SolidColorBrush ResultBrush
        {
            get
            {
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return Brushes.Lime;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }
        public TimeIntervalF371Record()
        {
            Items = new ObservableCollection<ItemTimeRecord>();
        }
        public void CopyTo(TimeIntervalF371Record targetRecord)
        {
            // Copies only when both rows have the same slot count. A null target or a mismatch,
            // say 6 slots against 5, changes nothing and reports nothing.
            if (targetRecord != null && targetRecord.Items.Count == Items.Count)
            {
                for (int i = 0; i < targetRecord.Items.Count; i++)
                {
                    targetRecord.Items[i].StartTime = this.Items[i].StartTime;
                    targetRecord.Items[i].EndTime = this.Items[i].EndTime;
                }
            }
        }
        public void Reset()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Same special case as CreateEmptyList: only slot 0 of row 1 uses Reset.
                if (i == 0 && this.Index == 1)
                {
                    Items[i].Reset();
                }
                else
                {
                    Items[i].Reset2();
                }
            }
        }
        public NoEntryTimeInterval ConvertToNoEntryTimeInterval()
        {
            NoEntryTimeInterval timeInterval = new NoEntryTimeInterval();
            // Writes by index into the new interval's existing Items and adds nothing, so that
            // list must already hold at least as many entries as this row.
            for (int i = 0; i < Items.Count; i++)
            {
                timeInterval.Items[i].StartTime = Items[i].StartTime;
                timeInterval.Items[i].EndTime = Items[i].EndTime;
            }

            return timeInterval;
        }

        public static ObservableCollection<TimeIntervalF371Record> Create()
        {
            ObservableCollection<TimeIntervalF371Record> rList = new ObservableCollection<TimeIntervalF371Record>();

            for (int i = 1; i <= 50; i++)
            {
                var timeInterval = new TimeIntervalF371Record();
                timeInterval.Index = i;
                timeInterval.Items = CreateEmptyList(i);
                rList.Add(timeInterval);
            }

            return rList;
        }

        public static ObservableCollection<ItemTimeRecord> CreateEmptyList(int index)
        {
            ObservableCollection<ItemTimeRecord> rList = new ObservableCollection<ItemTimeRecord>();

            for (int i = 1; i <= 6; i++)
            {
                ItemTimeRecord time;
                if (index == 1 && i == 1)
                {
                    // Only the first slot of row 1 is open, from 00:00 to 23:59; the other 299
                    // slots are 00:00 to 00:00.
                    time = new ItemTimeRecord(TimeSpan.Zero, new TimeSpan(23, 59, 0));
                }
                else
                {
                    time = new ItemTimeRecord(TimeSpan.Zero, new TimeSpan(0, 0, 0));
                }
                // Week follows the slot position, from 1 to 6.
                time.Week = i;
                rList.Add(time);
            }

            return rList;
        }
    }
}
