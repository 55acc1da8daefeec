/*
 * Represents one MonitorType as a checkable item with a display name. Name and IsChecked raise
 * change notices, but the MonitorType auto-property does not.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using System.Windows;

    public class MonitorTypeRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        private bool m_IsChecked;

        public MonitorType MonitorType { get; set; }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
                base.OnPropertyChanged("Name");
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                base.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// A fresh Thickness with an 8-unit left indent is returned on every read; it never
        /// changes, so it needs no notice.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return new Thickness(8.0, 0.0, 0.0, 0.0);
            }
        }
    }
}
