/*
 * A WPF page for attendance statistics. Its query inputs (report type, date range, exception
 * types, search text, include-subordinates and shift-rule flags) are dependency properties bound
 * from XAML. On a query click it collects personnel under the checked nodes of the shared
 * personnel tree and passes them to the day grid or the statistics grid, depending on the report
 * type. For the department report it runs an aggregate SQL through YKTCmdHelper.Cmd0x0008, groups
 * the per-person sums by each person's Parent identity, and publishes one summed row per group in
 * StatisticsRecordList. The Loaded handler creates the collections that the query and export
 * handlers read, so it has to run before them.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;

namespace Selnetix.AttendanceManager
{
    public partial class AttendanceStatisticsControl : UserControl, IAttendanceModuleControl
    {
        private List<BaseViewNode> filterNodeList=null;

        /// <summary>
        /// Setup is deferred to the first Loaded event, because the grids and bindings created by
        /// InitializeComponent are only filled in there.
        /// </summary>
        public AttendanceStatisticsControl()
        {
            InitializeComponent();

            Loaded += AttendanceStatisticsControl_Loaded;
        }

        #region 目录树人员列表
        /// <summary>
        /// 目录树人员列表
        /// </summary>
        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            // Stays null until the personnel tree finishes loading, then holds a one-element
            // collection whose only item is the tree's ServiceNode root.
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        /// <summary>
        /// 目录树人员列表
        /// </summary>
        public static readonly DependencyProperty PerTreeNodeListProperty =
            DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion

        #region 考勤报表类型列表
        /// <summary>
        /// 考勤报表类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<AttendanceBOMType, string>> AttendanceBOMTypeList
        {
            // Filled once in the Loaded handler from CommHelper.Fill over the AttendanceBOMType
            // values.
            get { return (ObservableCollection<KeyValuePair<AttendanceBOMType, string>>)GetValue(AttendanceBOMTypeListProperty); }
            set { SetValue(AttendanceBOMTypeListProperty, value); }
        }

        /// <summary>
        /// 考勤报表类型列表DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AttendanceBOMTypeListProperty =
            DependencyProperty.Register("AttendanceBOMTypeList", typeof(ObservableCollection<KeyValuePair<AttendanceBOMType, string>>), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion

        #region 选中的考勤报表类型
        /// <summary>
        /// 选中的考勤报表类型
        /// </summary>
        public AttendanceBOMType SelectedAttendanceBOMType
        {
            // Chooses which grid the query and export handlers use: Day and DayV2 go to
            // dayDataGrid, while Statistics and StatisticsDep go to statisticsDataGrid.
            // StatisticsDep also builds department rows in StatisticsRecordList.
            get { return (AttendanceBOMType)GetValue(SelectedAttendanceBOMTypeProperty); }
            set { SetValue(SelectedAttendanceBOMTypeProperty, value); }
        }

        /// <summary>
        /// 选中的考勤报表类型DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedAttendanceBOMTypeProperty =
            DependencyProperty.Register("SelectedAttendanceBOMType", typeof(AttendanceBOMType), typeof(AttendanceStatisticsControl), new PropertyMetadata(AttendanceBOMType.Day));
        #endregion

        #region 开始时间
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            // The default is computed once, when the dependency property is registered. It is the
            // first day of the current month at the time of day of registration; for example, 17
            // March 10:05 gives AddDays(1 - 17) = 1 March 10:05. The Loaded handler then moves it
            // to midnight.
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty =
            DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(AttendanceStatisticsControl),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));
        #endregion

        #region 结束时间
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            // The default takes the first of the month, adds one month and goes back a day, giving
            // the month's last day; from 1 March this is 1 April and then 31 March. The Loaded
            // handler sets the time to 23:59:59.
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(AttendanceStatisticsControl),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));
        #endregion

        #region 考勤异常类型列表
        /// <summary>
        /// 考勤异常类型列表
        /// </summary>
        public ObservableCollection<AttendanceExceptionRecord> AttendanceExceptionTypeList
        {
            // Holds one entry per AttendanceExceptionType except None. At query time the checked
            // entries are OR-ed into one combined exception value.
            get { return (ObservableCollection<AttendanceExceptionRecord>)GetValue(AttendanceExceptionTypeListProperty); }
            set { SetValue(AttendanceExceptionTypeListProperty, value); }
        }

        /// <summary>
        /// 考勤异常类型列表
        /// </summary>
        public static readonly DependencyProperty AttendanceExceptionTypeListProperty =
            DependencyProperty.Register("AttendanceExceptionTypeList", typeof(ObservableCollection<AttendanceExceptionRecord>), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion

        #region 包含下级节点
        /// <summary>
        /// 包含下级节点
        /// </summary>
        public bool IsSub
        {
            // Defaults to true and is passed unchanged to the grids' Query calls.
            get { return (bool)GetValue(IsSubProperty); }
            set { SetValue(IsSubProperty, value); }
        }

        /// <summary>
        /// 包含下级节点
        /// </summary>
        public static readonly DependencyProperty IsSubProperty =
            DependencyProperty.Register("IsSub", typeof(bool), typeof(AttendanceStatisticsControl), new PropertyMetadata(true));
        #endregion

        #region 过滤列表项
        /// <summary>
        ///  过滤列表项
        /// </summary>
        public ObservableCollection<FilterItem> FilterFieldList
        {
            // Loaded fills this with a single text filter on the PersonnelID field and selects it.
            get { return (ObservableCollection<FilterItem>)GetValue(FilterFieldListProperty); }
            set { SetValue(FilterFieldListProperty, value); }
        }

        /// <summary>
        ///  过滤列表项
        /// </summary>
        public static readonly DependencyProperty FilterFieldListProperty =
            DependencyProperty.Register("FilterFieldList", typeof(ObservableCollection<FilterItem>), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion

        #region 当前选中的过滤项
        /// <summary>
        /// 当前选中的过滤项
        /// </summary>
        public FilterItem SelectedFilterField
        {
            get { return (FilterItem)GetValue(SelectedFilterFieldProperty); }
            set { SetValue(SelectedFilterFieldProperty, value); }
        }

        /// <summary>
        /// 当前选中的过滤项
        /// </summary>
        public static readonly DependencyProperty SelectedFilterFieldProperty =
            DependencyProperty.Register("SelectedFilterField", typeof(FilterItem), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion

        #region 搜索文本
        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            // Defaults to an empty string and is forwarded as-is to the grid queries.
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        /// <summary>
        /// 搜索文本
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(AttendanceStatisticsControl), new PropertyMetadata(string.Empty));
        #endregion

        #region 报表列表
        /// <summary>
        /// 报表列表
        /// </summary>
        public ObservableCollection<AttendanceStatisticsRecord> StatisticsRecordList
        {
            // QueryDepRecord clears this list at the start and later replaces it with a new
            // collection. The export check for StatisticsDep reads its count, not the grid's.
            get { return (ObservableCollection<AttendanceStatisticsRecord>)GetValue(StatisticsRecordListProperty); }
            set { SetValue(StatisticsRecordListProperty, value); }
        }

        /// <summary>
        /// 报表列表
        /// </summary>
        public static readonly DependencyProperty StatisticsRecordListProperty =
            DependencyProperty.Register("StatisticsRecordList", typeof(ObservableCollection<AttendanceStatisticsRecord>), typeof(AttendanceStatisticsControl), new PropertyMetadata(null));
        #endregion


        #region 使用班次规则
        /// <summary>
        /// 使用班次规则
        /// </summary>
        public bool UseRuleClasses
        {
            // Defaults to true and is forwarded to the report, export and export-V2 dialogs as
            // well as to every grid query.
            get { return (bool)GetValue(UseRuleClassesProperty); }
            set { SetValue(UseRuleClassesProperty, value); }
        }

        /// <summary>
        /// 使用班次规则DependencyProperty
        /// </summary>
        public static readonly DependencyProperty UseRuleClassesProperty =
            DependencyProperty.Register("UseRuleClasses", typeof(bool), typeof(AttendanceStatisticsControl), new PropertyMetadata(true));
        #endregion

        private void AttendanceStatisticsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the setup run only on the first Loaded. A reloaded page (for
            // example after a tab switch) would otherwise rebuild the collections, reset the date
            // range and add a second EndLoading handler.
            Loaded -= AttendanceStatisticsControl_Loaded;
            StatisticsRecordList = new ObservableCollection<AttendanceStatisticsRecord>();
            FilterFieldList = new ObservableCollection<FilterItem>();
            // The search box filters only on PersonnelID, so this single item is selected right
            // away.
            FilterFieldList.Add(new FilterItem("PersonnelID", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text));
            SelectedFilterField = FilterFieldList[0];

            // Both grids share the same YKTCmdHelper.Communication object, so their queries go
            // over one channel.
            dayDataGrid.Communication = YKTCmdHelper.Communication;
            statisticsDataGrid.Communication = YKTCmdHelper.Communication;


            AttendanceBOMTypeList = Selnetix.YKT.Windows.CommHelper.Fill<AttendanceBOMType>();
            AttendanceExceptionTypeList = new ObservableCollection<AttendanceExceptionRecord>();
            // The date parts are kept and the times pinned to 00:00:00 and 23:59:59. This way the
            // range covers whole days, including all of the last day.
            BeginTime = new DateTime(BeginTime.Year, BeginTime.Month, BeginTime.Day, 0, 0, 0);
            EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 23, 59, 59);
            foreach (AttendanceExceptionType exceptionType in Enum.GetValues(typeof(AttendanceExceptionType)))
            {
                // None is left out because btnQuery uses it as the starting value before OR-ing
                // the checked types; it would add nothing as a checkbox.
                if (exceptionType != AttendanceExceptionType.None)
                {
                    AttendanceExceptionRecord atte = new AttendanceExceptionRecord();
                    atte.Name = LanguageManager.GetString(exceptionType);
                    atte.ExceptionType = exceptionType;
                    AttendanceExceptionTypeList.Add(atte);
                }
            }

            // 针对设计模式不会触发如下事件
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Each EndLoading builds a fresh collection around the current ServiceNode, so a
                // tree reload replaces the bound root rather than editing the old collection.
                EventHandler perTreeLoaded = (o, ex) =>
                {
                    PerTreeNodeList = new ObservableCollection<NormalViewNode>(
                        new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode });
                };
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The tree may have been read before this page was first shown.
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }
            }
        }

        /// <summary>
        /// 考勤统计一张bom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreateBom_Click(object sender, RoutedEventArgs e)
        {
            // Only the shift-rule flag is passed; the dialog takes none of this page's date range,
            // personnel or grid data.
            AttendanceStatisticsDialog dialog = new AttendanceStatisticsDialog();
            dialog.UseRuleClasses = UseRuleClasses;
            dialog.ShowDialog(null);
        }

        

        /// <summary>
        /// 采集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGather_Click(object sender, RoutedEventArgs e)
        {
            // The device tree opens with multi-select, and all filtering happens in the close
            // callback.
            var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                // Keyed by device identity so that each device appears at most once, however many
                // of its doors or entries were checked.
                Dictionary<IdentityGUID, BaseViewNode> filterList = new Dictionary<IdentityGUID, BaseViewNode>();
                // Nothing happens on cancel or when nothing was selected. If nodes were selected
                // but none passes the checks below, the gather dialog still opens with an empty
                // list.
                if (dialogResultArgs.DialogResult == DialogResultEx.OK && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count>0)
                {
                    foreach (SelectedNodeRecord node in dialog.SelectedTreeNodeList)
                    {
                        IdentityGUID currentIdentity = node.Node.Identity;
                        // A door is turned into its parent device, and only when that parent's
                        // ObjectInfo is an MJNetDevice. For example, two checked doors on one
                        // controller add a single entry for that controller.
                        if (BaseObject.IsSubclassOf(currentIdentity.TypeID, ObjectType.Door))
                        {
                            if (node.Node.Parent != null && node.Node.Parent.ObjectInfo != null && node.Node.Parent.ObjectInfo is MJNetDevice && node.IsChecked && !filterList.ContainsKey(node.Node.Parent.ObjectInfo.Identity))
                            {
                                filterList.Add(node.Node.Parent.ObjectInfo.Identity, node.Node.Parent);
                            }
                        }
                        else if (BaseObject.IsSubclassOf(node.Node.Identity.TypeID, ObjectType.Device))
                        {
                            // Device nodes are added as themselves. Nodes that are neither doors
                            // nor devices are ignored.
                            if (node.IsChecked && !filterList.ContainsKey(node.Node.ObjectInfo.Identity))
                            {
                                filterList.Add(node.Node.ObjectInfo.Identity, node.Node);
                            }
                        }
                    }

                    // The dialog gets a new list copied from the dictionary values, in the
                    // dictionary's enumeration order.
                    GatherRecordDialog gatherDialog = new GatherRecordDialog(filterList.Values.ToList<BaseViewNode>());
                    gatherDialog.ShowDialog(null);
                }
            });
        }

        /// <summary>
        /// 考勤bom表属性设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBomSet_Click(object sender, RoutedEventArgs e)
        {
            // Opens the report font and colour settings dialog without passing any state from this
            // page.
            BOMFontColorSettingDialog dialog = new BOMFontColorSettingDialog();
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            bool canExport=false;
            string conditionString=string.Empty;
            // The grid that served the last query is the one checked for rows, and its
            // ConditionString is what the export dialog will query with.
            if (SelectedAttendanceBOMType == AttendanceBOMType.Day || SelectedAttendanceBOMType == AttendanceBOMType.DayV2)
            {
                canExport=dayDataGrid.RecordList.Count>0;
                conditionString = dayDataGrid.ConditionString;
            }

            else
            {
                canExport=statisticsDataGrid.RecordList.Count>0;
                conditionString=statisticsDataGrid.ConditionString;
                if (SelectedAttendanceBOMType == AttendanceBOMType.StatisticsDep)
                {
                    // For the department report the rows live in StatisticsRecordList and not in
                    // the grid. The grid count set just above is therefore overridden by this
                    // list's count.
                    canExport = StatisticsRecordList.Count > 0;
                }
            }

            if (canExport)
            {
                // Compares calendar dates only. From 1 January to 1 February is 31 days and is
                // allowed; 1 January to 2 February is 32 and shows the Comm_Key3234 message
                // instead.
                if ((EndTime.Date - BeginTime.Date).TotalDays <= 31)
                {
                    ExportAttendanceRecordDialog dialog=null;
                    if (SelectedAttendanceBOMType != AttendanceBOMType.StatisticsDep)
                    {
                        // Non-department exports pass the grid's condition text, so the dialog
                        // works from the query condition rather than from rows in memory.
                        dialog = new ExportAttendanceRecordDialog(SelectedAttendanceBOMType, conditionString);
                    }
                    else
                    {
                        // The department export has no SQL condition to pass, so it gets a list
                        // copied from the aggregated records currently shown.
                        dialog = new ExportAttendanceRecordDialog(SelectedAttendanceBOMType, StatisticsRecordList.ToList<AttendanceStatisticsRecord>());
                    }

                    dialog.BeginTime = BeginTime;
                    dialog.EndTime = EndTime;
                    dialog.UseRuleClasses = UseRuleClasses;
                    dialog.ShowDialog(null);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3234));
                }
            }
            else
            {
                // Comm_Key825 is shown when the relevant grid or list has no rows, before the date
                // span is checked.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key825));
            }
        }

        /// <summary>
        /// 导出部门计时数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportDep_Click(object sender, RoutedEventArgs e)
        {
            // This V2 export rejects the department report with Comm_Key3150. Unlike btnExport, it
            // applies no limit on the date span.
            if (SelectedAttendanceBOMType != AttendanceBOMType.StatisticsDep)
            {
                bool canExport = false;
                string conditionString = string.Empty;
                if (SelectedAttendanceBOMType == AttendanceBOMType.Day || SelectedAttendanceBOMType == AttendanceBOMType.DayV2)
                {
                    canExport = dayDataGrid.RecordList.Count > 0;
                    conditionString = dayDataGrid.ConditionString;
                }

                else
                {
                    canExport = statisticsDataGrid.RecordList.Count > 0;
                    conditionString = statisticsDataGrid.ConditionString;
                }

                if (canExport)
                {
                    // Receives the same report type and grid condition as the ordinary export,
                    // plus the date range and shift-rule flag.
                    ExportAttendanceRecordDialogV2 exportv2 = new ExportAttendanceRecordDialogV2(SelectedAttendanceBOMType, conditionString);
                    exportv2.BeginTime = BeginTime;
                    exportv2.EndTime = EndTime;
                    exportv2.UseRuleClasses = UseRuleClasses;
                    exportv2.ShowDialog(null);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key825));
                }
            }

            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3150));
            }
        }
        
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            // Walks the whole personnel tree from the ServiceNode root, visiting every node and
            // not just the checked ones.
            PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, (getNode) =>
            {
                // Service and Group nodes are skipped even when checked; only other node types
                // such as departments add personnel.
                if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Service)
                {
                    if (getNode.ObjectInfo.Identity.TypeID!= ObjectType.Group)
                    {
                        if (getNode.IsChecked)
                        {
                            // Collects the Personnel-type nodes under each checked node. A null
                            // result is skipped so AddRange never receives null.
                            List<BaseViewNode> pres = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);
                            if (pres != null)
                            {
                                nodeList.AddRange(pres);
                            }
                        }
                    }
                }
            });

            // An empty selection shows Comm_Key826 and does not touch any grid.
            if (nodeList.Count > 0)
            {
                //找出异常类型
                AttendanceExceptionType exptionType = AttendanceExceptionType.None;
                foreach (AttendanceExceptionRecord exception in AttendanceExceptionTypeList)
                {
                    if (exception.IsChecked)
                    {
                        // With no type checked the value stays None. Checking two types yields
                        // their bitwise OR.
                        exptionType |= exception.ExceptionType;
                    }
                }

                switch (SelectedAttendanceBOMType)
                {
                    case AttendanceBOMType.Day:
                    case AttendanceBOMType.DayV2:
                        // Day and DayV2 share dayDataGrid. Query sets up the request and
                        // Refresh(null) shows the results.
                        dayDataGrid.Query(nodeList, BeginTime, EndTime, SearchText, exptionType, IsSub,UseRuleClasses);
                        dayDataGrid.Refresh(null);
                        break;
                    case AttendanceBOMType.Statistics:
                        statisticsDataGrid.Query(nodeList, BeginTime, EndTime, SearchText, exptionType, IsSub,UseRuleClasses);
                        statisticsDataGrid.Refresh(null);
                        break;
                    case AttendanceBOMType.StatisticsDep:
                        // For the department report Query is called only to build the grid's
                        // ConditionString; the grid is not refreshed and its rows are not shown.
                        statisticsDataGrid.Query(nodeList, BeginTime, EndTime, SearchText, exptionType, IsSub,UseRuleClasses);
                        // The grid condition is appended after "1 = 1", so the WHERE clause stays
                        // valid. An empty condition gives just "1 = 1", which matches every day
                        // record.
                        string conditionString = string.IsNullOrWhiteSpace(statisticsDataGrid.ConditionString) ? "1 = 1" : string.Format("1 = 1 {0}", statisticsDataGrid.ConditionString);
                        QueryDepRecord(conditionString);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key826));
            }
        }

        /// <summary>
        /// 查询部门记时
        /// </summary>
        private void QueryDepRecord(string tmpConditionString)
        {
            // Old department rows are removed at once, so an empty or null result leaves the list
            // empty rather than showing stale totals.
            StatisticsRecordList.Clear();
            //根据personid进行分组并合计
            string sql = string.Format(@"
                            SELECT PersonnelID, 
sum(WorkLong) as WorkLong,
SUM(WorkingDays) as WorkingDays,
SUM(BeLateNum) as BeLateNum,
SUM(BeLateTime) as BeLateTime,
SUM(LeaveEarlyNum) as LeaveEarlyNum,
SUM(LeaveEarlyTime) as LeaveEarlyTime,
SUM(WorkOvertimeNum) as WorkOvertimeNum,
SUM(WorkOvertimeTime) as WorkOvertimeTime,
SUM(NeglectWorkNum) as NeglectWorkNum,
SUM(NeglectWorkDay) as NeglectWorkDay,
SUM(UnBrushCardNum) as UnBrushCardNum,
SUM(AskForLeaveNum) as AskForLeaveNum,
SUM(AskForLeaveTime) as AskForLeaveTime,
SUM(TripNum) as TripNum,
SUM(TripTime) as TripTime,
SUM(SignCardNum) as SignCardNum
                            FROM AttendanceDayRecord WHERE {0}
                            group by PersonnelID  ", tmpConditionString);

            //查询条件：部门，人员
            YKTCmdHelper.Cmd0x0008((dataTable) =>
            {
                // Rows come back as one line per PersonnelID, with day-record columns summed by
                // the SQL above. A null or empty table leaves the list cleared.
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    Dictionary<IdentityGUID, List<AttendanceStatisticsRecord>> dic = new Dictionary<IdentityGUID, List<AttendanceStatisticsRecord>>();
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // Rows for which CreateRecord returns null, or whose personnel is not
                        // resolved, are dropped and count toward no department.
                        AttendanceStatisticsRecord record = AttendanceStatisticsRecord.CreateRecord(BeginTime, EndTime, dr);
                        if (record != null && record.CurrentPersonnel != null)
                        {
                            // Records are grouped by the person's Parent identity. For example,
                            // persons A and B under node X and person C under node Y give two
                            // groups of two and one records.
                            if (!dic.ContainsKey(record.CurrentPersonnel.Parent))
                            {
                                dic.Add(record.CurrentPersonnel.Parent, new List<AttendanceStatisticsRecord>() { record });
                            }
                            else
                            {
                                dic[record.CurrentPersonnel.Parent].Add(record);
                            }
                        }
                    }

                    List<AttendanceStatisticsRecord> dataList = new List<AttendanceStatisticsRecord>();
                    foreach (var keypair in dic)
                    {
                        // A new record starts each group, and every counter and duration of the
                        // members is added into it.
                        AttendanceStatisticsRecord record = new AttendanceStatisticsRecord();
                        keypair.Value.ForEach((c) =>
                        {
                            record.WorkLong += c.WorkLong;
                            record.RealityWorkingDays += c.RealityWorkingDays;
                            record.BeLateNum += c.BeLateNum;
                            record.BeLateTime += c.BeLateTime;
                            record.LeaveEarlyNum += c.LeaveEarlyNum;
                            record.LeaveEarlyTime += c.LeaveEarlyTime;
                            record.WorkOvertimeNum += c.WorkOvertimeNum;
                            record.WorkOvertimeTime += c.WorkOvertimeTime;
                            record.NeglectWorkNum += c.NeglectWorkNum;
                            record.NeglectWorkDay += c.NeglectWorkDay;
                            record.UnBrushCardNum += c.UnBrushCardNum;
                            record.AskForLeaveNum += c.AskForLeaveNum;
                            record.AskForLeaveTime += c.AskForLeaveTime;
                            record.TripNum += c.TripNum;
                            record.TripTime += c.TripTime;
                            record.SignCardNum += c.SignCardNum;


                        });

                        record.BeginTime = BeginTime;
                        record.EndTime = EndTime;
                        // PersonnelCount is the number of person rows in the group, and so the
                        // number of people in that department with day records in range.
                        record.PersonnelCount = keypair.Value.Count;

                        // The first member's personnel node is looked up so that the group row
                        // carries a Personnel object from that group. If the lookup fails,
                        // CurrentPersonnel stays unset.
                        var Personnel = PersonnelTreeHelper.Single.GetNode(keypair.Value[0].PersonnelID);
                        if (Personnel != null)
                        {
                            record.CurrentPersonnel = Personnel.ObjectInfo as Personnel;
                        }
                        dataList.Add(record);
                    }

                    // Rows are sorted by their Department value through
                    // OrderByHelper.StrCmpLogicalW, so the table lists departments in that
                    // comparison's order rather than in dictionary order.
                    dataList.Sort((obj1, obj2) =>
                    {
                        return OrderByHelper.StrCmpLogicalW(obj1.Department, obj2.Department);
                    });

                    //添加到表格数据源
                    StatisticsRecordList = new ObservableCollection<AttendanceStatisticsRecord>(dataList);
                }
            }, sql);
        }
        #region IAttendanceModuleControl 成员

        public AttendanceModuleType CurrentModuleType
        {
            // Tells the attendance module host that this page is the Statistics module.
            get { return AttendanceModuleType.Statistics; }
        }

        public void Init()
        {
            // The shared tree root is switched to multi-select so that several departments can be
            // checked for btnQuery. If the tree has not loaded yet, the root is null and nothing
            // changes.
            if (PersonnelTreeHelper.Single.ServiceNode != null)
                PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
        }

        public void Dispose()
        {
           
        }

        #endregion
    }
}
