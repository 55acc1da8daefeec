/*
 * Shows the patrol plans in a grid and lets the user add, edit, delete and refresh them. Every
 * change path ends the same way: PatrolHelper.Single.QueryPlan reloads the plans, and its callback
 * replaces PatrolPlanList with a new collection copied from PatrolHelper.Single.PatrolPlanList, so
 * the grid rebinds to a fresh source instead of being updated item by item. The first load is
 * started by DeviceTreeHelper's EndLoading event, which the constructor subscribes to. Both that
 * load and the manual refresh run only once the device tree reports IsFinished. Deletion sends
 * YKTCmdHelper.Cmd0x0035 with CmdType.Delete and the chosen plans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// PatrolPlanControl.xaml 的交互逻辑
    /// </summary>
    public partial class PatrolPlanControl : UserControl, IPatrolModuleControl
    {
        #region 构造函数
        public PatrolPlanControl()
        {
            this.InitializeComponent();
            // Hooking the device tree's end of loading here lets the plan list fill itself as soon
            // as device data is ready, without the host calling Init.
            DeviceTreeHelper.Single.EndLoading += Single_EndLoading;
            // The dependency property defaults to null, so an empty collection is assigned up
            // front to give the grid a source before the first query returns.
            this.PatrolPlanList = new ObservableCollection<PatrolPlan>();
        }
        #endregion

        #region 实现接口
        public PatrolModuleType CurrentModuleType
        {
            get
            {
                return PatrolModuleType.PatrolPlan;
            }
        }

        public void Init()
        {
        }

        public void Dispose()
        {
        }
        #endregion

        #region 字段属性
        /// <summary>
        /// Registered with a null default. Every reload assigns a new collection instance, so
        /// bindings see a property change rather than collection change notifications.
        /// </summary>
        public static readonly DependencyProperty PatrolPlanListProperty = DependencyProperty.Register("PatrolPlanList", typeof(ObservableCollection<PatrolPlan>), typeof(PatrolPlanControl), new PropertyMetadata(null));
        public ObservableCollection<PatrolPlan> PatrolPlanList
        {
            get
            {
                return (ObservableCollection<PatrolPlan>)GetValue(PatrolPlanListProperty);
            }
            set
            {
                SetValue(PatrolPlanListProperty, value);
            }
        }
        #endregion

        #region 事件处理
        //右键菜单策略
        private void plan_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow resolves the row under the mouse. It is null when the press lands outside any
            // row, and then the menu built below stays empty.
            BaseNotifyPropertyChanged currentDataObject = this.planGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu currentContextMenu = null;
            currentContextMenu = new ContextMenu();
            MenuItem currentMenu = null;
            List<PatrolPlan> recordList = new List<PatrolPlan>();
            if (currentDataObject != null)
            {
                // Right-clicking a row that is outside the current selection, or a lone selected
                // row, acts on that row only. Right-clicking inside a larger selection acts on all
                // of it. For example, with three rows selected and one of them right-clicked,
                // recordList holds 3 plans, so only Delete is offered.
                if (this.planGrid.SelectedItems.Count == 1 || !this.planGrid.SelectedItems.Contains(currentDataObject))
                {
                    recordList.Add(currentDataObject as PatrolPlan);
                }
                else
                {
                    foreach (PatrolPlan obj in this.planGrid.SelectedItems)
                    {
                        recordList.Add(obj);
                    }
                }

                #region 修改
                // Editing is offered only when exactly one plan is targeted, because the dialog
                // takes a single plan.
                if (recordList.Count == 1)
                {
                    currentMenu = new MenuItem();
                    currentMenu.Header = LanguageManager.GetString(CommKey.Comm_Key1166); //"修改";
                    currentMenu.Click += (o, ex) =>
                    {
                        EditPlanDialog dialog = new EditPlanDialog(recordList[0]);
                        // This callback requeries whatever result the dialog returns. The add path
                        // below reloads only on OK.
                        dialog.ShowDialog(dialogResultArgs =>
                        {
                            PatrolHelper.Single.QueryPlan(() =>
                            {
                                this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
                            });
                        });
                    };

                    currentContextMenu.Items.Add(currentMenu);
                }
                #endregion

                #region 批量删除
                if (recordList.Count >= 1)
                {
                    currentMenu = new MenuItem();
                    currentMenu.Header = LanguageManager.GetString(CommKey.Comm_Key455); //"删除";
                    currentMenu.Click += (o, ex) =>
                    {
                        // Nothing is sent unless the user confirms with OK.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2350), MessageBoxButtons.OKCancel, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                // The plan list is requeried whether or not the command succeeded.
                                // The result code then picks between the success message and a
                                // formatted error that includes the localized text for resultCode.
                                YKTCmdHelper.Cmd0x0035(resultCode =>
                                {
                                    PatrolHelper.Single.QueryPlan(() =>
                                    {
                                        this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
                                    });

                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                    else
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2320), LanguageManager.GetString(resultCode)));
                                }, CmdType.Delete, recordList);
                            }
                        });
                    };

                    currentContextMenu.Items.Add(currentMenu);
                }
                #endregion

               
            }

            // A new menu replaces the grid's ContextMenu on every right press. A press that misses
            // every row therefore leaves an empty menu rather than a stale one.
            planGrid.ContextMenu = currentContextMenu;
        }

        //双击修改计划
        private void plan_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click does nothing unless a row is selected. The selected plan is passed to
            // the dialog for editing.
            if (this.planGrid.SelectedItem != null)
            {
                PatrolPlan currentPlan = this.planGrid.SelectedItem as PatrolPlan;
                EditPlanDialog dialog = new EditPlanDialog(currentPlan);
                dialog.ShowDialog(dialogResultArgs =>
                {
                        PatrolHelper.Single.QueryPlan(() =>
                        {
                            this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
                        });
                });
            }
        }

        #region 按钮点击
        private void btnAddPlan_Click(object sender, RoutedEventArgs e)
        {
            // Passing null opens the dialog for a new plan. The list is reloaded only when the
            // dialog closes with OK.
            EditPlanDialog dialog = new EditPlanDialog(null);
            dialog.ShowDialog(dialogArgs =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                        PatrolHelper.Single.QueryPlan(() =>
                        {
                            this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
                        });
                }
            });
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Refresh is ignored until the device tree has finished loading, so plans are not
            // queried before device data exists.
            if (DeviceTreeHelper.Single.IsFinished)
            { PatrolHelper.Single.QueryPlan(() =>
            {
                this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
            }); }
        }
        #endregion
        #endregion

        private void Single_EndLoading(object sender, EventArgs e)
        {
            // EndLoading may be raised while IsFinished is false. In that case no query is made
            // and the list keeps its current contents.
            if (DeviceTreeHelper.Single.IsFinished)
            {
                PatrolHelper.Single.QueryPlan(() =>
                {
                    this.PatrolPlanList = new ObservableCollection<PatrolPlan>(PatrolHelper.Single.PatrolPlanList);
                });
            }
        }
    }
}
