/*
 * Backs a popup dialog that creates a new patrol route or edits an existing one, exposing its
 * name, remark and ordered patrol-point list as dependency properties for the XAML bindings.
 * Points are added through a child point dialog, where a repeated door GUID is ignored, and are
 * edited or removed through the grid's double-click and right-click menu. OK checks the input,
 * then sends an add or modify route command through Cmd0x0033. After a successful modify, every
 * patrol plan that uses the route gets its end time recalculated and is sent through Cmd0x0035 one
 * plan at a time before the dialog closes.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;


using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// EditPatrolRouteLineDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatrolRouteLineDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty RouteLineNameProperty = DependencyProperty.Register("RouteLineName", typeof(string), typeof(EditPatrolRouteLineDialog), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditPatrolRouteLineDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The default is null, but the constructor always assigns a collection, so the grid and
        /// the handlers below never see a null list.
        /// </summary>
        public static readonly DependencyProperty PatrolPointListProperty = DependencyProperty.Register("PatrolPointList", typeof(ObservableCollection<PatrolPointInfo>), typeof(EditPatrolRouteLineDialog), new PropertyMetadata(null));


        /// <summary>
        /// Passing null puts the dialog in create mode; a route object puts it in edit mode and
        /// pre-fills the fields.
        /// </summary>
        public EditPatrolRouteLineDialog(PatrolRouteLine m_PatrolRouteLine = null)
        {
            InitializeComponent();
            ModifyObj = m_PatrolRouteLine;
            PatrolPointList = new ObservableCollection<PatrolPointInfo>();

            if (ModifyObj!=null)
            {
                this.RouteLineName = ModifyObj.Name;
                this.Remark = ModifyObj.Remark;
                // The route's own DoorList instance is assigned, not a copy, so adds and removes
                // made in the grid act directly on the route being edited.
                this.PatrolPointList = ModifyObj.DoorList;
            }
        }
        /// <summary>
        /// 更改的对象
        /// </summary>
        public PatrolRouteLine ModifyObj { get; set; }

        /// <summary>
        /// 路线名称
        /// </summary>
        public string RouteLineName
        {
            get { return (string)GetValue(RouteLineNameProperty); }
            set { SetValue(RouteLineNameProperty, value); }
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
        /// 巡逻点
        /// </summary>
        public ObservableCollection<PatrolPointInfo> PatrolPointList
        {
            get { return (ObservableCollection<PatrolPointInfo>)GetValue(PatrolPointListProperty); }
            set { SetValue(PatrolPointListProperty, value); }
        }

        /// <summary>
        /// Rebuilds the grid's context menu on every right-click so its items match the row under
        /// the cursor and the current selection.
        /// </summary>
        private void patrolPoint_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var getVin = routeGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            
            ContextMenu menu = null;
            menu = new ContextMenu();
            MenuItem miUpdate = null;
            List<PatrolPointInfo> recordList = new List<PatrolPointInfo>();
            if (getVin != null)
            {
                // The action covers only the clicked row when just one row is selected or the
                // clicked row is outside the selection; otherwise it covers every selected row.
                if (routeGrid.SelectedItems.Count == 1 ||!routeGrid.SelectedItems.Contains(getVin))
                {
                    recordList.Add(getVin as PatrolPointInfo);
                }
                else
                {
                    foreach (PatrolPointInfo iter in routeGrid.SelectedItems)
                    {
                        recordList.Add(iter);
                    }
                }
                // Edit is offered only for a single target, because the point dialog takes one
                // object.
                if (recordList.Count == 1)
                {
                    //修改
                    miUpdate = new MenuItem();
                    miUpdate.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    miUpdate.Click += (o, ex) =>
                    {
                        EditPatrolPointDialog dialog = new EditPatrolPointDialog(recordList[0]);
                        dialog.ShowDialog(null);
                    };
                    menu.Items.Add(miUpdate);
                }
                // Delete is offered for one or many targets.
                if (recordList.Count >= 1)
                {
                    //删除
                    miUpdate = new MenuItem();
                    miUpdate.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    miUpdate.Click += (o, ex) =>
                    {
                        foreach (var item in recordList)
                        {
                            // Matches by DoorGUID on a list snapshot, because ObservableCollection
                            // has no FindIndex; only the first match is removed, and a point
                            // already gone gives -1 and is skipped.
                            var n = PatrolPointList.ToList().FindIndex(c => c.DoorGUID == item.DoorGUID);
                            if (n != -1)
                            {
                                PatrolPointList.RemoveAt(n);
                            }
                        }
                    };
                    menu.Items.Add(miUpdate);
                }
            }
            // When no row is under the cursor the menu has no items, which replaces any menu left
            // over from an earlier click.
            this.routeGrid.ContextMenu = menu;
        }

        /// <summary>
        /// Opens the point dialog on the selected point; the dialog result is not checked here.
        /// </summary>
        private void routeGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (routeGrid.SelectedItem != null)
            {
                var edit = routeGrid.SelectedItem as PatrolPointInfo;
                EditPatrolPointDialog dialog = new EditPatrolPointDialog(edit);
                dialog.ShowDialog(null);
            }
        }

        private void btnAddPatrolPoint_Click(object sender, RoutedEventArgs e)
        {
            // A null argument opens the point dialog in add mode; the new point is built from the
            // dialog's door node and time values only when the user confirms with OK.
            EditPatrolPointDialog dialog = new EditPatrolPointDialog(null);
            dialog.ShowDialog((dialogResult) =>
            {
                if (dialogResult.DialogResult == DialogResultEx.OK)
                {
                    var m_PatrolPointInfo = new PatrolPointInfo();
                    m_PatrolPointInfo.DoorGUID = dialog.CurrentDoorNode.Identity;
                    m_PatrolPointInfo.Name = dialog.CurrentDoorNode.NodeName;
                    m_PatrolPointInfo.IntervalTime = dialog.IntervalTime;
                    m_PatrolPointInfo.ErrorTime = dialog.ErrorTime;
                    m_PatrolPointInfo.BelateTime = dialog.BelateTime;
                    m_PatrolPointInfo.LeaveTime = dialog.LeaveTime;

                    // A door already in the route is silently skipped, so choosing the same door
                    // twice leaves the list unchanged.
                    var edit = PatrolPointList.ToList().Find(c => c.DoorGUID == m_PatrolPointInfo.DoorGUID);
                    if (edit == null)
                    {
                        PatrolPointList.Add(m_PatrolPointInfo);
                    }
                }
            });
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Both checks return before any command is sent, so the dialog stays open for the user
            // to correct the input.
            if (string.IsNullOrWhiteSpace(this.RouteLineName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2313));
                return;
            }

            if (this.PatrolPointList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2314));
                return;
            }

            // This new object is sent only in the add branch; the modify branch sends ModifyObj
            // instead.
            var m_PatrolRouteLine = new PatrolRouteLine();
            m_PatrolRouteLine.Name = this.RouteLineName;
            m_PatrolRouteLine.Remark = this.Remark;
            m_PatrolRouteLine.DoorList = this.PatrolPointList;
            if (this.ModifyObj == null)
            {               

                // The dialog result is set only after the success or failure message is dismissed.
                YKTCmdHelper.Cmd0x0033((resultCode) =>
                {
                    if (resultCode.IsOK())
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1142), (dialogResult) =>
                        {
                            this.DialogResult = DialogResultEx.OK;
                        });
                    }
                    else
                    {
                        string msg = string.Format(LanguageManager.GetString(CommKey.Comm_Key2318), LanguageManager.GetString(resultCode));
                        MessageBoxEx.ShowDialog(msg, (dialogResult) =>
                        {
                            this.DialogResult = DialogResultEx.NO;
                        });
                    }
                }, CmdType.Add, new List<PatrolRouteLine> { m_PatrolRouteLine });
            }
            else
            {
                // ModifyObj is updated before the command is sent, so it keeps the new values even
                // if the command fails.
                ModifyObj.Name = this.RouteLineName;
                ModifyObj.Remark = this.Remark;
                ModifyObj.DoorList = this.PatrolPointList;

                YKTCmdHelper.Cmd0x0033((resultCode) =>
                {
                    if (resultCode.IsOK())
                    {
                        //判断是否有使用这条路线的巡更方案
                        var plans = PatrolHelper.Single.PatrolPlanList.FindAll(c => c.RouteLineList.ToList().Find(d => d.RouteLineID == this.ModifyObj.ID) != null);

                        if (plans != null && plans.Count > 0)
                        {

                            // Plans are sent one after another; each one's command callback calls
                            // nextAction whatever its result code, so one failed plan update does
                            // not stop the rest or change the final success message.
                            plans.AsynForeachList((item, nextAction) =>
                            {

                                var edit = item.RouteLineList.ToList().Find(c => c.RouteLineID == this.ModifyObj.ID);

                                TimeSpan leave_time = TimeSpan.Zero;
                                // leave_time adds the IntervalTime of every point except the last,
                                // plus the last point's ErrorTime. Example: three points with
                                // intervals 5 and 10 and a final ErrorTime of 2 give 17 minutes.
                                // With a single point the loop does not run and leave_time stays
                                // zero.
                                for (int i = 1; i < this.ModifyObj.DoorCount; i++)
                                {
                                    leave_time += TimeSpan.FromMinutes(this.ModifyObj.DoorList[i - 1].IntervalTime);
                                    if (i + 1 == this.ModifyObj.DoorCount)
                                    {
                                        leave_time += TimeSpan.FromMinutes(this.ModifyObj.DoorList[i].ErrorTime);
                                    }
                                }

                                // Example: LoopTime 20, TimeConsuming 10, LoopNum 2 and leave_time
                                // 17 give an end time of StartTime plus (20+10)*2+17 = 77 minutes.
                                edit.EndTime = edit.StartTime + TimeSpan.FromMinutes((edit.LoopTime + edit.TimeConsuming) * edit.LoopNum + leave_time.TotalMinutes);

                                YKTCmdHelper.Cmd0x0035((resultCode2) =>
                                {
                                    nextAction();
                                }, CmdType.Modify, new List<PatrolPlan> { item });
                            }, () =>
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), (dialogResult) =>
                                {
                                    this.DialogResult = DialogResultEx.OK;
                                });
                            });
                        }
                        else
                        {
                            var msg = LanguageManager.GetString(CommKey.Comm_Key292);
                            MessageBoxEx.ShowDialog(msg, (dialogResult) =>
                            {
                                this.DialogResult = DialogResultEx.OK;
                            });
                        }
                    }
                    else
                    {
                        // The failure message combines a template with the localized text for the
                        // result code, and the dialog then closes with NO.
                        string msg = string.Format(LanguageManager.GetString(CommKey.Comm_Key2321), LanguageManager.GetString(resultCode));
                        MessageBoxEx.ShowDialog(msg, (dialogResult) =>
                        {
                            this.DialogResult = DialogResultEx.NO;
                        });
                    }
                }, CmdType.Modify, new List<PatrolRouteLine> { this.ModifyObj });
            }
        }
    }
}
