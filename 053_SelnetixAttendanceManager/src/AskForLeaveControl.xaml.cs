/*
 * A WPF user control that lists leave requests for a date range, narrows them to the people under
 * a personnel tree node, and lets the user add, edit and delete them behind privilege checks.
 * Query loads rows into two lists: CacheList keeps every loaded record whose person is found in
 * the personnel tree, and the bound AskForLeaveInfoList holds only what is shown. Filter rebuilds
 * the shown list from the cache, so it shows nothing until a Query has filled the cache. The
 * right-click handler builds a new context menu on every press, and a delete removes the records
 * from both lists once the command reports success. Three small value converters at the end map an
 * enum, a boolean and a rest-day collection to values for XAML bindings.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// AskForLeaveControl.xaml 的交互逻辑
    /// </summary>
    public partial class AskForLeaveControl : UserControl,IAskForLeave
    {
        #region 属性

        /// <summary>
        /// 聚焦节点
        /// </summary>
        public BaseViewNode FocusNode { get; set; }

        /// <summary>
        /// 缓存
        /// </summary>
        public List<AskForLeaveRecord> CacheList { get; set; }

        /// <summary>
        /// 请假信息集合
        /// </summary>
        public static readonly DependencyProperty AskForLeaveInfoListProperty =
            DependencyProperty.Register("AskForLeaveInfoList", typeof(ObservableCollection<AskForLeaveRecord>), typeof(AskForLeaveControl), new PropertyMetadata(null));
        /// <summary>
        /// 请假信息集合
        /// </summary>
        public ObservableCollection<AskForLeaveRecord> AskForLeaveInfoList
        {
            get { return (ObservableCollection<AskForLeaveRecord>)GetValue(AskForLeaveInfoListProperty); }
            set { SetValue(AskForLeaveInfoListProperty, value); }
        }


        /// <summary>
        /// 搜索开始时间
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty =
            DependencyProperty.Register("BeginTime", typeof(System.DateTime), typeof(AskForLeaveControl), new PropertyMetadata(System.DateTime.Now.AddDays(1 - System.DateTime.Now.Day)));
        /// <summary>
        /// 搜索开始时间
        /// </summary>
        public System.DateTime BeginTime
        {
            // The registered default is the first day of the month current when the class was
            // first initialized, with the time of day kept: on the 17th, Now.AddDays(1 - 17) steps
            // back 16 days to the 1st.
            get { return (System.DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        /// <summary>
        /// 搜索结束时间
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(System.DateTime), typeof(AskForLeaveControl), new PropertyMetadata(System.DateTime.Now.AddDays(1 - System.DateTime.Now.Day).AddMonths(1).AddDays(-1)));
        /// <summary>
        /// 搜索结束时间
        /// </summary>
        public System.DateTime EndTime
        {
            // The default is the last day of that month: the 1st plus one month is the 1st of the
            // next month, and minus one day gives the 30th in a 30-day month. Query uses only the
            // date part.
            get { return (System.DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }


        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public AskForLeaveControl()
        {
            // Both lists are created here so that Query, Filter and the delete handler can clear
            // or change them without null checks.
            InitializeComponent();

            CacheList = new List<AskForLeaveRecord>();
            AskForLeaveInfoList = new ObservableCollection<AskForLeaveRecord>();
        }


        #region 方法

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="callBack">回调函数</param>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        public void Query(System.Action callBack,System.DateTime beginTime,System.DateTime endTime)
        {
            // The range is sent as dates only; the upper bound is midnight of the day after the
            // end date, so records created at any time on the end date fall inside the range.
            string sql = string.Format("select * from AskForLeaveRecord where CreateTime >= '{0}' and CreateTime < '{1}'", beginTime.ToString("yyyy-MM-dd"), endTime.AddDays(1).ToString("yyyy-MM-dd"));
            // The lists are cleared only inside the result callback, so the old records stay on
            // screen until the new result arrives.
            YKTCmdHelper.Cmd0x0008((DataTable dataTable) =>
            {
                AskForLeaveInfoList.Clear();
                CacheList.Clear();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    AskForLeaveRecord askForLeaveRecord = AskForLeaveRecord.FillObject(dataRow);
                    // A record whose PersonnelID has no node in the personnel tree is dropped from
                    // both lists and never shown.
                    BaseViewNode node = PersonnelTreeHelper.Single.GetNode(askForLeaveRecord.PersonnelID);
                    if (node != null)
                    {
                        askForLeaveRecord.Name = node.NodeName;
                        // The department shown is the name of the person node's parent in the
                        // tree.
                        askForLeaveRecord.Department = node.Parent.NodeName;
                        CacheList.Add(askForLeaveRecord);
                        AskForLeaveInfoList.Add(askForLeaveRecord);
                    }
                }

                // callBack runs after both lists are filled, so work that needs the new data, such
                // as reapplying Filter, belongs inside it.
                callBack.Invoke();

            }, sql);
        }

        /// <summary>
        /// 过滤出对应节点人员请假信息
        /// </summary>
        /// <param name="node">节点</param>
        public void Filter(BaseViewNode node)
        {
            // The list is cleared first, so a null node, or a node with no personnel under it,
            // leaves the grid empty.
            AskForLeaveInfoList.Clear();

            if (node != null)
            {
                // This collects the Personnel-type nodes found from the given node. The result may
                // be null, which the next line checks.
                List<BaseViewNode> tmpNodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);
                if (tmpNodeList != null && tmpNodeList.Count != 0)
                {
                    List<int> tmpIDList = tmpNodeList.Select(c => c.Identity.ID).ToList();
                    // Records are taken from CacheList, not from the current shown list, so
                    // choosing a new node can bring back records an earlier filter hid.
                    CacheList.ForEach(c =>
                    {
                        if (tmpIDList.Contains(c.PersonnelID))
                        {
                            AskForLeaveInfoList.Add(c);
                        }
                    });
                }
            }
        }

        #endregion

        #region 事件
        /// <summary>
        /// 添加按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddAskForLeave_Click(object sender, RoutedEventArgs e)
        {
            if(PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager,PrivilegeTag.Add,true))
            {
                // The dialog gets a copy of the shown records and null where the edit paths pass
                // the chosen record.
                EditAskForLeaveDialog editAskForLeaveDialog = new EditAskForLeaveDialog(AskForLeaveInfoList.ToList(), null);
                editAskForLeaveDialog.ShowDialog(dialogArgs =>
                {
                    if(dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        // The reload uses the BeginTime and EndTime properties and an empty
                        // callback. No filter is reapplied, so afterwards the grid shows every
                        // cached record.
                        Query(() => { }, this.BeginTime, this.EndTime);
                    }
                });
            }
        }

        /// <summary>
        /// 右键上下文菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void personnelDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // dataItem is the row under the mouse, or null when the press is outside any row.
            BaseNotifyPropertyChanged dataItem = this.personnelDataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu cm = null;
            // A new menu is built on every right-click and assigned below even when it is empty. A
            // click outside a row therefore leaves an empty menu.
            cm = new ContextMenu();
            MenuItem mi = null;
            List<AskForLeaveRecord> recordList = new List<AskForLeaveRecord>();
            if (dataItem != null)
            {
                // The clicked row alone is used when it is the only selection or lies outside the
                // selection. Example: with three rows selected and one of them right-clicked, the
                // list holds all three, so only Delete is offered.
                if (personnelDataGrid.SelectedItems.Count == 1 || !personnelDataGrid.SelectedItems.Contains(dataItem))
                {
                    recordList.Add(dataItem as AskForLeaveRecord);
                }
                else
                {
                    foreach (AskForLeaveRecord tmp in personnelDataGrid.SelectedItems)
                    {
                        recordList.Add(tmp);
                    }
                }

                if (recordList.Count == 1)
                {
                    mi = new MenuItem();
                    mi.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    // The edit dialog is opened without a close callback, so nothing is reloaded
                    // after an edit from this menu.
                    mi.Click += delegate (object o, RoutedEventArgs ex)
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
                        {
                            EditAskForLeaveDialog editAskForLeaveDialog = new EditAskForLeaveDialog(AskForLeaveInfoList.ToList(), recordList[0]);
                            editAskForLeaveDialog.ShowDialog(null);
                        }
                    };
                    cm.Items.Add(mi);
                }

                if (recordList.Count >= 1) //删除请假
                {
                    mi = new MenuItem();
                    mi.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    mi.Click += delegate (object o, RoutedEventArgs ex)
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Delete, true))
                        {
                            // The delete command gets every record in recordList, and the local
                            // lists change only after its result code arrives.
                            YKTCmdHelper.Cmd0x001B(resultCode =>
                            {
                                if (resultCode.IsError())
                                {
                                    // On failure both lists stay unchanged and the error text from
                                    // the result code is put into the message.
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key864), LanguageManager.GetString(resultCode)));
                                }
                                else
                                {
                                    recordList.ForEach(c =>
                                    {
                                        // Records are matched by both ID and PersonnelID. Each
                                        // list is searched on its own, because the shown list may
                                        // be a filtered subset of the cache, and a record missing
                                        // from either list is skipped there.
                                        int shownIndex = AskForLeaveInfoList.ToList().FindIndex(d => d.ID == c.ID && d.PersonnelID == c.PersonnelID);
                                        int cacheIndex = CacheList.ToList().FindIndex(d => d.ID == c.ID && d.PersonnelID == c.PersonnelID);
                                        if (shownIndex != -1)
                                        {
                                            AskForLeaveInfoList.RemoveAt(shownIndex);
                                        }
                                        if (cacheIndex != -1)
                                        {
                                            CacheList.RemoveAt(cacheIndex);
                                        }
                                    });
                                    // One success message is shown after all selected records have
                                    // been removed.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                }
                            }, CmdType.Delete, recordList);
                        }
                    };
                    cm.Items.Add(mi);
                }
            }
            personnelDataGrid.ContextMenu = cm;
        }


        /// <summary>
        /// 鼠标双击查看请假详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void personnelDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The Modify privilege is checked before the clicked row is looked up, so without it a
            // double-click does nothing.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
            {
                BaseNotifyPropertyChanged askForLeaveRecord = this.personnelDataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
                if (askForLeaveRecord != null)
                {
                    EditAskForLeaveDialog editAskForLeaveDialog = new EditAskForLeaveDialog(AskForLeaveInfoList.ToList(), askForLeaveRecord as AskForLeaveRecord);
                    editAskForLeaveDialog.ShowDialog(null);
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// Binding converter for a NeglectWorkType value. ConvertBack returns the incoming value
    /// unchanged.
    /// </summary>
    public class NeglectWorkModeToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be a boxed NeglectWorkType; only Diy shows the element.
            NeglectWorkType tmp = (NeglectWorkType)value;
            return tmp == NeglectWorkType.Diy ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Binding converter that returns the negation of a bool, so true becomes false. ConvertBack
    /// returns false whatever it receives.
    /// </summary>
    public class BooleanToBooleanConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool tmp = (bool)value;
            return !tmp;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

    /// <summary>
    /// Binding converter that returns Visible when the rest-day collection is null or empty and
    /// Collapsed when it has items. For example, a collection holding two rest days gives
    /// Collapsed.
    /// </summary>
    public class RuleRecessDayToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                ObservableCollection<RuleRecessDay> tmp = value as ObservableCollection<RuleRecessDay>;
                return tmp.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                return Visibility.Visible;
            }
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns the incoming value unchanged.
            return value;
        }
    }

}
