/*
 * Holds one card authorization for display and editing through data binding, adding an interval
 * number, an open-door count, a privilege, a state, a holiday-limit flag and a set time to the
 * inherited AuthorizeRecord fields. Each setter stores its value and raises change notices for the
 * raw property and, where one exists, its matching ...Des text, so the shown text refreshes with
 * its source. The Des getters turn raw values into localized or formatted strings through
 * LanguageManager. CreateCardAuthorize maps the record to the data layer's CardAuthorize.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class BLAuthorizeRecord : AuthorizeRecord
    {
        private int m_TimeInterval;
        public int TimeInterval
        {
            get { return m_TimeInterval; }
            set
            {
                m_TimeInterval = value;
                OnPropertyChanged("TimeInterval");
                OnPropertyChanged("TimeIntervalDes");
            }
        }

        public string TimeIntervalDes
        {
            // The localized Comm_Key3269 string is used as a format pattern with TimeInterval in
            // slot {0}, so only the number changes from record to record.
            get { return string.Format(LanguageManager.GetString(CommKey.Comm_Key3269), TimeInterval); }
        }

        private int m_OpenDoorCount;
        /// <summary>刷卡开门次数</summary>
        public int OpenDoorCount
        {
            get { return m_OpenDoorCount; }
            set
            {
                m_OpenDoorCount = value;
                OnPropertyChanged("OpenDoorCount");
                OnPropertyChanged("OpenDoorCountDes");
            }
        }

        public string OpenDoorCountDes
        {
            get
            {
                // 65535 is the largest 16-bit unsigned value. At exactly that count the localized
                // Comm_Key2514 text replaces the number, and every other count is printed as plain
                // digits, e.g. 3 shows as "3".
                if (OpenDoorCount == 65535)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key2514);
                }
                return OpenDoorCount.ToString();
            }
        }

        private AuthorizePrivilege m_Privilege;
        public AuthorizePrivilege Privilege
        {
            get { return m_Privilege; }
            set
            {
                m_Privilege = value;
                OnPropertyChanged("Privilege");
            }
        }

        public string PrivilegeDes
        {
            // The enum value itself is the lookup key, so the text follows the current language.
            get { return LanguageManager.GetString(Privilege); }
        }

        private AuthorizeStatus m_State;
        /// <summary>是否开启授权</summary>
        public AuthorizeStatus State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                OnPropertyChanged("State");
                OnPropertyChanged("StateDes");
            }
        }

        private OpenDoorAuthorize m_Authorize;

        public OpenDoorAuthorize Authorize
        {
            get { return m_Authorize; }
            set { m_Authorize = value; OnPropertyChanged("Authorize"); }
        }

        public string StateDes
        {
            get { return LanguageManager.GetString(State); }
        }

        private bool m_HolidayLimit;
        /// <summary>假期使用限制</summary>
        public bool HolidayLimit
        {
            get { return m_HolidayLimit; }
            set
            {
                m_HolidayLimit = value;
                OnPropertyChanged("HolidayLimit");
                OnPropertyChanged("HolidayLimitDes");
            }
        }


        public string HolidayLimitDes
        {
            get
            {
                if (!HolidayLimit)
                {
                    return LanguageManager.GetString(CommKey.Comm_No);
                }

                return LanguageManager.GetString(CommKey.Comm_Yes);
            }
        }

        private DateTime m_BrushCardTime;
        /// <summary>授权设置时间</summary>
        public DateTime BrushCardTime
        {
            get { return m_BrushCardTime; }
            set
            {
                m_BrushCardTime = value;
                OnPropertyChanged("BrushCardTime");
                OnPropertyChanged("BrushCardTimeDes");
            }
        }

        public string BrushCardTimeDes
        {
            get
            {
                // DateTime.MinValue is the default of an unset DateTime and shows as the localized
                // Comm_Key3270 text. Any other time is shown to the second in 24-hour form, so 3
                // PM prints as 15.
                if (BrushCardTime == DateTime.MinValue)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key3270);
                }
                return BrushCardTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// Only the identity, personnel, device, door, card, password, SDID and AuthorizeParams
        /// values inherited from the base record go into the result. None of this class's own
        /// fields (TimeInterval, OpenDoorCount, Privilege, State, Authorize, HolidayLimit,
        /// BrushCardTime) reach the CardAuthorize.
        /// </summary>
        public override CardAuthorize CreateCardAuthorize()
        {
            CardAuthorize cardAuthorize = new CardAuthorize();
            cardAuthorize.ID = ID;
            cardAuthorize.PersonnelName = PersonnelName;

            cardAuthorize.DeviceGuid = DeviceGuid;
            cardAuthorize.DoorGuid = DoorGuid;
            cardAuthorize.PersonnelID = PersonnelID;

            cardAuthorize.CardID = CardID;
            cardAuthorize.CardNo = CardNo;
            cardAuthorize.Password = Password;

            cardAuthorize.SDID = SDID;
            cardAuthorize.AuthorizeParams = AuthorizeParams;

            return cardAuthorize;
        }
    }
}
