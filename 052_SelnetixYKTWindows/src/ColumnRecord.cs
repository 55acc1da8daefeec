/*
 * Pairs a data grid column with a checkbox entry, its position and its header text, so columns can
 * be shown or hidden from a list. Setting IsChecked switches the linked column between Visible and
 * Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public class ColumnRecord : BaseNotifyPropertyChanged
    {
        public DataGridColumn Column { get; set; }

        private int m_Index;
        public int Index 
        {
            get { return m_Index; }
            set 
            {
                m_Index = value;
                OnPropertyChanged("Index");
            }
        }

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

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set 
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
                // The null check lets IsChecked be set before a column is attached, and Create
                // relies on that.
                if (Column != null)
                {
                    Column.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        public static ColumnRecord Create(int index, DataGridColumn column)
        {
            ColumnRecord result = new ColumnRecord();
            result.Index = index;
            // IsChecked is set before Column is assigned, so here the setter only mirrors the
            // column's visibility and does not write back to it. A Hidden column counts as
            // unchecked.
            result.IsChecked = column.Visibility == Visibility.Visible;
            result.Column = column;
            // A column without a header leaves Name null.
            if (column.Header != null)
            {
                result.Name = column.Header.ToString();
            }
            return result;
        }
    }
}
