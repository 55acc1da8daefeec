/*
 * Lets the user edit a list of month/day holiday dates. Entries can be added blank or removed when
 * checked, and a header check box either sets every entry's IsChecked flag or follows them. The
 * header box is stored when it loads and is later updated by the per-entry handler. OK checks each
 * entry's month and day and closes with OK only when all of them are valid. EditVisibility is a
 * bindable property set from the constructor argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// DateManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DateManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Wraps timeList in a new ObservableCollection, so adding or removing entries here does
        /// not change the caller's list object, though the HolidayTime objects themselves are
        /// shared. A null timeList leaves an empty collection.
        /// </summary>
        public DateManagerDialog(List<HolidayTime> timeList, Visibility m_Visibility = Visibility.Visible)
        {
            InitializeComponent();
            this.EditVisibility = m_Visibility;
            this.HolidayTimeList = new ObservableCollection<HolidayTime>();
            if (timeList != null)
            {
                this.HolidayTimeList = new ObservableCollection<HolidayTime>(timeList);
            }          
        }
        public CheckBox HorChkBox { get; set; }
        /// <summary>
        /// Dependency property so the UI can bind to the collection. It has no default and is
        /// filled in by the constructor.
        /// </summary>
        public static readonly DependencyProperty HolidayTimeListProperty =
            DependencyProperty.Register("HolidayTimeList", typeof(ObservableCollection<HolidayTime>), 
			typeof(DateManagerDialog), new PropertyMetadata(null));
        public ObservableCollection<HolidayTime> HolidayTimeList
        {
            get
            {
                return (ObservableCollection<HolidayTime>)GetValue(HolidayTimeListProperty);
            }
            set
            {
                SetValue(HolidayTimeListProperty, value);
            }
        }
        /// <summary>
        /// Bindable visibility that defaults to Visible and is set from the constructor's
        /// m_Visibility argument.
        /// </summary>
        public static readonly DependencyProperty EditVisibilityProperty =
   DependencyProperty.Register("EditVisibility", typeof(Visibility),
   typeof(DateManagerDialog), new PropertyMetadata(Visibility.Visible));
        public Visibility EditVisibility
        {
            get
            {
                return (Visibility)GetValue(EditVisibilityProperty);
            }
            set
            {
                this.SetValue(EditVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Appends a HolidayTime built by its parameterless constructor. OnOKClick later rejects it
        /// if its month or day is zero or less.
        /// </summary>
        private void btnAddHoliday_Click(object sende, RoutedEventArgs e)
        {
            this.HolidayTimeList.Add(new HolidayTime());
        }

        private void btnDeleteHoliday_Click(object sender, RoutedEventArgs e)
        {
            // Removes every checked entry in one forward pass. After RemoveAt the next item shifts
            // into index i, so i is stepped back to test it. For [A checked, B checked, C], A is
            // removed at i=0, i returns to 0, B is removed, then C is kept.
            for (int i = 0; i < this.HolidayTimeList.Count; i++)
            {
                if (this.HolidayTimeList[i].IsChecked)
                {
                    this.HolidayTimeList.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Checks entries in order and stops at the first bad one, showing the message formatted
        /// with its 1-based position. With an empty list the dialog closes with OK at once.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (this.HolidayTimeList.Count > 0)
            {
                for (int i = 0; i < this.HolidayTimeList.Count; i++)
                {
                    if (this.HolidayTimeList[i].Month <= 0 || this.HolidayTimeList[i].Day <= 0)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3127), i + 1));
                        return;
                    }
                    // A month above 12 is rejected here, before the DaysInMonth call below, which
                    // throws for months outside 1 to 12.
                    if (this.HolidayTimeList[i].Month > 12)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3127), i + 1));
                        return;
                    }
                    if (this.HolidayTimeList[i].Day > 31)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3127), i + 1));
                        return;
                    }
                    // The day limit uses the current year, so February 29 passes only when this
                    // year is a leap year. For example, month 4 gives 30 days, so day 31 is
                    // rejected.
                    var days = DateTime.DaysInMonth(DateTime.Now.Year, this.HolidayTimeList[i].Month);
                    if (this.HolidayTimeList[i].Day > days)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3127), i + 1));
                        return;
                    }
                }
            }
            this.DialogResult = DialogResultEx.OK;
        }

        /// <summary>
        /// Keeps the header check box so chk_Hor_Checked2 can update it. HorChkBox stays null until
        /// this handler runs.
        /// </summary>
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            this.HorChkBox = sender as CheckBox;
        }

        /// <summary>
        /// Header box checked: marks every entry. ToList is used because ObservableCollection has
        /// no ForEach.
        /// </summary>
        private void chk_Hor_Checked(object sender, RoutedEventArgs e)
        {
            var Class = this.HolidayTimeList;
            Class.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Hor_UnChecked(object sender, RoutedEventArgs e)
        {
            var Class = this.HolidayTimeList;
            Class.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Per-entry handler that keeps the header box in sync. If all entries are checked it is
        /// set true, and if none are checked it is set false. A partial selection leaves it as it
        /// is. An empty list counts as all checked, since 0 equals Count.
        /// </summary>
        private void chk_Hor_Checked2(object sender, RoutedEventArgs e)
        {
            var Class = this.HolidayTimeList;
            if (Class.ToList().Count(c => c.IsChecked) == Class.Count)
            {
                this.HorChkBox.IsChecked = true;
            }
            else if (Class.ToList().Count(c => c.IsChecked) == 0)
            {
                this.HorChkBox.IsChecked = false;
            }
        }
    }
}
