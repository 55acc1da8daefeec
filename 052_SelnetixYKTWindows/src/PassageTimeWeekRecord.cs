/*
 * Models the allowed passage time slots of one day for a weekly schedule editor.
 * PassageTimeWeekItemRecord holds one begin-end pair and formats its time of day two ways:
 * "hh:mm-hh:mm" for display and eight bare digits for the F396 device. PassageTimeWeekRecord keeps
 * the slots for one WeekOfDay label in ItemList and joins them into display text or a device list.
 * Its NoEntry flag empties the slots while parking them in CacheList for restore. Every new day
 * record starts with one slot covering the whole day, and CreateDefaultList makes seven such
 * records.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class PassageTimeWeekItemRecord : BaseNotifyPropertyChanged
    {
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        /// <summary>
        /// Defaults to today at midnight; only TimeOfDay is ever formatted, so the date part has no
        /// effect.
        /// </summary>
        private DateTime m_BeginTime = DateTime.Now.Date;
        public DateTime BeginTime
        {
            get { return m_BeginTime; }
            set { m_BeginTime = value; OnPropertyChanged("BeginTime"); }
        }

        private DateTime m_EndTime = DateTime.Now.Date;
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; OnPropertyChanged("EndTime"); }
        }
        public override string ToString()
        {
           // Hours and minutes only, with seconds dropped: 08:30:45 to 17:00:00 gives
           // "08:30-17:00".
           return string.Format("{0}-{1}", BeginTime.TimeOfDay.ToString("hh\\:mm"), EndTime.TimeOfDay.ToString("hh\\:mm"));
        }
        public string ToStringF396()
        {
            // Same pair without colons or separator, so 08:30 to 17:00 becomes "08301700".
            string str = string.Format("{0}{1}", BeginTime.TimeOfDay.ToString("hh\\:mm"), EndTime.TimeOfDay.ToString("hh\\:mm"));
            return str.Replace(":", "");
        }
    }
    public class PassageTimeWeekRecord : BaseNotifyPropertyChanged
    {
         public PassageTimeWeekRecord()
        {
            Init();
        }
        private string m_WeekOfDay;
        public string WeekOfDay
        {
            get { return m_WeekOfDay; }
            set { m_WeekOfDay = value; OnPropertyChanged("WeekOfDay"); }
        }
        private ObservableCollection<PassageTimeWeekItemRecord> m_ItemList;
        public ObservableCollection<PassageTimeWeekItemRecord> ItemList
        {
            get { return m_ItemList; }
            // Raises PassageTime because its text is built from this collection; adding or
            // removing items inside the collection does not raise it.
            set { m_ItemList = value; OnPropertyChanged("ItemList"); OnPropertyChanged("PassageTime"); }
        }

        /// <summary>
        /// Holds the slots removed while NoEntry is on, so they can be put back when it is turned
        /// off.
        /// </summary>
        public List<PassageTimeWeekItemRecord> CacheList { get; set; }

        public string PassageTime
        {
            get
            {
                string m_Time = string.Empty;
                if (ItemList != null)
                {
                    ItemList.ToList().ForEach(c => 
                    {
                        m_Time += string.Format("{0};", c.ToString());
                    });
                    // Every slot appends a ";" after itself, so the last one is cut off: two slots
                    // give "08:00-12:00;13:00-17:00".
                    if (m_Time.Length > 0)
                    {
                        m_Time = m_Time.Substring(0, m_Time.Length - 1);
                    }
                }

                if (!string.IsNullOrWhiteSpace(m_Time))
                {
                    return m_Time;
                }
                else
                {
                    // With no slots the text falls back to the Comm_Key2880 string instead of
                    // staying blank.
                    return LanguageManager.GetString(CommKey.Comm_Key2880);
                }
            }
        }
        /// <summary>
        /// F396设置的时间段使用
        /// </summary>
        public List<string> PassageTimeF396
        {
            get
            {
                // Returns an empty list, never null, when ItemList is null or empty; GetValueF396
                // is the path that maps empty to null.
                List<string> timeList = new List<string>();
                if (ItemList != null)
                {
                    ItemList.ToList().ForEach(c =>
                    {
                        timeList.Add(string.Format("{0}", c.ToStringF396()));
                    });
                }
                return timeList;
            }
        }
        private bool m_NoEntry;
        public bool NoEntry
        {
            get { return m_NoEntry; }
            set
            {
                m_NoEntry = value;
                if (m_NoEntry)
                {
                    // Turning NoEntry on copies the slot references into a new cache and then
                    // clears ItemList in place. Setting it on again while already on replaces the
                    // cache with an empty copy.
                    CacheList = new List<PassageTimeWeekItemRecord>();
                    ItemList.ToList().ForEach(c =>
                    {
                        CacheList.Add(c);
                    });

                    ItemList.Clear();
                }
                else
                {
                    // Turning it off rebuilds ItemList as a new collection from the cache, which
                    // raises PassageTime through the setter. With no cache, as during Init,
                    // ItemList is left alone.
                    if (CacheList != null)
                    {
                        ItemList = new ObservableCollection<PassageTimeWeekItemRecord>(CacheList);
                    }
                }
                OnPropertyChanged("NoEntry");
                // Raised here because clearing ItemList in place does not go through its setter.
                OnPropertyChanged("PassageTime");
            }
        }

        public void Init()
        {
            // Runs while ItemList is still null during construction; this works only because the
            // off branch of NoEntry never reads ItemList.
            NoEntry = false;
            ItemList = new ObservableCollection<PassageTimeWeekItemRecord>();
            // The default slot covers the whole day. Its 23:59:59 end displays as 23:59, giving
            // "00:00-23:59", and the date part is ignored.
            ItemList.Add(new PassageTimeWeekItemRecord 
            {
                BeginTime = new DateTime(2000, 01, 01, 0, 0, 0),
                EndTime = new DateTime(2000, 01, 01, 23, 59, 59)
            });
            OnPropertyChanged("PassageTime");
        }

        public string GetValue()
        {
            // Unlike PassageTime, an empty list gives an empty string rather than the placeholder
            // text; ItemList must not be null here.
            if (ItemList.Count > 0)
            {
                return PassageTime;
            }
            else
            {
                return string.Empty;
            }
        }

        public List<string> GetValueF396()
        {
            // Returns null, not an empty list, when there are no slots.
            if (ItemList.Count > 0)
            {
                return PassageTimeF396;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Seven records labelled from consecutive language keys. The constructor runs before
        /// WeekOfDay is set, so each record starts with the single all-day slot.
        /// </summary>
        public static List<PassageTimeWeekRecord> CreateDefaultList()
        {
            return new List<PassageTimeWeekRecord>()
            {
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key426),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key427),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key428),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key429),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key430),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key431),
                },
                new PassageTimeWeekRecord
                {  
                    WeekOfDay = LanguageManager.GetString(CommKey.Comm_Key432),
                },
            };
        }
    }
}
