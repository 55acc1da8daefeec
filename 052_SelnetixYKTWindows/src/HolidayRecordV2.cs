/*
 * Describes one holiday for editing: a name, a start and end date, a repeat flag, a door-prohibit
 * flag, a remark and a HolidayMode. The setters raise change notices for the property and for
 * every derived text or count that reads it. DayCount is recomputed from both dates on each read.
 * The Des properties show dates as month-day and turn flags and the mode into localized text.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using System;
using System.Text;

namespace Selnetix.YKT.Windows
{
    /// <summary>假期实体  V2</summary>
    public class HolidayRecordV2 : BaseNotifyPropertyChanged
    {
        private string m_HolidayName;
        public string HolidayName
        {
            get { return m_HolidayName; }
            set { m_HolidayName = value; OnPropertyChanged("HolidayName"); }
        }

        private DateTime m_StartHolidayTime;
        public DateTime StartHolidayTime
        {
            get { return m_StartHolidayTime; }
            // DayCount depends on both dates, so both date setters raise it.
            set { m_StartHolidayTime = value; OnPropertyChanged("StartHolidayTime"); OnPropertyChanged("StartHolidayTimeDes"); OnPropertyChanged("DayCount"); }
        }

        public string StartHolidayTimeDes
        {
            // "MM-dd" drops the year, so the same holiday in two different years shows identical
            // text.
            get { return StartHolidayTime.ToString("MM-dd"); }
        }

        private DateTime m_EndHolidayTime;
        public DateTime EndHolidayTime
        {
            get { return m_EndHolidayTime; }
            set { m_EndHolidayTime = value; OnPropertyChanged("EndHolidayTime"); OnPropertyChanged("EndHolidayTimeDes"); OnPropertyChanged("DayCount"); }
        }
        /// <summary>一共多少天(包含开始 和 结束)</summary>
        public int DayCount
        {
            get
            {
                // Returns 0 when end is before start; equal dates give 1.
                if (EndHolidayTime >= StartHolidayTime)
                {
                    // TimeSpan.Days counts whole days and drops the remainder, so the time of day
                    // matters. Day 1 00:00 to day 3 00:00 gives 2, so 3 is returned. Day 1 10:00
                    // to day 3 09:00 gives 1, so 2 is returned. Two times on one date give 0, so 1
                    // is returned.
                    int dateOfDay = (EndHolidayTime - StartHolidayTime).Days;
                    if (dateOfDay <= 0)
                    {
                        return 1;
                    }
                    return dateOfDay + 1;
                }
                return 0;
            }
        }

        public string EndHolidayTimeDes
        {
            get { return EndHolidayTime.ToString("MM-dd"); }
        }

        private bool m_UseLoop;
        public bool UseLoop
        {
            get { return m_UseLoop; }
            set { m_UseLoop = value; OnPropertyChanged("UseLoop"); OnPropertyChanged("LoopDes"); }
        }

        public string LoopDes
        {
            get
            {
                if (!UseLoop)
                {
                    return LanguageManager.GetString(CommKey.Comm_No);
                }
                return LanguageManager.GetString(CommKey.Comm_Yes);
            }
        }

        private bool m_IsProhibitOpenDoor;
        public bool IsProhibitOpenDoor
        {
            get { return m_IsProhibitOpenDoor; }
            set { m_IsProhibitOpenDoor = value; OnPropertyChanged("IsProhibitOpenDoor"); }
        }

        private string m_Remark;
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; OnPropertyChanged("Remark"); }
        }
        private HolidayMode m_Mode;
        public HolidayMode Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; OnPropertyChanged("Mode"); OnPropertyChanged("ModeDes"); }
        }

        public string ModeDes
        {
            // The enum value is the lookup key for the localized mode name.
            get { return LanguageManager.GetString(Mode); }
        }
    }
}
