/*
 * One selectable entry for CheckComBox, holding a display name, an integer tag, a checked state
 * and a margin. Name, IsChecked and Margin call OnPropertyChanged with their own name on every
 * set, even when the value is unchanged.
 */
using Selnetix.Comm;
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 下拉框里子项相关属性操作的类
    /// </summary>
    public class CheckRecord : BaseNotifyPropertyChanged
    {
        public CheckRecord(string name, int tag)
        {
            Name = name;
            Tag = tag;
        }

        /// <summary>
        /// Plain auto-property, so changing Tag raises no notification.
        /// </summary>
        public int Tag { get; set; }

        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// New records start out checked.
        /// </summary>
        private bool m_IsChecked = true;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        private Thickness m_Margin = new Thickness(2);
        public Thickness Margin
        {
            get { return m_Margin; }
            set { m_Margin = value; OnPropertyChanged("Margin"); }
        }
    }
}
