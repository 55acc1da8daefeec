/*
 * This page lets a user assign attendance shifts to people over a date range and then shows the
 * result. It switches between a container view and a single-person view, both held in ControlDic,
 * and each button validates the page state before it asks the user to confirm. Set and delete load
 * each chosen person's stored arrangement through YKTCmdHelper.Cmd0x0008 and change its
 * date-to-shift map in memory. The whole list is then sent back through YKTCmdHelper.Cmd0x0019. On
 * a good result code the current view is reloaded with Init(StartTime, StopTime, ...).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using System.Collections.ObjectModel;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// ArrangeTheClassesControl.xaml 的交互逻辑
    /// </summary>
    public partial class ArrangeTheClassesControl : UserControl, IAttendanceModuleControl
    {
        /// <summary>
        /// The Loaded handler is attached here but detaches itself on first run, so the page's
        /// one-time setup happens only the first time the control is shown, not on every reload.
        /// </summary>
        public ArrangeTheClassesControl()
        {
            this.InitializeComponent();

            // Both views are built once and kept for the life of the page. Switching
            // CurrentContent only swaps which instance is shown, so each view's state stays
            // between switches.
            ControlDic = new Dictionary<ObjectType, UserControl>();
            ControlDic.Add(ObjectType.Container, new ClassesToContainerControl());
            ControlDic.Add(ObjectType.Personnel, new ClassesToPersonnelControl());

            // Setup waits for Loaded instead of running in the constructor because it reads
            // perTreeCtr.Tree.FocusNode and the helper singletons, which the visual tree must have
            // in place first.
            this.Loaded += new RoutedEventHandler(ArrangeTheSchedualControl_Loaded);
        }

        #region ControlDic

        /// <summary>
        /// 工作区集合
        /// </summary>
        public Dictionary<ObjectType, UserControl> ControlDic
        {
            get;
            set;
        }

        #endregion

        #region 依赖属性

        #region PerTreeNodeList

        /// <summary>
        /// Holds a single element, the personnel tree root
        /// (PersonnelTreeHelper.Single.ServiceNode), once the tree has loaded. While it is null or
        /// empty, the set, delete and register-object buttons refuse to run.
        /// </summary>
        public static readonly DependencyProperty PerTreeNodeListProperty =
            DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(ArrangeTheClassesControl), new PropertyMetadata(null));

        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        #endregion

        #region ClassesList

        /// <summary>
        /// Shift list shown in classesListBox. Init replaces it with a new collection each time
        /// instead of clearing it in place.
        /// </summary>
        public static readonly DependencyProperty ClassesListProperty =
            DependencyProperty.Register("ClassesList", typeof(ObservableCollection<AttendanceClasses>), typeof(ArrangeTheClassesControl), new PropertyMetadata(null));

        public ObservableCollection<AttendanceClasses> ClassesList
        {
            get { return (ObservableCollection<AttendanceClasses>)GetValue(ClassesListProperty); }
            set { SetValue(ClassesListProperty, value); }
        }

        #endregion

        #region CurrentContent

        /// <summary>
        /// The view currently shown, always one of the two ControlDic instances. Every handler
        /// casts it to ISwitchControl, and some cast it to the concrete view type, to reload,
        /// filter or read checked nodes.
        /// </summary>
        public static readonly DependencyProperty CurrentContentProperty =
            DependencyProperty.Register("CurrentContent", typeof(UserControl), typeof(ArrangeTheClassesControl), new PropertyMetadata(null));

        public UserControl CurrentContent
        {
            get { return (UserControl)GetValue(CurrentContentProperty); }
            set { SetValue(CurrentContentProperty, value); }
        }

        #endregion

        #region AttendanceClassesTypeList

        /// <summary>
        /// Keys are the int values of AttendancePageType and values are localized display names.
        /// The list is filled once in the Loaded handler.
        /// </summary>
        public static readonly DependencyProperty AttendanceClassesTypeListProperty =
            DependencyProperty.Register("AttendanceClassesTypeList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(ArrangeTheClassesControl), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<int, string>> AttendanceClassesTypeList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(AttendanceClassesTypeListProperty); }
            set { SetValue(AttendanceClassesTypeListProperty, value); }
        }

        #endregion

        #region SelectedAttendanceClassesType

        /// <summary>
        /// Defaults to 0. It is bound from the view and never read in this class.
        /// </summary>
        public static readonly DependencyProperty SelectedAttendanceClassesTypeProperty =
            DependencyProperty.Register("SelectedAttendanceClassesType", typeof(int), typeof(ArrangeTheClassesControl), new PropertyMetadata(0));

        public int SelectedAttendanceClassesType
        {
            get { return (int)GetValue(SelectedAttendanceClassesTypeProperty); }
            set { SetValue(SelectedAttendanceClassesTypeProperty, value); }
        }

        #endregion

        #region BeginTime

        /// <summary>
        /// The default is computed once, when the static field is initialized, as the first day of
        /// the current month with the current time of day. For example, on the 15th at 10:30,
        /// AddDays(1 - 15) gives the 1st at 10:30. The Loaded handler trims the time to midnight.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty =
            DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(ArrangeTheClassesControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));

        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        #endregion

        #region EndTime

        /// <summary>
        /// Default is the last day of the current month: the first of the month, plus one month,
        /// minus one day. It keeps the time of day of the moment the static field was initialized
        /// until the Loaded handler zeroes it.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(ArrangeTheClassesControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        #endregion

        #region StartTime

        /// <summary>
        /// Start of the viewing range passed to ISwitchControl.Init. It defaults to the first of
        /// the current month at 00:00:00. Unlike BeginTime, it does not set which dates get
        /// written.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime", typeof(DateTime), typeof(ArrangeTheClassesControl),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).Date, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
            }));

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        #endregion

        #region StopTime

        /// <summary>
        /// Defaults to one second before the next month begins, so StartTime..StopTime covers the
        /// whole current month. For a 31-day month that is the 1st at 00:00:00 through the 31st at
        /// 23:59:59.
        /// </summary>
        public static readonly DependencyProperty StopTimeProperty =
            DependencyProperty.Register("StopTime", typeof(DateTime), typeof(ArrangeTheClassesControl),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1), (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {

            }));

        public DateTime StopTime
        {
            get { return (DateTime)GetValue(StopTimeProperty); }
            set { SetValue(StopTimeProperty, value); }
        }

        #endregion

        #region UseUseAttendance

        /// <summary>
        /// Defaults to true. Its only use here is being passed to EditAttendanceClassesDialog.
        /// </summary>
        public static readonly DependencyProperty UseUseAttendanceProperty =
            DependencyProperty.Register("UseUseAttendance", typeof(bool), typeof(ArrangeTheClassesControl), new PropertyMetadata(true));

        public bool UseUseAttendance
        {
            get { return (bool)GetValue(UseUseAttendanceProperty); }
            set { SetValue(UseUseAttendanceProperty, value); }
        }

        #endregion

        #endregion

        #region Function

        /// <summary>
        /// Runs one time only. It normalizes the edit range, fills the page-type list, hooks the
        /// shift-change and tree-loaded events, and shows the container view for the tree's focused
        /// node.
        /// </summary>
        private void ArrangeTheSchedualControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching here keeps the event subscriptions below from being added again if the
            // control is unloaded and loaded again.
            this.Loaded -= new RoutedEventHandler(ArrangeTheSchedualControl_Loaded);

            // Only the date parts are kept, so each day stepped through by the set and delete
            // loops falls at midnight. Those loops start from BeginTime and add whole days.
            this.BeginTime = new DateTime(this.BeginTime.Year,this.BeginTime.Month,this.BeginTime.Day,0,0,0);
            this.EndTime = new DateTime(this.EndTime.Year, this.EndTime.Month, this.EndTime.Day, 0, 0, 0);

            // An empty list is set first so the list box has a collection to bind to before Init
            // fills it from the shift dictionary.
            this.ClassesList = new ObservableCollection<AttendanceClasses>();

            this.AttendanceClassesTypeList = new ObservableCollection<KeyValuePair<int, string>>();
            // The three entries go in this order and stay fixed afterwards. Only the display text
            // comes from the language resources.
            this.AttendanceClassesTypeList.Add(new KeyValuePair<int, string>((int)AttendancePageType.General, LanguageManager.GetString(CommKey.Comm_Key1857)));
            this.AttendanceClassesTypeList.Add(new KeyValuePair<int, string>((int)AttendancePageType.FirstInLastOut, LanguageManager.GetString(CommKey.Comm_Key1858)));
            this.AttendanceClassesTypeList.Add(new KeyValuePair<int, string>((int)AttendancePageType.Status, LanguageManager.GetString(CommKey.Comm_Key1859)));

            // Each time the shared shift data changes, Init runs again and rebuilds ClassesList
            // from AttendanceClassesHelper.Single.ClassesDic.
            AttendanceClassesHelper.Single.ClassesChanged += new EventHandler((o,ex) => {
                Init();
            });

            //加载组织机构数据
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The root is wrapped in a one-item collection because the tree control binds to a
                // list of nodes. The same handler serves both the later EndLoading event and the
                // immediate call below.
                EventHandler perTreeLoaded = new EventHandler((o, ex) =>
                {
                    this.PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>()
                    {
                        PersonnelTreeHelper.Single.ServiceNode
                    });
                });
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The tree may have been read before this page was first shown.
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }
            }

            // The container view is the starting view. It is handed the tree's focused node so it
            // knows which container to show.
            this.CurrentContent = ControlDic[ObjectType.Container];

            (this.CurrentContent as ClassesToContainerControl).ContainerNode = this.perTreeCtr.Tree.FocusNode;
        }

        /// <summary>
        /// Reloads the current view whenever the year selector changes, as long as StartTime is not
        /// after StopTime. An empty callback is passed because nothing has to run after the reload.
        /// </summary>
        private void year_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.CurrentContent != null)
            {
                // An inverted range is reported to the user instead of being passed to the view.
                if (this.StartTime <= this.StopTime)
                {
                    (this.CurrentContent as ISwitchControl).Init(StartTime, StopTime, () => { });
                }
                else MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key839));
            }
        }

        /// <summary>
        /// 选中节点改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PersonnelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Same check and reload as the year selector, but it leaves early when no view is set
            // yet.
            if (this.CurrentContent == null) return;
            if (this.StartTime <= this.StopTime)
            {
                (this.CurrentContent as ISwitchControl).Init(StartTime, StopTime, () => { });
            }
            else MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key839));
        }

        /// <summary>
        /// 过滤人员和容器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFilterPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // Collects every attendance-enabled person under the checked tree nodes and lets the
            // user narrow them in FilterPersonnelDialog. It then picks the view to match the
            // choice and filters it by the chosen IDs.
            if (this.CurrentContent != null)
            {
                List<BaseViewNode> tmpList = new List<BaseViewNode>();
                List<BaseViewNode> nodeList = new List<BaseViewNode>();
                // Walks the whole tree from the service root. The root itself is skipped even when
                // checked, and the personnel found under each checked node are added to nodeList.
                // A person under two checked nodes can therefore be added twice.
                PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, (getNode) =>
                {
                    if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Service && getNode.IsChecked)
                    {
                        var list = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);
                        if (list != null) nodeList.AddRange(list);
                    }
                });

                if (nodeList != null)
                {
                    nodeList.ForEach(getNode =>
                    {
                        // Only people with UseAttendance set are offered in the dialog. If none
                        // remain, the user is told instead and no dialog opens.
                        if ((getNode.ObjectInfo as Personnel).UseAttendance)
                        {
                            tmpList.Add(getNode);
                        }
                    });

                    if (tmpList.Count > 0)
                    {
                        FilterPersonnelDialog dialog = new FilterPersonnelDialog(tmpList);
                        dialog.ShowDialog((resultArgs) =>
                        {
                            if (resultArgs.DialogResult == DialogResultEx.OK)
                            {
                                var lists = dialog.CacheList.FindAll(c => c.IsChecked);
                                // Exactly one checked person switches to the single-person view
                                // for that node. Zero or several fall back to the container view.
                                // Filter is given to Init as its completion callback instead of
                                // being called directly, so the ID filter runs whenever Init
                                // invokes that callback.
                                if (lists.Count == 1)
                                {
                                    this.CurrentContent = ControlDic[ObjectType.Personnel];
                                    (this.CurrentContent as ClassesToPersonnelControl).PersonnelNode = lists[0];
                                }
                                else
                                {
                                    this.CurrentContent = ControlDic[ObjectType.Container];
                                }
                                (this.CurrentContent as ISwitchControl).Init(StartTime, StopTime, () =>
                                {
                                    (this.CurrentContent as ISwitchControl).Filter(lists.Select(c => c.Identity.ID).ToList());
                                });
                            }

                        });
                    }
                    else MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key827));
                }
            }
        }

        /// <summary>
        /// 设置班次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetClasses_Click(object sender, RoutedEventArgs e)
        {

            // The privilege check runs first, with the flag set to true. Then the checks run in
            // order: view present, shift selected, tree loaded, Begin not after End, edit span at
            // most 365 days, view range not inverted. The first failing check shows its message
            // and stops.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
            {
                if (this.CurrentContent == null) return;
                if (this.classesListBox.SelectedItem == null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key840));
                    return;
                }
                // A null root or empty PerTreeNodeList means the personnel tree has not finished
                // loading, since PerTreeNodeList is only filled by the tree-loaded handler.
                if (PersonnelTreeHelper.Single.ServiceNode == null || PerTreeNodeList == null || PerTreeNodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key841));
                    return;
                }
                if (this.BeginTime > this.EndTime)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                    return;
                }
                // Because both ends sit at midnight, a span of exactly 365 days still passes and
                // writes 366 dates inclusive. One more day is rejected.
                if ((this.EndTime - this.BeginTime).TotalDays > 365)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key837));
                    return;
                }
                if (this.StartTime > this.StopTime)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key839));
                    return;
                }
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key843),
                   MessageBoxButtons.YesNO, (dualogResult) =>
                   {
                       if (dualogResult == DialogResultEx.Yes)
                       {
                           string query = string.Empty;
                           string ids = string.Empty;
                           // The edit range is stepped one day at a time from BeginTime up to and
                           // including EndTime. Equal Begin and End yield one date.
                           var cTime = this.BeginTime;
                           List<AttendanceArrange> m_AttendanceArrangeList = new List<AttendanceArrange>();
                           Dictionary<int, HashSet<DateTime>> arrangeDic = new Dictionary<int, HashSet<DateTime>>();
                           var datelist = new HashSet<DateTime>();

                           List<BaseViewNode> setPersonnelList = new List<BaseViewNode>();

                           while (cTime <= this.EndTime)
                           {
                               datelist.Add(cTime);
                               cTime = cTime.AddDays(1);
                           }

                           // The targets are the nodes checked in the current view, not in the
                           // personnel tree. The filter below then drops unchecked nodes and
                           // people with UseAttendance off.
                           var nodeList = (this.CurrentContent as ISwitchControl).GetCheckedNodes();

                           if (nodeList == null || nodeList.Count == 0)
                           {
                               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1914));
                               return;
                           }

                           nodeList.ForEach(getNode =>
                           {
                               if (getNode.IsChecked && (getNode.ObjectInfo as Personnel).UseAttendance)
                               {
                                   setPersonnelList.Add(getNode);
                               }
                           });
                           if (setPersonnelList.Count == 0)
                           {
                               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1914));
                               return;
                           }

                           // Builds a comma-separated ID list and trims the trailing comma. IDs 5
                           // and 9 give "5,9," and then "5,9". The Substring is only reached after
                           // the empty-list check above, so the string is never empty here.
                           setPersonnelList.ForEach(c =>
                           {
                               ids += string.Format("{0},", c.Identity.ID);
                           });

                           ids = ids.Substring(0, ids.Length - 1);
                           query = string.Format("SELECT PersonnelID,Data FROM AttendanceArrange WHERE PersonnelID IN ({0})", ids);

                           // Cmd0x0008 runs the query and hands the resulting DataTable to this
                           // callback. All later work, including the save, happens inside it.
                           YKTCmdHelper.Cmd0x0008(dataTable =>
                           {
                               foreach (DataRow row in dataTable.Rows)
                               {
                                   int index = 0;
                                   var id = Selnetix.Comm.Helper.DBHelper.GetData<int>(row[0]);
                                   var data = Selnetix.Comm.Helper.DBHelper.GetData<byte[]>(row[1]);
                                   AttendanceArrange meta = new AttendanceArrange();
                                   // Each row's Data blob is decoded into a new AttendanceArrange,
                                   // starting at offset 0. The PersonnelID column value read into
                                   // id is not used afterwards.
                                   meta.Read(data, ref index);
                                   m_AttendanceArrangeList.Add(meta);
                               }

                               if (m_AttendanceArrangeList.Count > 0)
                               {
                                   setPersonnelList.ForEach((perNode) =>
                                   {
                                       var personnel = perNode.ObjectInfo as Personnel;
                                       var classes = this.classesListBox.SelectedItem as AttendanceClasses;
                                       // Matching is done by PersonnelID from the decoded blob. A
                                       // person with no stored row is skipped, so their schedule
                                       // is left as it is.
                                       var arrange = m_AttendanceArrangeList.Find(c => c.PersonnelID == personnel.ID);
                                       if (arrange == null) return;
                                       // For each day in the edit range, shift ID 1 removes that
                                       // day's entry. Any other ID adds or overwrites it. For
                                       // example, with the selected ID 3, an empty day gets 3, a
                                       // day holding 4 becomes 3, and picking ID 1 instead would
                                       // delete both.
                                       for (DateTime date = this.BeginTime; date <= this.EndTime; date = date.AddDays(1))
                                       {
                                           if (!arrange.ArrangeClassesDic.ContainsKey(date))
                                           {
                                               if (classes.ID != 1)
                                               {
                                                   //组织结构的人员里没有这个日期的班次，而且要设置的班次不是“无班次”
                                                   arrange.ArrangeClassesDic.Add(date, classes.ID);
                                               }
                                           }
                                           else
                                           {
                                               if (classes.ID == 1)
                                               {
                                                   //组织结构的人员里有这个日期的班次，而且要设置的班次是“无班次”
                                                   arrange.ArrangeClassesDic.Remove(date);
                                               }
                                               else
                                               {
                                                   //组织结构的人员里有这个日期的班次，而且要设置的班次不是“无班次”
                                                   arrange.ArrangeClassesDic[date] = classes.ID;
                                               }
                                           }
                                           // Every day in the range is taken off the exclusion
                                           // list, whatever branch ran above, so the new setting
                                           // is not masked by an earlier delete.
                                           arrange.EncludeArrangeClassesList.Remove(date);
                                       }
                                       // Each changed arrangement is passed to
                                       // AttendanceArrangeHelper.Single.Update. The whole list is
                                       // then sent to Cmd0x0019 below.
                                       AttendanceArrangeHelper.Single.Update(arrange);
                                   });

                                   // Cmd0x0019 receives every decoded arrangement, including rows
                                   // whose people were not in the target list. The view is
                                   // reloaded only on an OK result code; a failure shows the
                                   // localized result code inside the error message.
                                   YKTCmdHelper.Cmd0x0019((ResultCode) =>
                                   {
                                       if (ResultCode.IsOK())
                                       {
                                           (this.CurrentContent as ISwitchControl).Init(StartTime, StopTime, () => { });
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                                       }
                                       else MessageBoxEx.ShowDialog(string.Format(
                                         LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(ResultCode)));
                                   },
                                                 m_AttendanceArrangeList);

                               }
                               else
                               {
                                   //后台数据库中找不到这些人员时提示
                                   MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key844));
                               }
                           },
                           query);
                       }
                   });
            }
        }

        /// <summary>
        /// 删除班次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteClasses_Click(object sender, RoutedEventArgs e)
        {
            // Same checks as setting shifts, except there is no CurrentContent check at the start.
            // The targets also come from a different place, described below.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Delete, true))
            {
                if (this.classesListBox.SelectedItem == null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key840));
                    return;
                }
                if (PersonnelTreeHelper.Single.ServiceNode == null || PerTreeNodeList == null || PerTreeNodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key841));
                    return;
                }
                if (this.BeginTime > this.EndTime)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                    return;
                }
                if ((this.EndTime - this.BeginTime).TotalDays > 365)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key837));
                    return;
                }
                if (this.StartTime > this.StopTime)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key839));
                    return;
                }
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key845),
                  MessageBoxButtons.YesNO, (dualogResult) =>
                  {
                      if (dualogResult == DialogResultEx.Yes)
                      {
                          string query = string.Empty;
                          string ids = string.Empty;
                          var cTime = this.BeginTime;
                          List<AttendanceArrange> m_AttendanceArrangeList = new List<AttendanceArrange>();
                          Dictionary<int, HashSet<DateTime>> arrangeDic = new Dictionary<int, HashSet<DateTime>>();
                          var datelist = new HashSet<DateTime>();

                          List<BaseViewNode> setPersonnelList = new List<BaseViewNode>();

                          while (cTime <= this.EndTime)
                          {
                              datelist.Add(cTime);
                              cTime = cTime.AddDays(1);
                          }

                          // Deletion targets the checked people under the personnel tree's focused
                          // node, not the nodes checked in the current view as setting shifts
                          // does.
                          var nodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(this.perTreeCtr.Tree.FocusNode, ObjectType.Personnel, true);
                          nodeList.ForEach(getNode =>
                          {
                              if (getNode.IsChecked && (getNode.ObjectInfo as Personnel).UseAttendance)
                              {
                                  setPersonnelList.Add(getNode);
                              }
                          });
                          if (setPersonnelList.Count == 0)
                          {
                              MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1914));
                              return;
                          }
                          setPersonnelList.ForEach(c =>
                          {
                              ids += string.Format("{0},", c.Identity.ID);
                          });

                          ids = ids.Substring(0, ids.Length - 1);
                          query = string.Format("SELECT PersonnelID,Data FROM AttendanceArrange WHERE PersonnelID IN ({0})", ids);

                          YKTCmdHelper.Cmd0x0008(dataTable =>
                          {
                              foreach (DataRow row in dataTable.Rows)
                              {
                                  int index = 0;
                                  var id = Selnetix.Comm.Helper.DBHelper.GetData<int>(row[0]);
                                  var data = Selnetix.Comm.Helper.DBHelper.GetData<byte[]>(row[1]);
                                  AttendanceArrange meta = new AttendanceArrange();
                                  meta.Read(data, ref index);
                                  m_AttendanceArrangeList.Add(meta);
                              }

                              if (m_AttendanceArrangeList.Count > 0)
                              {
                                  setPersonnelList.ForEach((perNode) =>
                                  {
                                      var personnel = perNode.ObjectInfo as Personnel;
                                      var classes = this.classesListBox.SelectedItem as AttendanceClasses;
                                      var arrange = m_AttendanceArrangeList.Find(c => c.PersonnelID == personnel.ID);
                                      if (arrange == null) return;
                                      for (DateTime date = this.BeginTime; date <= this.EndTime; date = date.AddDays(1))
                                      {
                                          // A day is cleared only when it holds the selected
                                          // shift. If shift 3 is selected, a day with 3 is removed
                                          // and a day with 4 is kept.
                                          if (arrange.ArrangeClassesDic.ContainsKey(date) && arrange.ArrangeClassesDic[date] == classes.ID)
                                          {
                                              //删除的班次是下拉框所对应的班次时，才会去删除，而且是从组织结构的人员中查找
                                              arrange.ArrangeClassesDic.Remove(date);
                                              // The cleared day is recorded on the exclusion list.
                                              // Setting a shift on that day later takes it off
                                              // again.
                                              arrange.EncludeArrangeClassesList.Add(date);
                                          }
                                      }
                                  });

                                  // All decoded arrangements are sent back together. On an OK
                                  // result code the current view is reloaded with the view range,
                                  // and any other code is shown to the user.
                                  YKTCmdHelper.Cmd0x0019((ResultCode) =>
                                  {
                                      if (ResultCode.IsOK())
                                      {
                                          (this.CurrentContent as ISwitchControl).Init(StartTime, StopTime, () => { });
                                          MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                                      }
                                      else MessageBoxEx.ShowDialog(string.Format(
                                        LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(ResultCode)));
                                  },
                                                m_AttendanceArrangeList);

                              }
                              else
                              {
                                  //后台数据库中找不到这些人员时提示
                                  MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key844));
                              }
                          },
                          query);
                      }
                  });
            }
        }

        /// <summary>
        /// 设置异常的班次对应的时段的登记对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetClassesObj_Click(object sender, RoutedEventArgs e)
        {
            // Checks the Modify privilege, then that a view, a shift and the tree are all present.
            // It then gathers the attendance-enabled checked people from the current view and,
            // after a yes, opens the edit dialog for that shift.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
            {
                if (this.CurrentContent == null) return;
                if (this.classesListBox.SelectedItem == null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key840));
                    return;
                }
                if (PersonnelTreeHelper.Single.ServiceNode == null || PerTreeNodeList == null || PerTreeNodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key841));
                    return;
                }

                // An empty or null result from GetCheckedNodes and a result with no qualifying
                // people both show the same message.
                List<BaseViewNode> perNodeList = new List<BaseViewNode>();
                var nodeList = (this.CurrentContent as ISwitchControl).GetCheckedNodes();
                if (nodeList == null || nodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1915));
                    return;
                }
                nodeList.ForEach(getNode =>
                {
                    if (getNode.IsChecked && (getNode.ObjectInfo as Personnel).UseAttendance)
                    {
                        perNodeList.Add(getNode);
                    }
                });
                if (perNodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1915));
                    return;
                }
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1916),
                        MessageBoxButtons.YesNO, (dualogResult) =>
                        {
                            if (dualogResult == DialogResultEx.Yes)
                            {
                                var classes = this.classesListBox.SelectedItem as AttendanceClasses;
                                // The dialog gets the filtered people, the selected shift's ID and
                                // the UseUseAttendance flag. ShowDialog is passed null, so this
                                // page does nothing when it closes.
                                EditAttendanceClassesDialog exDialog = new EditAttendanceClassesDialog(perNodeList, classes.ID, this.UseUseAttendance);
                                exDialog.ShowDialog(null);
                            }
                        });
            }
        }

        #endregion

        #region IAttendanceModuleControl 成员

        /// <summary>
        /// 当前模块类型
        /// </summary>
        public AttendanceModuleType CurrentModuleType
        {
            // Fixed value that identifies this page as the shift-arrangement module.
            get { return AttendanceModuleType.ArrangeTheClasses; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Called again each time the shift data changes, through the subscription made in the
            // Loaded handler. It rebuilds the shift list from the shared dictionary.
            var dicList = AttendanceClassesHelper.Single.ClassesDic;

            // Each call adds another subscription. Dispose removes the handler from the tree's
            // SelectedItemChanged event.
            this.perTreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(PersonnelTree_SelectedItemChanged);
            // Puts the tree root in single-selection mode. Nothing is done if the tree has not
            // been built yet.
            if (PersonnelTreeHelper.Single.ServiceNode != null)
                PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
            // A new collection is assigned instead of clearing the old one, so bindings pick up
            // the change through the dependency property. Shifts are added in the dictionary's
            // enumeration order, and a null or empty dictionary leaves the list empty.
            this.ClassesList = new ObservableCollection<AttendanceClasses>();
            if (dicList != null && dicList.Count > 0)
            {
                dicList.ToList().ForEach(c =>
                {
                    this.ClassesList.Add(c.Value);
                });
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Detaches the tree selection handler that Init attaches.
            this.perTreeCtr.Tree.SelectedItemChanged -= PersonnelTree_SelectedItemChanged;
        }

        #endregion
    }
}
