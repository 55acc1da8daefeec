/*
 * Holds one list entry's display name, an integer tag and a checked flag for data binding. Each
 * setter raises a change notification through BaseNotifyPropertyChanged with the property's name,
 * even when the new value equals the old one.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// ListBoxItem存储结构
    /// </summary>
    [Serializable]
    public class ListBoxItemRecordV2 : BaseNotifyPropertyChanged
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private int m_Tag;
        public int Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
                OnPropertyChanged("Tag");
            }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
