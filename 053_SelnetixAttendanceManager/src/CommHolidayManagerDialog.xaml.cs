/*
 * Lists the common holidays and lets the user add, edit, bulk-delete and inspect them. Init clears
 * CommHolidayList and reloads it from the CommHoliday table. It runs once when the window first
 * loads and again after every add, edit or successful delete. A header check box in the grid is
 * captured when it loads; it checks or unchecks every row and follows the row check boxes when all
 * or none of them are ticked.
 */
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// CommHolidayManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommHolidayManagerDialog : CustomControl.BasePopupWindow
    {
        public static readonly DependencyProperty CommHolidayListProperty =
            DependencyProperty.Register("CommHolidayList", typeof(ObservableCollection<CommHoliday>), typeof(CommHolidayManagerDialog), new PropertyMetadata(null));

        /// <summary>
        /// Set by CheckBox_Loaded1. It stays null until that check box has loaded, and
        /// chk_Hor_Checked2 dereferences it.
        /// </summary>
        public CheckBox HorChkBox { get; set; }
        public ObservableCollection<CommHoliday> CommHolidayList
        {
            get { return (ObservableCollection<CommHoliday>)this.GetValue(CommHolidayListProperty); }
            set { this.SetValue(CommHolidayListProperty, value); }
        }

        public CommHolidayManagerDialog()
        {
            this.InitializeComponent();

            this.CommHolidayList = new ObservableCollection<CommHoliday>();

            this.Loaded += CommHolidayManagerDialog_Loaded;
        }

        /// <summary>
        /// The handler unsubscribes itself first, so Init runs only on the first Loaded event, even
        /// if the window is loaded again.
        /// </summary>
        private void CommHolidayManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= CommHolidayManagerDialog_Loaded;
            this.Init();
        }

        #region Click
        private void btnAddHoliday_Click(object sende, RoutedEventArgs e)
        {
            // The edit dialog receives a separate List copy of the current holidays and null as
            // the holiday to edit. Passing null is what separates adding from the double-click
            // path, which passes the selected row.
            EditCommHolidayDialog dialog = new EditCommHolidayDialog(this.CommHolidayList.ToList(), null);
            dialog.ShowDialog(
                (dialogResult) =>
                {
                    this.Init();
                });
        }
        /// <summary>
        /// Deletes the ticked holidays in a single Cmd0x003C call. With an empty list nothing
        /// happens; with rows but none ticked, a message is shown and no command is sent.
        /// </summary>
        private void btnDeleteHoliday_Click(object sender, RoutedEventArgs e)
        {
            if (this.CommHolidayList.Count > 0)
            {
                List<CommHoliday> checkedValue = this.CommHolidayList.ToList().FindAll(c => c.IsChecked);
                if (checkedValue.Count == 0)
                {
                    CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3130));
                    return;
                }

                CmdType cmdType = CmdType.Delete;

                YKTCmdHelper.Cmd0x003C(cmdType, checkedValue,
                    (resultCode) =>
                    {
                        // The list is reloaded only on success. On failure the rows stay as they
                        // were, and the message includes the text for the result code.
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            this.Init();
                        }
                        else
                        {
                            CustomControl.MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3128), LanguageManager.GetString(resultCode)));
                        }
                    });
            }
        }
        #endregion

        #region Event
        private void date_PreviewMouseDown2(object sender, MouseEventArgs e)
        {
            // The sender's Tag must hold the CommHoliday of the clicked row. The date dialog gets
            // a copy of its DateList and no close callback, so nothing is reloaded afterwards.
            CommHoliday holiday = (sender as TextBlock).Tag as CommHoliday;

            DateManagerDialog dialog = new DateManagerDialog(holiday.DateList.ToList(), Visibility.Collapsed);
            dialog.ShowDialog(null);
        }
        private void personnel_PreviewMouseDown2(object sender, MouseEventArgs e)
        {
            CommHoliday holiday = (sender as TextBlock).Tag as CommHoliday;

            // Same as the date view, but for the holiday's personnel IDs.
            PerManagerDialog dialog = new PerManagerDialog(holiday.PersonnelIDList.ToList(), Visibility.Collapsed);
            dialog.ShowDialog(null);
        }
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            this.HorChkBox = sender as CheckBox;
        }
        private void chk_Hor_Checked(object sender, RoutedEventArgs e)
        {
            var monthRecordList = this.CommHolidayList;
            // ToList is used because it provides ForEach. The IsChecked changes still go to the
            // shared holiday objects.
            monthRecordList.ToList().ForEach(m =>
            {
                m.IsChecked = true;
            });
        }
        private void chk_Hor_UnChecked(object sender, RoutedEventArgs e)
        {
            var monthRecordList = this.CommHolidayList;
            monthRecordList.ToList().ForEach(m =>
            {
                m.IsChecked = false;
            });
        }
        /// <summary>
        /// Keeps the header box in step with the rows. For example, with three holidays it becomes
        /// checked when all three are ticked and unchecked when none are, while one or two ticked
        /// leave it unchanged. With no rows at all, both counts are 0, so the first branch applies
        /// and the header becomes checked.
        /// </summary>
        private void chk_Hor_Checked2(object sender, RoutedEventArgs e)
        {
            var monthRecordList = this.CommHolidayList;
            var count = monthRecordList.ToList().Count(m => m.IsChecked == true);
            if (count == monthRecordList.Count())
            {
                this.HorChkBox.IsChecked = true;
            }
            else if (count == 0)
            {
                this.HorChkBox.IsChecked = false;
            }
        }
        private void holidayGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // GetRow finds the row under the mouse position. A double-click outside any row
            // returns null, and no dialog opens.
            var targetData = this.holidayGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            if (targetData != null)
            {
                EditCommHolidayDialog dialog = new EditCommHolidayDialog(this.CommHolidayList.ToList(), targetData as CommHoliday);
                dialog.ShowDialog(
                    (dialogResult) =>
                    {
                        this.Init();
                    });
            }
        }
        #endregion

        #region Method
        private void Init()
        {
            this.CommHolidayList.Clear();

            // The CommHolidayList.Clear call above runs before the query is sent, and rows are
            // added as they arrive in the callback. Rows that FillObject turns into null are left
            // out.
            string sql = string.Format("SELECT * FROM CommHoliday");
            YKTCmdHelper.Cmd0x0008((dataTable) =>
            {
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    CommHoliday holiday = CommHoliday.FillObject(row);
                    if (holiday != null)
                    {
                        this.CommHolidayList.Add(holiday);
                    }
                }
            }, sql);
        }
        #endregion
    }
}
