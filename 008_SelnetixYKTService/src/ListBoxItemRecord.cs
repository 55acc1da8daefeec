/*
 * Holds one checkable list entry: a display name, an integer tag and a checked flag. Each setter
 * stores the field and then raises a property-change notification through the base class.
 */
using Selnetix.Comm;

namespace Selnetix.YKT.Service
{
    public class ListBoxItemRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        private int m_Tag;

        private bool m_IsChecked;

        /// <summary>
        /// The constructor assigns through the setters, so the Name and Tag notifications fire
        /// during construction too.
        /// </summary>
        public ListBoxItemRecord(string name, int tag)
        {
            this.Name = name;
            this.Tag = tag;
        }

        public string Name
        {
            get { return this.m_Name; }
            set
            {
                this.m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public int Tag
        {
            get { return this.m_Tag; }
            set
            {
                this.m_Tag = value;
                this.OnPropertyChanged("Tag");
            }
        }

        public bool IsChecked
        {
            get { return this.m_IsChecked; }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }
    }
}
