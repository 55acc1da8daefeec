/*
 * Lists trip records for a date range and supports adding, editing and deleting them, following
 * the same pattern as the sign-card control but on the TripRecord table. Query fetches rows
 * through Cmd0x0008 and refills both TripList, the shown collection, and CacheList, the full
 * result that Filter narrows by personnel tree node. Each edit dialog also receives a copy of
 * TripList as currently shown, alongside the record or null for a new one. Deletion sends the
 * records through Cmd0x001C and, on success, removes them from both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Collections.ObjectModel;
using Selnetix.Comm;
using System.Data;
using System.Windows;
using System.Windows.Input;
namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// TripControl.xaml 的交互逻辑
    /// </summary>
    public partial class TripControl : UserControl,IAskForLeave
    {

        /// <summary>
        /// Null by default; the constructor assigns each instance its own collection.
        /// </summary>
        public static readonly DependencyProperty TripListProperty = DependencyProperty.Register("TripList", typeof(ObservableCollection<TripRecord>), typeof(TripControl), new PropertyMetadata(null));
        public ObservableCollection<TripRecord> TripList
        {
            get { return (ObservableCollection<TripRecord>)GetValue(TripListProperty); }
            set { SetValue(TripListProperty, value); }
        }
        /// <summary>
        /// Computed once at type initialisation: the first of that month, at that moment's time of
        /// day.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(TripControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));
        /// <summary>
        /// The last day of that same month, e.g. the 1st of March plus one month minus one day
        /// gives the 31st of March.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(TripControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));
        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        public TripControl()
        {
            InitializeComponent();
            TripList = new ObservableCollection<TripRecord>();
            CacheList = new List<TripRecord>();
        }
        public BaseViewNode FocusNode { get; set; }
        /// <summary>
        /// Holds the full result of the last Query, minus records whose person has no tree node;
        /// Filter and deletion work from it.
        /// </summary>
        public List<TripRecord> CacheList { get; set; }
        /// <summary>
        /// 创建公出记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddTrip_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // Adding needs the Add privilege; without it no dialog opens.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Add, true))
            {
            
                // ToList passes a snapshot of TripList as shown now, possibly filtered, so later
                // changes to TripList are not seen by the dialog; null marks a new record.
                EditTripDialog ed = new EditTripDialog(TripList.ToList(), null);
                ed.ShowDialog(new BaseWindow.DialogResultHandler((dialogArgs) =>
                {
                    // Only an OK result triggers a reload over the current date range, which
                    // discards any Filter applied earlier.
                    if (dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        Query(() =>
                        {

                        }, this.BeginTime, this.EndTime);
                    }
                }));
            }


        }
        public void Query(Action callBack, DateTime beginTime, DateTime endTime)
        {
            // The start is cut to midnight of BeginTime's date and the exclusive end is midnight
            // after EndTime's date, so the whole last day is covered.
            string selectDataBaseCmd = string.Format("select * from TripRecord where CreateTime >= '{0}' and CreateTime < '{1}'", beginTime.ToString("yyyy-MM-dd"), endTime.Date.AddDays(1).ToString("yyyy-MM-dd"));
            YKTCmdHelper.Cmd0x0008(new Action<DataTable>((DataTable dataTable) =>
            {
                // Both lists are emptied inside the callback, when the results arrive, so a reload
                // never duplicates rows.
                TripList.Clear();
                CacheList.Clear();
                foreach (DataRow dataRow in dataTable.Rows)
                {

                    TripRecord tripRecord = TripRecord.FillObject(dataRow);
                    BaseViewNode js = PersonnelTreeHelper.Single.GetNode(tripRecord.PersonnelID);
                    // Records whose person is not found in the personnel tree are dropped from
                    // both lists.
                    if (js != null)
                    {
                        tripRecord.Name = js.NodeName;
                        tripRecord.Department = js.Parent.NodeName;
                        CacheList.Add(tripRecord);
                        TripList.Add(tripRecord);
                    }

                }
                // Called after both lists are filled; it is not checked for null, so callers pass
                // an empty action.
                callBack();
            }), selectDataBaseCmd);
        }
        /// <summary>
        /// Rebuilds TripList from CacheList for the personnel under node; a null node or one
        /// without personnel leaves TripList empty.
        /// </summary>
        public void Filter(BaseViewNode node)
        {
            TripList.Clear();
            if (node != null)
            {

                List<BaseViewNode> personList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);

                if (personList == null || personList.Count == 0)
                {
                    return;

                }
                // Records are kept when their PersonnelID matches one of these node IDs, in
                // CacheList order.
                List<int> tmpIDList = personList.Select(c => c.Identity.ID).ToList();
                CacheList.ForEach(c =>
                {
                    if (tmpIDList.Contains(c.PersonnelID))
                    {
                        TripList.Add(c);
                    }
                });


            }
        }
        /// <summary>
        /// 公出记录删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void personnelDataGrid_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // The menu is rebuilt on each right-button press; with no row under the pointer it
            // stays empty.
            BaseNotifyPropertyChanged dt = personnelDataGrid.GetRow(sender, e.GetPosition(sender as DataGrid));
            ContextMenu c = null;
            c = new ContextMenu();
            MenuItem menuItem = null;
            List<TripRecord> recordList = new List<TripRecord>();
            if (dt != null)
            {
                // Acts on the clicked row alone when it is the only selection or lies outside the
                // selection; otherwise on every selected row.
                if (personnelDataGrid.SelectedItems.Count == 1 || !personnelDataGrid.SelectedItems.Contains(dt))
                {
                    recordList.Add((dt as TripRecord));
                }
                else
                {
                    foreach (TripRecord item in personnelDataGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                // Edit appears only for exactly one targeted record.
                if (recordList.Count == 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuItem.Click += (o, ex) =>
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
                        {

                            // The dialog gets a fresh copy of TripList taken when the menu item is
                            // clicked, and no reload follows.
                            EditTripDialog ed = new EditTripDialog(TripList.ToList(),recordList[0]);
                            ed.ShowDialog();
                        }
                    };
                    c.Items.Add(menuItem);
                }
                // Delete appears for any number of targeted records from one up and sends them all
                // in one command.
                if (recordList.Count >= 1)
                {

                    menuItem = new MenuItem();

                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += (o, ex) =>
                    {

                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Delete, true))
                        {
                            YKTCmdHelper.Cmd0x001C(new Action<YKTResultCode>((resultCode) =>
                            {
                                // A failed result changes neither list and shows the error text
                                // for the result code.
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key870), LanguageManager.GetString(resultCode)));
                                }
                                else
                                {

                                    recordList.ForEach(record =>
                                    {

                                        // Positions are found separately per list, matching ID and
                                        // PersonnelID, since TripList may be a filtered subset of
                                        // CacheList.
                                        int index = TripList.ToList().FindIndex(d =>
                                        {

                                            return d.ID == record.ID && d.PersonnelID == record.PersonnelID;
                                        });
                                        int cachedIndex = CacheList.ToList().FindIndex(d =>
                                        {

                                            return d.ID == record.ID && d.PersonnelID == record.PersonnelID;
                                        });
                                        // A record absent from one list, such as one hidden by
                                        // Filter, is removed only where it is found.
                                        if (index != -1)
                                        {
                                            TripList.RemoveAt(index);
                                        }
                                        if (cachedIndex != -1)
                                        {
                                            CacheList.RemoveAt(cachedIndex);
                                        }
                                    });
                                    // One success message is shown once every record has been
                                    // processed.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                }
                            }), CmdType.Delete, recordList);
                        }
                    };
                    c.Items.Add(menuItem);
                }
            }
            personnelDataGrid.ContextMenu = c;


        }
        private void personnelDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the edit dialog for the double-clicked row with a copy of the shown TripList;
            // outside any row nothing happens.
            BaseNotifyPropertyChanged dt = personnelDataGrid.GetRow(sender, e.GetPosition(sender as DataGrid));
            if (dt != null)
            {
                EditTripDialog ed = new EditTripDialog(TripList.ToList(),dt as TripRecord);
                ed.ShowDialog();
            }
        }
    }
}
