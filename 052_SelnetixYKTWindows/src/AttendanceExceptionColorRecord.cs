    /*
     * Pairs an attendance exception type with a display name and a font brush. Name and FontColor
     * announce changes through OnPropertyChanged, but Type is a plain auto-property with no
     * notice, so a view bound to Type does not see later assignments.
     */
    using Selnetix.Comm;
using System;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class AttendanceExceptionColorRecord:BaseNotifyPropertyChanged 
    {
        public AttendanceExceptionType Type { get; set; }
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
        private SolidColorBrush m_FontColor;
        public SolidColorBrush FontColor
        {
            get
            {
                return m_FontColor;
            }
            set
            {
                m_FontColor = value;
                OnPropertyChanged("FontColor");
            }
        }
    }
}
