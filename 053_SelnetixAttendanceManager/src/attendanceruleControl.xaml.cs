/*
 * Shows the attendance rules held by AttendanceRuleHelper.Single in a grid bound to RuleList, and
 * lets the user add, edit or delete them. Init rebuilds RuleList from the helper's RuleDic. After
 * the first Loaded, every RuleChanged raised by the helper calls Init again, so the grid refreshes
 * from the helper rather than from local edits. A right-click builds a new context menu for the
 * clicked row or the selection, while a double-click or the add button opens AttendanceRuleDialog;
 * each action first passes a privilege check. Deletion walks the chosen rules one at a time
 * through an asynchronous device command.
 */
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.AttendanceManager
{
    public partial class AttendanceRuleControl : System.Windows.Controls.UserControl, IAttendanceModuleControl
    {
        /// <summary>
        /// RuleList is a dependency property, so when Init replaces the whole collection, bindings
        /// are notified. Its default is null until the constructor assigns an empty collection.
        /// </summary>
        public static readonly DependencyProperty RuleListProperty =
            DependencyProperty.Register("RuleList", typeof(ObservableCollection<AttendanceRule>), typeof(AttendanceRuleControl), new PropertyMetadata(null));

        public AttendanceRuleControl()
        {
            InitializeComponent();
            RuleList = new ObservableCollection<AttendanceRule>();
            this.Loaded += new RoutedEventHandler(AttendanceRuleControl_Loaded);
        }
        public ObservableCollection<AttendanceRule> RuleList
        {
            get { return (ObservableCollection<AttendanceRule>)GetValue(RuleListProperty); }
            set { SetValue(RuleListProperty, value); }
        }
        void AttendanceRuleControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler makes this run once, so loading the control again does not add
            // another RuleChanged subscription.
            this.Loaded -= new RoutedEventHandler(AttendanceRuleControl_Loaded);
            Selnetix.YKT.Windows.AttendanceRuleHelper.Single.RuleChanged += delegate(object o, EventArgs ex) { Init(); };
        }
        #region 规则事件
        private void ruleGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e )
        {
            // GetRow gives null when the click is not on a row. The menu then stays empty but is
            // still assigned below, which replaces any earlier menu.
            var record = ruleGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();

            MenuItem menuItem = null;
            List<AttendanceRule> recordList = new List<AttendanceRule>();
            if (record != null)
            {
                // With rows A and B selected, right-clicking B targets both rules. Right-clicking
                // an unselected row C, or any row when only one row is selected, targets that row
                // alone.
                if (ruleGrid.SelectedItems.Count == 1 || !ruleGrid.SelectedItems.Contains(record))
                {
                    recordList.Add(record as AttendanceRule);
                }
                else
                {
                    foreach (AttendanceRule selectItems in ruleGrid.SelectedItems)
                    {
                        recordList.Add(selectItems);
                    }
                }
                // Edit is offered only when exactly one rule is targeted; delete works on any
                // number.
                if (recordList.Count == 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuItem.Click += delegate
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify))
                        {
                            var dialog = new AttendanceRuleDialog(recordList[0]);
                            dialog.ShowDialog();
                        }
                    };
                    contextMenu.Items.Add(menuItem);
                }
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    //删除
                    menuItem.Click += delegate
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Delete))
                        {
                            // Rules are handled in list order, and calling nextAction moves to the
                            // next one. The final callback shows its message only after the last
                            // rule has called nextAction. Rule ID 1 is not sent to the device: a
                            // message is shown and the loop continues. An error result shows a
                            // message without calling nextAction, so the remaining rules are not
                            // processed and no final message appears.
                            CommFunction.AsynForeachList(recordList, (deleteObj, nextAction) =>
                            {
                                if (deleteObj.ID == 1)
                                {
                                    string str = LanguageManager.GetString(CommKey.Comm_Key787);
                                    MessageBoxEx.ShowDialog(str, dialogResult => { nextAction(); });
                                }
                                else
                                {
                                    // The rule's Identity goes with command 0x0004, and the
                                    // callback receives the result code.
                                    YKTCmdHelper.Cmd0x0004(resultCode =>
                                    {
                                        if (resultCode.IsError())
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key788), deleteObj.Name, LanguageManager.GetString(resultCode)));
                                        }
                                        else
                                        {
                                            nextAction();
                                        }
                                    }, deleteObj.Identity);
                                }
                            }, () =>
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                            });
                        }
                    };
                    contextMenu.Items.Add(menuItem);
                }
            }
            // The menu is set during the preview event, so the menu that opens matches this click.
            ruleGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Opens the dialog for the row under the mouse; double-clicking empty space does nothing.
        /// </summary>
        private void ruleGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var record = ruleGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            if (record != null)
            {
                if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify))
                {
                    var dialog = new AttendanceRuleDialog(record as AttendanceRule);
                    dialog.ShowDialog();
                }
            }
        }

        private void btnAddRule_Click(object sende, RoutedEventArgs e)
        {
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Add))
            {
                // The dialog is opened with no rule, unlike the edit paths, which pass the
                // selected one.
                var dialog = new AttendanceRuleDialog(null as AttendanceRule);
                dialog.ShowDialog();
            }
        }
        #endregion

        #region 内部接口实现
        /// <summary>
        /// A new collection is built instead of clearing the old one, so the RuleList setter raises
        /// the change. A null or empty dictionary leaves an empty list, and rows follow the
        /// dictionary's enumeration order.
        /// </summary>
        public void Init()
        {
            var dic = YKT.Windows.AttendanceRuleHelper.Single.RuleDic;
            RuleList = new ObservableCollection<AttendanceRule>();
            if (dic!=null && dic.Count>0)
            {
                dic.ToList().ForEach(pair => RuleList.Add(pair.Value));
            }
        }

        #endregion

        #region IAttendanceModuleControl 成员

        /// <summary>
        /// Reports this control as the Rule module to the code using IAttendanceModuleControl.
        /// </summary>
        public AttendanceModuleType CurrentModuleType
        {
            get { return AttendanceModuleType.Rule; }
        }

        public void Dispose()
        {

        }

        #endregion
    }
}
