/*
 * Bindable records that split a time string into single-character strings so each digit can be
 * shown on its own. TimeRecord takes two characters, YearRecord four, and TimeRecordV2 pairs a
 * number with a unit string. Every setter raises a property change, even when the value is
 * unchanged.
 */
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    public class TimeRecord : BaseNotifyPropertyChanged
    {
        public TimeRecord() { }

        /// <summary>
        /// Reads the first two characters, so "09" gives "0" and "9". A null, whitespace or
        /// one-character string leaves both fields null, and characters past the second are
        /// ignored.
        /// </summary>
        public TimeRecord(string timeStr)
        {
            if (!string.IsNullOrWhiteSpace(timeStr) && timeStr.Length > 1)
            {
                FirstText = timeStr[0].ToString();
                LastText = timeStr[1].ToString();
            }
        }

        private string m_FirstText;
        public string FirstText
        {
            get { return m_FirstText; }
            set { m_FirstText = value; OnPropertyChanged("FirstText"); }
        }

        private string m_LastText;
        public string LastText
        {
            get { return m_LastText; }
            set { m_LastText = value; OnPropertyChanged("LastText"); }
        }

        /// <summary>
        /// Same split as the constructor; input that is too short leaves the previous digits in
        /// place.
        /// </summary>
        public virtual void Set(string timeStr)
        {
            if (!string.IsNullOrWhiteSpace(timeStr) && timeStr.Length > 1)
            {
                FirstText = timeStr[0].ToString();
                LastText = timeStr[1].ToString();
            }
        }
    }

    public class YearRecord : TimeRecord
    {
        /// <summary>
        /// Runs the parameterless base constructor, then splits four characters: "1234" gives
        /// FirstText "1", TwoText "2", ThreeText "3", LastText "4".
        /// </summary>
        public YearRecord(string timeStr)
        {
            if (!string.IsNullOrWhiteSpace(timeStr) && timeStr.Length > 3)
            {
                FirstText = timeStr[0].ToString();
                TwoText = timeStr[1].ToString();
                ThreeText = timeStr[2].ToString();
                LastText = timeStr[3].ToString();
            }
        }

        private string m_TwoText;
        public string TwoText
        {
            get { return m_TwoText; }
            set { m_TwoText = value; OnPropertyChanged("TwoText"); }
        }

        private string m_ThreeText;
        public string ThreeText
        {
            get { return m_ThreeText; }
            set { m_ThreeText = value; OnPropertyChanged("ThreeText"); }
        }

        /// <summary>
        /// Strings shorter than four characters are ignored here, including two-character ones the
        /// base Set would accept.
        /// </summary>
        public override void Set(string timeStr)
        {
            if (!string.IsNullOrWhiteSpace(timeStr) && timeStr.Length > 3)
            {
                FirstText = timeStr[0].ToString();
                TwoText = timeStr[1].ToString();
                ThreeText = timeStr[2].ToString();
                LastText = timeStr[3].ToString();
            }
        }
    }

    public class TimeRecordV2 : BaseNotifyPropertyChanged
    {
        private int m_Time;
        public int Time
        {
            get { return m_Time; }
            set { m_Time = value; OnPropertyChanged("Time"); }
        }

        private string m_Unit;
        public string Unit
        {
            get { return m_Unit; }
            set { m_Unit = value; OnPropertyChanged("Unit"); }
        }
    }
}
