/*
 * A selectable font-weight option for LED text. Name and IsChecked notify bound views. FontWeight
 * holds the LEDFontWeight value the option stands for; it is a plain property and raises no change
 * notice.
 */
using Selnetix.Comm;
using LEDComm;

namespace Selnetix.YKT.Windows
{
    public class LEDFontWeightRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public LEDFontWeight FontWeight { get; set; }
    }
}
