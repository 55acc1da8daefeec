/*
 * Builds a day-by-day patrol report for one patrol plan, user group and person, or the whole
 * group, over a date range. Loaded creates the empty collections and stretches the range to whole
 * days, and Init fills the group and plan lists from PatrolHelper.Single. Picking a plan cuts the
 * group list down to that plan's group and selects it. That selection's callback then refills the
 * personnel list, headed by an "all" entry. The query button checks the inputs, chains two
 * asynchronous queries and makes one PatrolBOMRecord per day, while gather and export open dialogs
 * over chosen devices or over the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using Selnetix.YKT.Windows;

namespace Selnetix.PatrolManager
{
    public partial class PatrolBOMControl : UserControl,IPatrolModuleControl
    {
        public PatrolBOMControl()
        {
            InitializeComponent();
            // The handler removes itself on its first run, so the collections are created and the
            // range adjusted only once, even if the control is loaded again.
            this.Loaded += PatrolBrushCardControl_Loaded;
        }

        #region IPatrolModuleControl 成员

        public PatrolModuleType CurrentModuleType
        {
            get { return PatrolModuleType.PatrolBOM; }
        }

        public void Init()
        {
            // The constructor copies each list into a new collection, so the later Clear calls in
            // the plan callback leave PatrolHelper's own lists untouched; the group and plan
            // objects themselves are shared.
            PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList);
            PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
        }

        public void Dispose()
        {

        }

        #endregion

        public static readonly DependencyProperty PatrolUserGroupListProperty = DependencyProperty.Register("PatrolUserGroupList", typeof(ObservableCollection<PatrolUserGroup>), typeof(PatrolBOMControl), new PropertyMetadata(null));

        public ObservableCollection<PatrolUserGroup> PatrolUserGroupList
        {
            get { return (ObservableCollection<PatrolUserGroup>)GetValue(PatrolUserGroupListProperty); }
            set { SetValue(PatrolUserGroupListProperty, value); }
        }

        /// <summary>
        /// When a non-null group is selected, the callback rebuilds PatrolPersonnelList. It clears
        /// the list, adds a record named by a localized string as the first entry, then adds one
        /// record per member ID. Selecting null leaves the list as it was. The query treats a null
        /// selection or an ID of 0 as "the whole group".
        /// </summary>
        public static readonly DependencyProperty SelectedPatrolUserGroupProperty = DependencyProperty.Register("SelectedPatrolUserGroup", typeof(PatrolUserGroup), typeof(PatrolBOMControl), new PropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
       {
           PatrolBOMControl self = o as PatrolBOMControl;
           if (e.NewValue != null && e.NewValue is PatrolUserGroup)
           {
               PatrolUserGroup patrolUserGroup = e.NewValue as PatrolUserGroup;
               self.PatrolPersonnelList.Clear();
               PersonnelInfoRecord recordAll = new PersonnelInfoRecord();
               recordAll.Name = LanguageManager.GetString(CommKey.Comm_Key2773);
               self.PatrolPersonnelList.Add(recordAll);
               // IDs that PersonnelTreeHelper cannot resolve to a node are skipped, so the list
               // can hold fewer people than the group.
               foreach (int personnelID in patrolUserGroup.PersonnelList)
               {
                   BaseViewNode node = PersonnelTreeHelper.Single.GetNode(personnelID);
                   if (node != null)
                   {
                       PersonnelInfoRecord record = PersonnelInfoRecord.ConvertToPersonnelInfo(node);
                       self.PatrolPersonnelList.Add(record);
                   }
               }
           }
       })));

        public PatrolUserGroup SelectedPatrolUserGroup
        {
            get { return (PatrolUserGroup)GetValue(SelectedPatrolUserGroupProperty); }
            set { SetValue(SelectedPatrolUserGroupProperty, value); }
        }

        public static readonly DependencyProperty PatrolPersonnelListProperty = DependencyProperty.Register("PatrolPersonnelList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(PatrolBOMControl), new PropertyMetadata(null));

        public ObservableCollection<PersonnelInfoRecord> PatrolPersonnelList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PatrolPersonnelListProperty); }
            set { SetValue(PatrolPersonnelListProperty, value); }
        }

        public static readonly DependencyProperty SelectedPersonnelProperty = DependencyProperty.Register("SelectedPersonnel", typeof(PersonnelInfoRecord), typeof(PatrolBOMControl), new PropertyMetadata(null));

        public PersonnelInfoRecord SelectedPersonnel
        {
            get { return (PersonnelInfoRecord)GetValue(SelectedPersonnelProperty); }
            set { SetValue(SelectedPersonnelProperty, value); }
        }

        /// <summary>
        /// A metadata default is evaluated once, when the type's static fields are set up, so this
        /// is the date on which the type was first used, not each instance's creation date.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(System.DateTime), typeof(PatrolBOMControl), new PropertyMetadata(DateTime.Now.Date));

        public System.DateTime BeginTime
        {
            get { return (System.DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        /// <summary>
        /// Gives the last day of the current month, for example 14 March: AddDays(1 - 14) gives 1
        /// March, AddMonths(1) gives 1 April, and AddDays(-1) gives 31 March. Like BeginTime, this
        /// is computed once per type and keeps the current time of day until Loaded resets it.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(System.DateTime), typeof(PatrolBOMControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));

        public System.DateTime EndTime
        {
            get { return (System.DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(PatrolBOMControl), new PropertyMetadata(string.Empty));

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly DependencyProperty PatrolBrushCardListProperty = DependencyProperty.Register("PatrolBrushCardList", typeof(ObservableCollection<PatrolBOMRecord>), typeof(PatrolBOMControl), new PropertyMetadata(null));

        public ObservableCollection<PatrolBOMRecord> PatrolBrushCardList
        {
            get { return (ObservableCollection<PatrolBOMRecord>)GetValue(PatrolBrushCardListProperty); }
            set { SetValue(PatrolBrushCardListProperty, value); }
        }

        public static readonly DependencyProperty PatrolPlanListProperty = DependencyProperty.Register("PatrolPlanList", typeof(ObservableCollection<PatrolPlan>), typeof(PatrolBOMControl), new PropertyMetadata(null));

        public ObservableCollection<PatrolPlan> PatrolPlanList
        {
            get { return (ObservableCollection<PatrolPlan>)GetValue(PatrolPlanListProperty); }
            set { SetValue(PatrolPlanListProperty, value); }
        }

        /// <summary>
        /// A plan whose UserGroup is non-zero replaces the group list with just that group and
        /// selects it, which runs the group callback and fills the personnel lists. If no group
        /// matches, both lists are left empty. A plan with UserGroup 0 changes nothing.
        /// </summary>
        public static readonly DependencyProperty SelectedPatrolPlanProperty = DependencyProperty.Register("SelectedPatrolPlan", typeof(PatrolPlan), typeof(PatrolBOMControl), new PropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
         {
             PatrolBOMControl self = o as PatrolBOMControl;
             if (e.NewValue != null && e.NewValue is PatrolPlan)
             {
                 PatrolPlan newPlan = e.NewValue as PatrolPlan;
                 if (newPlan.UserGroup != 0)
                 {
                     self.PatrolUserGroupList.Clear();
                     self.PatrolPersonnelList.Clear();
                     List<PatrolUserGroup> patrolUserGroupList = PatrolHelper.Single.PatrolUserGroupList;
                     PatrolUserGroup group = patrolUserGroupList.Find(c => c.ID == newPlan.UserGroup);
                     if (group != null)
                     {
                         self.PatrolUserGroupList.Add(group);
                         self.SelectedPatrolUserGroup = group;
                     }
                 }
             }
         })));

        public PatrolPlan SelectedPatrolPlan
        {
            get { return (PatrolPlan)GetValue(SelectedPatrolPlanProperty); }
            set { SetValue(SelectedPatrolPlanProperty, value); }
        }


        public static readonly DependencyProperty UseLeaveOutProperty = DependencyProperty.Register("UseLeaveOut", typeof(bool), typeof(PatrolBOMControl), new PropertyMetadata(false));

        public bool UseLeaveOut
        {
            get { return (bool)GetValue(UseLeaveOutProperty); }
            set { SetValue(UseLeaveOutProperty, value); }
        }

         /// <summary>
         /// Creating new collections here replaces any earlier ones, including the group list Init
         /// may have filled. Begin is moved to midnight and End to 23:59:59, so both end days are
         /// covered in full.
         /// </summary>
         private void PatrolBrushCardControl_Loaded(object sender, RoutedEventArgs e)
         {
             this.Loaded -= PatrolBrushCardControl_Loaded;
             PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>();
             PatrolPersonnelList = new ObservableCollection<PersonnelInfoRecord>();
             PatrolBrushCardList = new ObservableCollection<PatrolBOMRecord>();
             BeginTime = new DateTime(BeginTime.Year, BeginTime.Month, BeginTime.Day, 0, 0, 0);
             EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 23, 59, 59);
         }

         private void btnQuery_Click(object sender, RoutedEventArgs e)
         {
             List<int> PersonIDList = new List<int>();
             List<IdentityGUID> RouteLineDoorIDList = new List<IdentityGUID>();
             // The checks run in order: start not after end, span of at most 365 days, a group
             // chosen, then a plan chosen. Each failure shows a localized message and stops the
             // query.
             if (BeginTime > EndTime)
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                 return;
             }
             // With whole-day bounds, 1 January 00:00 to 31 December 23:59:59 in a non-leap year
             // is about 364.99 days, so a full calendar year passes this check.
             if ((EndTime - BeginTime).TotalDays > 365)
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key859));
                 return;
             }
             if (SelectedPatrolUserGroup == null)
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2373));
                 return;
             }
             if (SelectedPatrolPlan == null)
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2774));
                 return;
             }
             // No person chosen, or the ID-0 entry chosen, queries every member ID in the group;
             // otherwise only that one person is queried.
             if (SelectedPersonnel == null || SelectedPersonnel.ID == 0)
             {
                 PersonIDList = new List<int>(SelectedPatrolUserGroup.PersonnelList);
             }
             else
             {
                 PersonIDList = new List<int>() { SelectedPersonnel.ID };
             }
             RouteLineDoorIDList = PatrolHelper.Single.GetRouteLineDoorListByPlan(SelectedPatrolPlan).ToList();
             // The button stays disabled until the inner sign-in callback turns it back on, which
             // prevents overlapping queries.
             this.btnSearch.IsEnabled = false;
             // Swing-card records are queried first, filtered by the people and the plan's doors.
             // Inside that callback, sign-in records are then queried for the same range only, and
             // results are built once both sets are in hand.
             PatrolHelper.Single.QueryPatrolSwingCardRecord(BeginTime, EndTime, PersonIDList, RouteLineDoorIDList, recordList =>
             {
                 PatrolHelper.Single.QueryPatrolSignIn(BeginTime, EndTime, resultSignCardLIst =>
                 {
                     this.btnSearch.IsEnabled = true;
                     // A new collection is assigned instead of clearing the old one, so bindings
                     // pick up the whole new result at once.
                     PatrolBrushCardList = new ObservableCollection<PatrolBOMRecord>();
                     // Steps one day at a time from the start. For 1 March 00:00 to 3 March
                     // 23:59:59, records are made for 1, 2 and 3 March, and 4 March 00:00 ends the
                     // loop.
                     for (DateTime beginTime = BeginTime; beginTime <= EndTime; beginTime = beginTime.AddDays(1))
                     {
                         PatrolBOMRecord record = new PatrolBOMRecord(beginTime, SelectedPatrolPlan, recordList, resultSignCardLIst, UseLeaveOut);
                         // With UseLeaveOut set, every day is kept, even one without details;
                         // otherwise days whose PatrolDetailRecord is empty are dropped.
                         if (UseLeaveOut || record.PatrolDetailRecord.Count != 0)
                         {
                             PatrolBrushCardList.Add(record);
                         }
                     }
                 });
             });
         }

         /// <summary>
         /// Opens a multi-select device tree. On OK with at least one selected node, it gathers the
         /// checked devices and shows GatherRecordDialog for them, possibly with an empty list if
         /// none were checked.
         /// </summary>
         private void btnGather_Click(object sender, RoutedEventArgs e)
         {
             SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, CustomControl.SelectedMode.Multi);
             dialog.ShowDialog((dialogResultArgs) =>
             {
                 Dictionary<IdentityGUID, BaseViewNode> deviceDict = new Dictionary<IdentityGUID, BaseViewNode>();
                 if (dialogResultArgs.DialogResult == CustomControl.DialogResultEx.OK)
                 {
                     if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                     {
                         foreach (SelectedNodeRecord selectedRecord in dialog.SelectedTreeNodeList)
                         {
                             IdentityGUID identity = selectedRecord.Node.Identity;
                             // A checked door adds its parent network device; a checked
                             // device node adds itself. The dictionary keys by
                             // identity, so a device reached through several doors is collected
                             // once.
                             if (BaseObject.IsSubclassOf(identity.TypeID, ObjectType.Door))
                             {
                                 // A door counts only if it is checked and its parent node holds
                                 // an MJNetDevice; the ContainsKey check prevents a duplicate-key
                                 // exception from Add.
                                 if (selectedRecord.Node.Parent != null && selectedRecord.Node.Parent.ObjectInfo != null && selectedRecord.Node.Parent.ObjectInfo is MJNetDevice && selectedRecord.IsChecked && !deviceDict.ContainsKey(selectedRecord.Node.Parent.ObjectInfo.Identity))
                                 {
                                     deviceDict.Add(selectedRecord.Node.Parent.ObjectInfo.Identity, selectedRecord.Node.Parent);
                                 }
                             }
                             else if (BaseObject.IsSubclassOf(selectedRecord.Node.Identity.TypeID, ObjectType.Device))
                             {
                                 if (selectedRecord.IsChecked && !deviceDict.ContainsKey(selectedRecord.Node.ObjectInfo.Identity))
                                 {
                                     deviceDict.Add(selectedRecord.Node.ObjectInfo.Identity, selectedRecord.Node);
                                 }
                             }
                         }

                         GatherRecordDialog resultDialog = new GatherRecordDialog(deviceDict.Values.ToList());
                         resultDialog.ShowDialog(null);
                     }
                 }
             });
         }

         private void btnExport_Click(object sender, RoutedEventArgs e)
         {
             if (PatrolBrushCardList != null && PatrolBrushCardList.Count > 0)
             {
                 // ToList passes the dialog a separate list of the current records, so replacing
                 // PatrolBrushCardList later does not change what is exported.
                 ExportPatrolRecordDialog dialog = new ExportPatrolRecordDialog(PatrolBrushCardList.ToList());
                 dialog.ShowDialog(null);
             }
             else
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2790));
             }
         }
       


    }
}
