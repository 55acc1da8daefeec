/*
 * A WPF control that lets the user look up patrol swipe-card records by group, person, route,
 * patrol point and date range. Loaded gives every list property an empty collection and widens the
 * default range to whole days, and Init then fills the group and route lists from
 * PatrolHelper.Single. Picking a group rebuilds the personnel list, and picking a route rebuilds
 * the point list; each starts with one name-only entry. The query button turns the selections into
 * person IDs and door GUIDs and hands them to PatrolHelper.Single.QueryPatrolSwingCardRecord,
 * whose callback replaces PatrolBrushCardList. Init must run after Loaded, because Loaded replaces
 * the group and route lists with empty collections.
 */
namespace Selnetix.PatrolManager
{
    #region 引用
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    using System.Collections.ObjectModel;
    using Selnetix.Language;
    using Selnetix.DataStructure;
    using Selnetix.CustomControl;
    #endregion

    public partial class PatrolBrushCardControl : UserControl, IPatrolModuleControl
    {
        public PatrolBrushCardControl()
        {
            this.InitializeComponent();
            // The handler removes itself on first run, so the reset of lists and times happens
            // once per instance even if the control is loaded again.
            this.Loaded += new RoutedEventHandler(PatrolBrushCardControl_Loaded);
        }

        /// <summary>
        /// 当前窗口模块类型
        /// </summary>
        public PatrolModuleType CurrentModuleType
        {
            // Fixed value through which the hosting module code identifies this control as the
            // swipe-card query page.
            get { return PatrolModuleType.PatrolBrushCard; }
        }

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Both lists are new collections built from copies of the helper's lists, so adding to
            // or removing from them here leaves PatrolHelper.Single's lists unchanged.
            this.PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList);
            this.PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
        }
        #endregion


        #region 属性
        public List<YKT.Windows.SwingCardRecord> CacheList
        {
            get;
            set;
        }

        /// <summary>
        /// 巡逻分组集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PatrolUserGroup> PatrolUserGroupList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<PatrolUserGroup>)GetValue(PatrolUserGroupListProperty); }
            set { SetValue(PatrolUserGroupListProperty, value); }
        }
        public static readonly DependencyProperty PatrolUserGroupListProperty =
            DependencyProperty.Register("PatrolUserGroupList", typeof(ObservableCollection<PatrolUserGroup>), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 巡逻分组
        /// </summary>
        public PatrolUserGroup SelectedPatrolUserGroup
        {
            get { return (PatrolUserGroup)GetValue(SelectedPatrolUserGroupProperty); }
            set { SetValue(SelectedPatrolUserGroupProperty, value); }
        }
        public static readonly DependencyProperty SelectedPatrolUserGroupProperty =
            DependencyProperty.Register("SelectedPatrolUserGroup", typeof(PatrolUserGroup), typeof(PatrolBrushCardControl), new PropertyMetadata(null, (o, e) =>
            {
                // Runs on every change of SelectedPatrolUserGroup. Setting it to null leaves the
                // previous personnel list in place.
                var control = o as PatrolBrushCardControl;
                if (e.NewValue != null && e.NewValue is PatrolUserGroup)
                {
                    var ug = e.NewValue as PatrolUserGroup;
                    // Clear needs a non-null PatrolPersonnelList, which Loaded creates, so a group
                    // chosen before Loaded fires would throw here.
                    control.PatrolPersonnelList.Clear();

                    // The first entry holds only a localized Name; btnQuery_Click treats a
                    // selected person whose ID is 0 as "every member of the group".
                    var defaultps = new YKT.Windows.PersonnelInfoRecord() { Name = LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2773) };
                    control.PatrolPersonnelList.Add(defaultps);
                    foreach (var item in ug.PersonnelList)
                    {
                        // Each member ID is looked up in the personnel tree, and IDs with no node
                        // are skipped. A group of five IDs with one unknown yields the leading
                        // entry plus four people.
                        var pp = YKT.Windows.PersonnelTreeHelper.Single.GetNode(item);
                        if (pp != null)
                        {
                            YKT.Windows.PersonnelInfoRecord p = YKT.Windows.PersonnelInfoRecord.ConvertToPersonnelInfo(pp);
                            control.PatrolPersonnelList.Add(p);
                        }
                    }
                }
            }));

        /// <summary>
        /// 人员集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<YKT.Windows.PersonnelInfoRecord> PatrolPersonnelList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<YKT.Windows.PersonnelInfoRecord>)GetValue(PatrolPersonnelListProperty); }
            set { SetValue(PatrolPersonnelListProperty, value); }
        }
        public static readonly DependencyProperty PatrolPersonnelListProperty =
            DependencyProperty.Register("PatrolPersonnelList", typeof(ObservableCollection<YKT.Windows.PersonnelInfoRecord>), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 人员
        /// </summary>
        public YKT.Windows.PersonnelInfoRecord SelectedPersonnel
        {
            get { return (YKT.Windows.PersonnelInfoRecord)GetValue(SelectedPersonnelProperty); }
            set { SetValue(SelectedPersonnelProperty, value); }
        }
        public static readonly DependencyProperty SelectedPersonnelProperty =
            DependencyProperty.Register("SelectedPersonnel", typeof(YKT.Windows.PersonnelInfoRecord), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 巡逻路线集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PatrolRouteLine> PatrolRouteLineList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<PatrolRouteLine>)GetValue(PatrolRouteLineListProperty); }
            set { SetValue(PatrolRouteLineListProperty, value); }
        }
        public static readonly DependencyProperty PatrolRouteLineListProperty =
            DependencyProperty.Register("PatrolRouteLineList", typeof(ObservableCollection<PatrolRouteLine>), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 巡逻路线
        /// </summary>
        public PatrolRouteLine SelectedRouteLine
        {
            get { return (PatrolRouteLine)GetValue(SelectedRouteLineProperty); }
            set { SetValue(SelectedRouteLineProperty, value); }
        }
        public static readonly DependencyProperty SelectedRouteLineProperty =
            DependencyProperty.Register("SelectedRouteLine", typeof(PatrolRouteLine), typeof(PatrolBrushCardControl), new PropertyMetadata(null, (o, e) =>
            {
                // Unlike the group callback, this builds a fresh collection and assigns it instead
                // of clearing the old one. A null route keeps the previous points.
                var control = o as PatrolBrushCardControl;
                if (e.NewValue != null && e.NewValue is PatrolRouteLine)
                {
                    var route = e.NewValue as PatrolRouteLine;
                    control.PatrolPointList = new ObservableCollection<PatrolPointInfo>();
                    // The leading name-only point is meant as "all points"; the query falls back
                    // to every door of the route when the selected point's DoorGUID is
                    // IdentityGUID.Empty.
                    control.PatrolPointList.Add(new PatrolPointInfo { Name = LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2773) });
                    foreach (var door in route.DoorList)
                    {
                        control.PatrolPointList.Add(door);
                    }
                }
            }));

        /// <summary>
        /// 巡逻点集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PatrolPointInfo> PatrolPointList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<PatrolPointInfo>)GetValue(PatrolPointListProperty); }
            set { SetValue(PatrolPointListProperty, value); }
        }
        public static readonly DependencyProperty PatrolPointListProperty =
            DependencyProperty.Register("PatrolPointList", typeof(ObservableCollection<PatrolPointInfo>), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 巡逻点
        /// </summary>
        public PatrolPointInfo SelectedPatrolPoint
        {
            get { return (PatrolPointInfo)GetValue(SelectedPatrolPointProperty); }
            set { SetValue(SelectedPatrolPointProperty, value); }
        }
        public static readonly DependencyProperty SelectedPatrolPointProperty =
            DependencyProperty.Register("SelectedPatrolPoint", typeof(PatrolPointInfo), typeof(PatrolBrushCardControl), new PropertyMetadata(null));

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }
        /// <summary>
        /// The default is computed once, when the type's static fields are initialized. On day 15
        /// at 10:30 it gives day 1 of that month at 10:30, and Loaded later resets the time to
        /// midnight.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty =
            DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(PatrolBrushCardControl), new PropertyMetadata(
                DateTime.Now.AddDays(1 - DateTime.Now.Day)));

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        /// <summary>
        /// First day of the month plus one month minus one day gives the month's last day, for
        /// example day 30 in a 30-day month. Loaded then sets the time to 23:59:59.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(PatrolBrushCardControl), new PropertyMetadata(
                DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));

        /// <summary>
        /// 查询内容
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(PatrolBrushCardControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 巡逻划卡记录集合
        /// </summary>
        public ObservableCollection<YKT.Windows.SwingCardRecord> PatrolBrushCardList
        {
            get { return (ObservableCollection<YKT.Windows.SwingCardRecord>)GetValue(PatrolBrushCardListProperty); }
            set { SetValue(PatrolBrushCardListProperty, value); }
        }
        public static readonly DependencyProperty PatrolBrushCardListProperty =
            DependencyProperty.Register("PatrolBrushCardList", typeof(ObservableCollection<YKT.Windows.SwingCardRecord>), typeof(PatrolBrushCardControl), new PropertyMetadata(null));
        #endregion


        #region 事件处理program
        /// <summary>
        /// 控件Loaded事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatrolBrushCardControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(PatrolBrushCardControl_Loaded);

            // Every list property is given an empty collection before anything binds to it, so the
            // change callbacks and the query callback have a collection to work on.
            this.PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>();
            this.PatrolPersonnelList = new ObservableCollection<YKT.Windows.PersonnelInfoRecord>();
            this.PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>();
            this.PatrolPointList = new ObservableCollection<PatrolPointInfo>();
            this.PatrolBrushCardList = new ObservableCollection<YKT.Windows.SwingCardRecord>();

            // Time parts are rebuilt so the range covers whole days, from 00:00:00 on the first
            // day to 23:59:59 on the last. Without this, records from the first day before the
            // startup time of day would fall outside the default range.
            this.BeginTime = new DateTime(this.BeginTime.Year, this.BeginTime.Month, this.BeginTime.Day, 0, 0, 0);
            this.EndTime = new DateTime(this.EndTime.Year, this.EndTime.Month, this.EndTime.Day, 23, 59, 59);
        }

        /// <summary>
        /// 查询按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            List<int> personnelIdList = new List<int>();
            List<IdentityGUID> doorGUIDList = new List<IdentityGUID>();
            // Validation happens in this order, and each failure shows a localized message and
            // stops: reversed range, range longer than 365 days, no group, no route.
            if (this.BeginTime > this.EndTime)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key842));
                return;
            }
            // TotalDays counts fractions, so a whole-month range such as day 1 00:00:00 to day 31
            // 23:59:59 is about 30.99 days and passes. A range of 365 days plus one second is
            // rejected.
            if ((this.EndTime - this.BeginTime).TotalDays > 365)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key859));
                return;
            }
            if (this.SelectedPatrolUserGroup == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2373));
                return;
            }
            if (this.SelectedRouteLine == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2374));
                return;
            }
            // No selection, or the leading entry with ID 0, queries every ID stored in the group
            // rather than only the people the personnel tree could resolve.
            if (this.SelectedPersonnel == null || this.SelectedPersonnel.ID == 0)
            {
                // The group's ID list is copied, so the query gets its own list and not the
                // group's list.
                personnelIdList = new List<int>(this.SelectedPatrolUserGroup.PersonnelList);
            }
            else
            {
                personnelIdList = new List<int>() { this.SelectedPersonnel.ID };
            }

            // The same "all or one" rule applies to doors: no point, or a point whose DoorGUID is
            // IdentityGUID.Empty, means every door on the selected route.
            if (this.SelectedPatrolPoint == null || this.SelectedPatrolPoint.DoorGUID == IdentityGUID.Empty)
            {
                // Each door on the route contributes its DoorGUID, in route order.
                doorGUIDList = this.SelectedRouteLine.DoorList.Select(c => c.DoorGUID).ToList();
            }
            else
            {
                doorGUIDList = new List<IdentityGUID>() { this.SelectedPatrolPoint.DoorGUID };
            }
            // The button stays disabled until the callback runs, which blocks a second query while
            // one is pending.
            btnSearch.IsEnabled = false;
            PatrolHelper.Single.QueryPatrolSwingCardRecord(BeginTime, EndTime, personnelIdList, doorGUIDList, (recordList) =>
            {
                btnSearch.IsEnabled = true;
                // Results replace the whole collection instead of being added to the old one, so
                // each query shows only its own records.
                this.PatrolBrushCardList = new ObservableCollection<YKT.Windows.SwingCardRecord>(recordList);
            });
        }
        #endregion
    }
}
