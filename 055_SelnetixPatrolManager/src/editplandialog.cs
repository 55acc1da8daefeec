/*
 * Lets the user create or edit a patrol plan: a name, a patrol user group, a remark and a list of
 * route-line entries, each with a start time and a computed end time. The constructor creates
 * empty collections, then Query loads the user groups through Cmd0x0008 and, when a plan was
 * passed in, copies its values into the bound properties afterwards. Route-line entries are added
 * through EditPlanRouteLineDialog, opened for editing from a context menu or by double-click,
 * removed from the context menu, and previewed in PreviewPlanDialog. OnOKClick checks the input
 * and sends the plan with Cmd0x0035, as an add when no plan was passed in and as a modify
 * otherwise.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using System;
namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 编辑巡更规则
    /// </summary>
    public partial class EditPlanDialog : BasePopupWindowV2
    {
        #region 依赖属性
        /// <summary>
        /// Both string properties default to empty, so on a new plan OnOKClick's whitespace check
        /// sees an empty name rather than null.
        /// </summary>
        public static readonly DependencyProperty PatrolPlanNameProperty = DependencyProperty.Register("PatrolPlanName", typeof(string), typeof(EditPlanDialog),
            new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty PatrolUserGroupListProperty = DependencyProperty.Register("PatrolUserGroupList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(EditPlanDialog),
            new PropertyMetadata(null));
        /// <summary>
        /// The default of 0 matches the key of the first entry Query puts into PatrolUserGroupList,
        /// so a new plan starts on that entry.
        /// </summary>
        public static readonly DependencyProperty SelectedPatrolUserGroupProperty = DependencyProperty.Register("SelectedPatrolUserGroup", typeof(int), typeof(EditPlanDialog),
            new PropertyMetadata(0));
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditPlanDialog),
            new PropertyMetadata(string.Empty));
        /// <summary>
        /// Defaults to null; the constructor assigns an empty collection so the grid and
        /// OnOKClick's Count check have a list to read.
        /// </summary>
        public static readonly DependencyProperty PatrolRouteLinePlanListProperty = DependencyProperty.Register("PatrolRouteLinePlanList", typeof(ObservableCollection<PatrolRouteLinePlan>), typeof(EditPlanDialog),
            new PropertyMetadata(null));
        #endregion

        public EditPlanDialog(PatrolPlan m_PatrolPlan = null)
        {
            InitializeComponent();

            // Both collections must exist before Query runs, since its callback clears and fills
            // PatrolUserGroupList.
            PatrolUserGroupList = new ObservableCollection<KeyValuePair<int, string>>();
            PatrolRouteLinePlanList = new ObservableCollection<PatrolRouteLinePlan>();

            // The passed plan is applied inside Query's callback, so its values are set only after
            // the group list has been refilled.
            Query(()=>
                  {
                      if (m_PatrolPlan != null)
                      {
                          this.ModifyObj = m_PatrolPlan;

                          this.PatrolPlanName = ModifyObj.Name;
                          this.SelectedPatrolUserGroup = ModifyObj.UserGroup;
                          this.Remark = ModifyObj.Remark;
                          // The grid is bound to a copy of the plan's collection, so adding or
                          // removing rows reaches ModifyObj only when OK is pressed.
                          this.PatrolRouteLinePlanList = new ObservableCollection<PatrolRouteLinePlan>(ModifyObj.RouteLineList);
                      }
                  });
        }

        /// <summary>
        /// Null for a new plan; when set, OnOKClick writes the edits back into this object and
        /// sends it as a modify.
        /// </summary>
        public PatrolPlan ModifyObj { get; set; }

        /// <summary>
        /// 巡更名称
        /// </summary>
        public string PatrolPlanName
        {
            get { return (string)GetValue(PatrolPlanNameProperty); }
            set { SetValue(PatrolPlanNameProperty, value); }
        }
        /// <summary>
        /// 巡更人员组列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> PatrolUserGroupList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(PatrolUserGroupListProperty); }
            set { SetValue(PatrolUserGroupListProperty, value); }
        }
        /// <summary>
        /// 巡更人员组
        /// </summary>
        public int SelectedPatrolUserGroup
        {
            get { return (int)GetValue(SelectedPatrolUserGroupProperty); }
            set { SetValue(SelectedPatrolUserGroupProperty, value); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        /// <summary>
        /// 方案
        /// </summary>
        public ObservableCollection<PatrolRouteLinePlan> PatrolRouteLinePlanList
        {
            get { return (ObservableCollection<PatrolRouteLinePlan>)GetValue(PatrolRouteLinePlanListProperty); }
            set { SetValue(PatrolRouteLinePlanListProperty, value); }
        }

        /// <summary>
        /// Opens EditPlanRouteLineDialog and, on OK, builds a route-line entry from its choices,
        /// computes its end time and appends it unless its route line is already in the list.
        /// </summary>
        private void btnAddPatrolRouteLinePlan_Click(object sender, RoutedEventArgs e)
        {
            EditPlanRouteLineDialog dialog = new EditPlanRouteLineDialog();
            dialog.ShowDialog((dialogResult) =>
                              {
                                  if (dialogResult.DialogResult == DialogResultEx.OK)
                                  {
                                      PatrolRouteLinePlan m_PatrolRouteLinePlan = new PatrolRouteLinePlan();
                                      // The entry's name is the text of the RouteLineList pair
                                      // whose key is the selected route line; with no match it
                                      // keeps its default.
                                      foreach (KeyValuePair<int, string> item in dialog.RouteLineList)
                                      {
                                          if (item.Key == dialog.SelectedRouteLine)
                                          {
                                              m_PatrolRouteLinePlan.Name = item.Value;
                                              break;
                                          }
                                      }
                                      m_PatrolRouteLinePlan.RouteLineID = dialog.SelectedRouteLine;
                                      m_PatrolRouteLinePlan.TimeConsuming = dialog.TimeConsuming;
                                      // Only the time-of-day part of the chosen start is kept.
                                      m_PatrolRouteLinePlan.StartTime = dialog.StartTime.TimeOfDay;
                                      m_PatrolRouteLinePlan.LoopTime = dialog.LoopTime;
                                      m_PatrolRouteLinePlan.LoopNum = dialog.SelectedNum;
                                      // Sums each door's IntervalTime except the last door's, then
                                      // adds the last door's ErrorTime. Example: three doors with
                                      // intervals 5 and 10 and a last ErrorTime of 2 give 5 + 10 +
                                      // 2 = 17 minutes; with fewer than two doors the loop does
                                      // not run and the sum stays zero.
                                      TimeSpan totalLoopTime = TimeSpan.Zero;
                                      var route = PatrolHelper.Single.PatrolRouteLineList.Find(c => c.ID == dialog.SelectedRouteLine);
                                      for (int i = 1; i < route.DoorCount; i++)
                                      {
                                          totalLoopTime += TimeSpan.FromMinutes(route.DoorList[i - 1].IntervalTime);
                                          if (i + 1 == route.DoorCount)
                                          {
                                              totalLoopTime += TimeSpan.FromMinutes(route.DoorList[i].ErrorTime);
                                          }
                                      }
                                      // EndTime is StartTime plus (LoopTime + TimeConsuming) ×
                                      // LoopNum plus the door sum, all in minutes. Example: start
                                      // 08:00, LoopTime 10, TimeConsuming 20, LoopNum 2 and a door
                                      // sum of 17 give 60 + 17 = 77 minutes, so EndTime is 09:17.
                                      m_PatrolRouteLinePlan.EndTime = m_PatrolRouteLinePlan.StartTime + TimeSpan.FromMinutes((m_PatrolRouteLinePlan.LoopTime + m_PatrolRouteLinePlan.TimeConsuming) * m_PatrolRouteLinePlan.LoopNum + totalLoopTime.TotalMinutes);
                                      // A route line can appear only once; a second entry with the
                                      // same RouteLineID is dropped without any message.
                                      var tmp = PatrolRouteLinePlanList.ToList().Find(c => c.RouteLineID == m_PatrolRouteLinePlan.RouteLineID);
                                      if (tmp == null)
                                      {
                                          PatrolRouteLinePlanList.Add(m_PatrolRouteLinePlan);
                                      }
                                  }
                              });
        }

        /// <summary>
        /// Rebuilds the grid's context menu on every right-click from the row under the cursor. A
        /// click on a row outside the current selection, or with one row selected, acts on that row
        /// alone; otherwise it acts on all selected rows. Edit is offered only for a single row and
        /// Delete for one or more; with no row under the cursor an empty menu is assigned.
        /// </summary>
        private void patrolRouteLinePlan_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var record = routeGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu menu = null;
            menu = new ContextMenu();
            MenuItem item = null;
            List<PatrolRouteLinePlan> recordList = new List<PatrolRouteLinePlan>();
            if (record != null)
            {
                if (routeGrid.SelectedItems.Count == 1 || !routeGrid.SelectedItems.Contains(record))
                {
                    recordList.Add(record as PatrolRouteLinePlan);
                }
                else
                {
                    foreach (PatrolRouteLinePlan t in routeGrid.SelectedItems)
                    {
                        recordList.Add(t);
                    }
                }
                if (recordList.Count == 1)
                {
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    // The edit dialog gets the entry itself and its result is not checked, so the
                    // grid list is neither added to nor removed from here.
                    item.Click += (o, ex) => 
                                  {
                                      EditPlanRouteLineDialog dialog = new EditPlanRouteLineDialog(recordList[0]);
                                      dialog.ShowDialog(null);
                                  };
                    menu.Items.Add(item);
                }
                if (recordList.Count >= 1)
                {
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    item.Click += (o, ex) => 
                                  {
                                      // Rows are removed by RouteLineID rather than by reference,
                                      // which matches one row each because the add path keeps
                                      // RouteLineIDs unique in the list.
                                      foreach (PatrolRouteLinePlan t in recordList)
                                      {
                                          var  tmp = PatrolRouteLinePlanList.ToList().FindIndex(c=>c.RouteLineID==t.RouteLineID);
                                          if (tmp != -1)
                                          {
                                              PatrolRouteLinePlanList.RemoveAt(tmp);
                                          }
                                      }
                                  };
                    menu.Items.Add(item);
                }
            }
            routeGrid.ContextMenu = menu;
        }

        /// <summary>
        /// Opens the edit dialog for the selected row; as with the context-menu edit, its result is
        /// ignored.
        /// </summary>
        private void routeGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (routeGrid.SelectedItem!=null)
            {
                var tmp = routeGrid.SelectedItem as PatrolRouteLinePlan;
                if (tmp != null)
                {
                    EditPlanRouteLineDialog dialog = new EditPlanRouteLineDialog(tmp);
                    dialog.ShowDialog(null);
                }
            }
        }

        /// <summary>
        /// Needs a non-blank name and at least one route-line entry; either failure shows a message
        /// and leaves the dialog open.
        /// </summary>
        protected override void  OnOKClick(object sender, RoutedEventArgs e)
        {
 	        if (string.IsNullOrWhiteSpace(PatrolPlanName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2347));
                return;
            }
            if (PatrolRouteLinePlanList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2348));
                return;
            }
            // The route-line list is assigned by reference, so the sent plan holds the dialog's
            // own collection.
            PatrolPlan m_PatrolPlan = new PatrolPlan();
            m_PatrolPlan.Name = PatrolPlanName;
            m_PatrolPlan.Remark = Remark;
            m_PatrolPlan.UserGroup = SelectedPatrolUserGroup;
            m_PatrolPlan.RouteLineList = PatrolRouteLinePlanList;

            // With no plan passed in, the new plan is sent as an add; after the message box closes
            // the dialog ends with OK on success, or with Cancel on any other result code, whose
            // text is filled into the failure message.
            if (ModifyObj == null)
            {
                YKTCmdHelper.Cmd0x0035(resultCode =>
                 {
                     if (YKTResultCodeHelper.IsOK(resultCode))
                     {
                         MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1142), (dialogResult) => { this.DialogResult = DialogResultEx.OK; });
                     }
                     else
                     {
                         MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2349), LanguageManager.GetString(resultCode)), (dialogResult) => { this.DialogResult = DialogResultEx.Cancel; });
                     }
                 }, CmdType.Add, new List<PatrolPlan> { m_PatrolPlan });
            }
            else
            {
                // ModifyObj takes the edited values before the command is sent, so they stay on it
                // whichever result code comes back.
                ModifyObj.Name = PatrolPlanName;
                ModifyObj.Remark = Remark;
                ModifyObj.UserGroup = SelectedPatrolUserGroup;
                ModifyObj.RouteLineList = PatrolRouteLinePlanList;
                
                // Sent as a modify; the dialog result follows the same OK/Cancel rule as the add
                // path.
                YKTCmdHelper.Cmd0x0035(resultCode =>
                 {
                     if (YKTResultCodeHelper.IsOK(resultCode))
                     {
                         MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), (dialogResult) => { this.DialogResult = DialogResultEx.OK; });
                     }
                     else
                     {
                         MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2352), LanguageManager.GetString(resultCode)), (dialogResult) => { this.DialogResult = DialogResultEx.Cancel; });
                     }
                 }, CmdType.Modify, new List<PatrolPlan> { ModifyObj });
            }
           
        }

        /// <summary>
        /// The preview gets a List copy of the entries, so it reads a snapshot; an empty list only
        /// shows a message.
        /// </summary>
        private void btnPreviewPatrolPlan_Click(object sender, RoutedEventArgs e)
        {
            if (PatrolRouteLinePlanList != null && PatrolRouteLinePlanList.Count > 0)
            {
                PreviewPlanDialog dialog = new PreviewPlanDialog(PatrolRouteLinePlanList.ToList());
                dialog.ShowDialog(null);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2379));
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Query(Action callBack=null)
        {
            // Fetches every PatrolUserGroup row through Cmd0x0008; the callback rebuilds
            // PatrolUserGroupList and then calls callBack, if one was given.
            var query = string.Format("select * from PatrolUserGroup");
            YKTCmdHelper.Cmd0x0008(dataTable =>
                                     {
                                         PatrolUserGroupList.Clear();
                                         // Key 0 is put first, matching the default of
                                         // SelectedPatrolUserGroup, so a plan whose group is 0 has
                                         // an item to show.
                                         PatrolUserGroupList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_Key2353)));
                                         string tmpStr = null;
                                         foreach (DataRow row in dataTable.Rows)
                                         {
                                             var onePatrolUserGroup = PatrolUserGroup.FillObject(row);
                                             tmpStr = string.Empty;
                                             if (onePatrolUserGroup.PersonnelList.Count > 0)
                                             {
                                                 onePatrolUserGroup.PersonnelList.ToList().ForEach(c =>
                                                    {
                                                        var tmpPersonnel = PersonnelTreeHelper.Single.GetNode(c);
                                                        if (tmpPersonnel != null)
                                                        {
                                                            // Each person found in the tree adds a newline and
                                                            // its LocationEasy; people not found are skipped.
                                                            tmpStr += string.Format("\n{0}", tmpPersonnel.LocationEasy);
                                                        }
                                                    });
                                                 // Drops the leading newline: "\nA\nB" becomes
                                                 // "A\nB". If no person was found the string is
                                                 // empty, IndexOf gives -1, and Substring(0) leaves
                                                 // it empty.
                                                 tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n')+1);
                                             }
                                             onePatrolUserGroup.PersonnelNames = tmpStr;
                                             // Only the group's ID and Name go into the list.
                                             PatrolUserGroupList.Add(new KeyValuePair<int, string>(onePatrolUserGroup.ID, onePatrolUserGroup.Name));
                                         }

                                         if (callBack != null)
                                         {
                                             callBack();
                                         }
                                     }, query);
        }
    }
}
