/*
 * Holds one timestamped log entry for display; each setter stores its value and then calls
 * OnPropertyChanged with the property's name, and the time is also given as a text form.
 */
using System;
using Selnetix.Comm;
using System.Windows.Media;

namespace F395Tool
{
    public class OperatorRecord : BaseNotifyPropertyChanged
    {
        private DateTime m_DTime = new DateTime();
        public DateTime DTime 
        {
            get { return m_DTime; }
            set
            {
                m_DTime = value;
                OnPropertyChanged("DTime");
                // DTimeDes has no setter and is computed from DTime, so its change is announced
                // here, or a bound view would keep the old text.
                OnPropertyChanged("DTimeDes");
            }
        }
        /// <summary>
        /// Uses 24-hour time and drops the date, e.g. 14:05:09.
        /// </summary>
        public string DTimeDes { get { return DTime.ToString("HH:mm:ss"); } }

        private string m_ResultLog;
        public string ResultLog
        {
            get { return m_ResultLog; }
            set
            {
                m_ResultLog = value;
                OnPropertyChanged("ResultLog");
            }
        }

        /// <summary>
        /// Each record gets its own white brush until TextBrush is set.
        /// </summary>
        private SolidColorBrush m_TextBrush = new SolidColorBrush(Colors.White);
        public SolidColorBrush TextBrush
        {
            get { return m_TextBrush; }
            set
            {
                m_TextBrush = value;
                OnPropertyChanged("TextBrush");
            }
        }
       
    }
}
