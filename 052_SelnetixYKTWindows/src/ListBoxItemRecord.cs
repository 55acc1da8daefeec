/*
 * A checkable list-box entry: Name, Tag and IsChecked notify bound views. Identity links the entry
 * to an IdentityGUID; it is a plain property and raises no change notice.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class ListBoxItemRecord : BaseNotifyPropertyChanged
    {
        public IdentityGUID Identity { get; set; }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }

        private int m_Tag;
        public int Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; OnPropertyChanged("Tag"); }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
    }
}
