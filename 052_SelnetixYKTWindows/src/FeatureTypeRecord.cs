/*
 * Pairs an SDK FeatureType value with a display name and a checked flag for a bindable list of
 * choices; Name and IsChecked raise change notifications, while Feature is a plain property that
 * raises none.
 */
using System.Windows;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Windows
{
    public class FeatureTypeRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;

        private bool m_IsChecked;

        public FeatureType Feature
        {
            get;
            set;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public bool IsChecked
        {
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
    }
}
