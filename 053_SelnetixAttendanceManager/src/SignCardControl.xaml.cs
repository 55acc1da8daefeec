/*
 * Shows sign-card records for a date range and lets the user add, edit and delete them, with each
 * action gated by an AttendanceManager privilege check. Query sends a select through
 * YKTCmdHelper.Cmd0x0008 and, in its callback, refills both SignCardList, the collection the
 * control exposes, and CacheList, the full result kept for filtering. Filter narrows SignCardList
 * to the personnel under a tree node by reading only CacheList, so it has data only after a Query
 * has completed. Deletion goes through Cmd0x001D and, on success, removes the records from both
 * lists so they stay in step.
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
    /// SignCardControl.xaml 的交互逻辑
    /// </summary>
    public partial class SignCardControl : UserControl,IAskForLeave
    {

        /// <summary>
        /// Registered with a null default; the constructor assigns a new collection to each
        /// instance, so controls never share one list.
        /// </summary>
        public static readonly DependencyProperty SignCardListProperty = DependencyProperty.Register("SignCardList", typeof(ObservableCollection<SignCardRecord>), typeof(SignCardControl), new PropertyMetadata(null));
        public ObservableCollection<SignCardRecord> SignCardList
        {
            get { return (ObservableCollection<SignCardRecord>)GetValue(SignCardListProperty); }
            set { SetValue(SignCardListProperty, value); }
        }
        /// <summary>
        /// The default is computed once, when the type is initialised: the first day of the
        /// then-current month, keeping that moment's time of day, e.g. the 15th at 10:00 gives the
        /// 1st at 10:00.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(SignCardControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));
        /// <summary>
        /// Last day of the same month: the first of the month plus one month minus one day, e.g.
        /// the 1st of March becomes the 1st of April and then the 31st of March; like BeginTime, it
        /// is fixed at type initialisation.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(SignCardControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));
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
        public SignCardControl()
        {
            InitializeComponent();
            // Both lists start empty so Query and Filter can Clear and Add without null checks.
            SignCardList = new ObservableCollection<SignCardRecord>();
            CacheList = new List<SignCardRecord>();
        }
        public BaseViewNode FocusNode { get; set; } 
        /// <summary>
        /// Holds every record from the last Query whose person was found in the personnel tree;
        /// Filter copies from it and deletions remove from it.
        /// </summary>
        public List<SignCardRecord> CacheList { get; set;}
        /// <summary>
        /// 创建签卡记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddSignCard_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // Creating a record needs the Add privilege; if the check fails, the dialog is not
            // opened.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Add, true))
            {
                // A null record opens the dialog for a new entry rather than an existing one.
                EditSignCardDialog ed = new EditSignCardDialog(null);
                ed.ShowDialog(new BaseWindow.DialogResultHandler((dialogArgs) =>
                {
                    // Only an OK result reloads, using the control's current BeginTime and EndTime
                    // with an empty callback, so any earlier Filter is not reapplied and the full
                    // result is shown.
                    if (dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        Query(() =>
                        {

                        }, this.BeginTime, this.EndTime);
                    }
                }));
            }

          
        }
        public void Query(Action callBack,DateTime beginTime, DateTime endTime)
        {
           
            // BeginTime is cut to its date, so the range starts at midnight of that day; the end
            // bound is exclusive and moved to the next midnight, so an EndTime at any hour of day
            // D matches records created until the end of D.
            string selectDataBaseCmd = string.Format("select * from SignCardRecord where CreateTime >= '{0}' and CreateTime < '{1}'", beginTime.ToString("yyyy-MM-dd"),endTime.Date.AddDays(1).ToString("yyyy-MM-dd"));
            // The DataTable arrives in a callback, so the lists change when the results come back,
            // not when Query returns.
            YKTCmdHelper.Cmd0x0008(new Action<DataTable>((DataTable dataTable) =>
            {
                // Both lists are cleared before refilling so a reload does not duplicate rows.
                SignCardList.Clear();
                CacheList.Clear();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                  
                    SignCardRecord signCardRecord = SignCardRecord.FillObject(dataRow);
                    BaseViewNode js = PersonnelTreeHelper.Single.GetNode(signCardRecord.PersonnelID);
                    // A record whose PersonnelID has no node in the personnel tree is left out of
                    // both lists, so it never appears, even unfiltered.
                    if (js != null)
                    {
                        signCardRecord.Name = js.NodeName;
                        // Department is taken from the person node's parent in the tree.
                        signCardRecord.Department = js.Parent.NodeName;
                        CacheList.Add(signCardRecord);
                        SignCardList.Add(signCardRecord);
                    }
                  
                }
                // callBack runs after both lists are filled and is invoked without a null check,
                // so callers pass an empty action instead of null.
                callBack();
            }), selectDataBaseCmd);
        }
        /// <summary>
        /// A null node, or one with no personnel under it, leaves the list empty; CacheList is
        /// never changed here, so a later Filter can widen the selection again.
        /// </summary>
        public void Filter(BaseViewNode node)
        {
            SignCardList.Clear();
            if (node != null)
            {

                List<BaseViewNode> personList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);

                if (personList == null || personList.Count == 0)
                {
                    return;

                }
                // Each cached record is kept when its PersonnelID is among these node IDs,
                // preserving the order of CacheList.
                List<int> tmpIDList = personList.Select(c => c.Identity.ID).ToList();
                CacheList.ForEach(c =>
                {
                    if (tmpIDList.Contains(c.PersonnelID))
                    {
                        SignCardList.Add(c);
                    }
                });


            }
        }
        /// <summary>
        /// 签卡记录删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void personnelDataGrid_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
          
                // A new context menu is built on every right-button press from the row under the
                // pointer and the current selection; a press outside any row leaves an empty menu.
                BaseNotifyPropertyChanged dt = personnelDataGrid.GetRow(sender, e.GetPosition(sender as DataGrid));
                ContextMenu c = null;
                c = new ContextMenu();
                MenuItem menuItem = null;
                List<SignCardRecord> recordList = new List<SignCardRecord>();
                if (dt != null)
                {
                    // One record is targeted when only one row is selected or the clicked row lies
                    // outside the selection; e.g. with A and B selected, right-clicking C acts on
                    // C alone, while right-clicking A acts on A and B.
                    if (personnelDataGrid.SelectedItems.Count == 1 || !personnelDataGrid.SelectedItems.Contains(dt))
                    {
                        recordList.Add((dt as SignCardRecord));
                    }
                    else
                    {
                        foreach (SignCardRecord item in personnelDataGrid.SelectedItems)
                        {
                            recordList.Add(item);
                        }
                    }

                    // Edit is offered only when exactly one record is targeted.
                    if (recordList.Count == 1)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                        menuItem.Click += (o, ex) =>
                        {
                            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
                            {

                                // The edit dialog is shown without a result handler, so the lists
                                // are not reloaded after editing.
                                EditSignCardDialog sc = new EditSignCardDialog(recordList[0]);
                                sc.ShowDialog();
                            }
                        };
                        c.Items.Add(menuItem);
                    }
                    // Delete is offered for one or more records and sends them all in one command.
                    if (recordList.Count >= 1)
                    {

                        menuItem = new MenuItem();

                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        menuItem.Click += (o, ex) =>
                        {

                            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Delete, true))
                            {
                                YKTCmdHelper.Cmd0x001D(new Action<YKTResultCode>((resultCode) =>
                                {
                                    // On error nothing is removed locally and the result code's
                                    // text is shown in the failure message.
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key868), LanguageManager.GetString(resultCode)));
                                    }
                                    else
                                    {

                                        recordList.ForEach(record =>
                                        {

                                            // Each record is looked up by both ID and PersonnelID,
                                            // separately in each list, because SignCardList may be
                                            // a filtered subset of CacheList with different
                                            // positions; ToList gives a List so FindIndex can be
                                            // used.
                                            int index = SignCardList.ToList().FindIndex(d =>
                                            {

                                                return d.ID == record.ID && d.PersonnelID == record.PersonnelID;
                                            });
                                            int cachedIndex = CacheList.ToList().FindIndex(d =>
                                            {

                                                return d.ID == record.ID && d.PersonnelID == record.PersonnelID;
                                            });
                                            // A record missing from a list, e.g. filtered out of
                                            // SignCardList, is simply skipped there.
                                            if (index != -1)
                                            {
                                                SignCardList.RemoveAt(index);
                                            }
                                            if (cachedIndex != -1)
                                            {
                                                CacheList.RemoveAt(cachedIndex);
                                            }
                                        });
                                        // A single success message follows the removal of all
                                        // records.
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
            // A double-click on a row opens its edit dialog when the Modify privilege check
            // passes; a double-click outside any row does nothing.
            BaseNotifyPropertyChanged dt = personnelDataGrid.GetRow(sender, e.GetPosition(sender as DataGrid));
            if (dt != null)
            {
                if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
                {
                    EditSignCardDialog ed = new EditSignCardDialog(dt as SignCardRecord);
                    ed.ShowDialog();
                }
            }
        }
    }
}
