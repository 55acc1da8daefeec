    /*
     * Describes one attendance exception type as a checkable item with a display name; Name and
     * IsChecked raise change notices, but ExceptionType does not.
     */
    using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public class AttendanceExceptionRecord:BaseNotifyPropertyChanged 
    {
        public AttendanceExceptionType ExceptionType { get; set; }
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }
        private bool m_IsChecked;
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Each read returns a new Thickness with an 8-unit left indent and zero on the other
        /// sides; the value is constant, so it is never announced as changed.
        /// </summary>
        public System.Windows.Thickness Margin
        {
            get
            {
                return new System.Windows.Thickness(8, 0, 0, 0);
            }
        }
    }
}
