/*
 * Lists patrol personnel groups in a grid and lets the user add, edit and delete them. The grid's
 * data comes from PatrolHelper.Single: after each query completes, its PatrolUserGroupList is
 * copied into a new ObservableCollection and assigned to this control's dependency property.
 * Queries start only once PersonnelTreeHelper.Single reports IsFinished, either through its
 * EndLoading event or when the refresh button is clicked. Every path that opens
 * EditPatrolUserGroupDialog passes it the set of personnel IDs already used by any group, then
 * re-queries after the dialog closes. Deletion goes through YKTCmdHelper.Cmd0x0034 after an
 * OK/Cancel confirmation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Language;
using System.Windows.Input;
using Selnetix.YKT.Comm;

namespace Selnetix.PatrolManager
{
    public partial class PatrolPersonnelControl : UserControl, IPatrolModuleControl
    {
        #region Define
        /// <summary>
        /// Holds the groups shown in the grid. Each refresh assigns a new collection rather than
        /// editing the old one, so the property-change notification fires every time.
        /// </summary>
        public static readonly DependencyProperty PatrolUserGroupListProperty = DependencyProperty.Register("PatrolUserGroupList", typeof(ObservableCollection<PatrolUserGroup>), typeof(PatrolPersonnelControl), new PropertyMetadata(null));
        #endregion

        /// <summary>
        /// Subscribes to the singleton's EndLoading event and starts with an empty list, so the
        /// grid is empty until the first query returns.
        /// </summary>
        public PatrolPersonnelControl()
        {
            InitializeComponent();

            PersonnelTreeHelper.Single.EndLoading += Single_EndLoading;
            PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>();
        }

        #region IPatrolModuleControl 成员

        public PatrolModuleType CurrentModuleType
        {
            get { return PatrolModuleType.PatrolPersonnel; }
        }

        /// <summary>
        /// Init and Dispose do nothing. Loading is driven by EndLoading and the refresh button
        /// instead.
        /// </summary>
        public void Init()
        {
        }

        public void Dispose()
        {

        }


        #endregion

        #region 属性
        /// <summary>
        /// Builds a new set on every read from all groups' PersonnelList values, with duplicates
        /// merged. For example, groups {1,2} and {2,3} give {1,2,3}. When there are no groups, or
        /// the list is null, the result is an empty set.
        /// </summary>
        HashSet<int> CurrentPersonnelIDList
        {
            get
            {
                if (PatrolUserGroupList != null && PatrolUserGroupList.Count > 0)
                {
                    return new HashSet<int>(PatrolUserGroupList.SelectMany(p => p.PersonnelList));
                }
                return new HashSet<int>();
            }
        }

        public ObservableCollection<PatrolUserGroup> PatrolUserGroupList
        {
            get { return (ObservableCollection<PatrolUserGroup>)GetValue(PatrolUserGroupListProperty); }
            set { SetValue(PatrolUserGroupListProperty, value); }
        }

        #endregion

        #region Event
        /// <summary>
        /// Opens the edit dialog for the selected group. Nothing happens when no row is selected.
        /// </summary>
        void personnel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (personnelGrid.SelectedItem != null)
            {
                var item = personnelGrid.SelectedItem as PatrolUserGroup;
                var dialog = new EditPatrolUserGroupDialog(this.CurrentPersonnelIDList, item);
                dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                {
                    // The list is re-queried whatever result the dialog returns, so the grid
                    // reflects any saved change.
                    PatrolHelper.Single.QueryUserGroup(() =>
                    {
                        this.PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList);
                    });
                });
            }
        }

        /// <summary>
        /// 右键菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void personnel_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the grid row under the mouse, if there is one, at the moment of the
            // right-button press.
            var row = personnelGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));

            // A fresh menu is built on every press, so its items always match the row and
            // selection under the cursor.
            ContextMenu contextMenu = null; ;
            contextMenu = new ContextMenu();
            MenuItem menuItem = null;

            var recordList = new List<PatrolUserGroup>();

            if (row != null)
            {
                //判断是单选还是多选              
                if (personnelGrid.SelectedItems.Count == 1 || !personnelGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as PatrolUserGroup);
                }
                else
                {
                    foreach (PatrolUserGroup item in personnelGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                //编辑
                if (recordList.Count == 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuItem.Click += delegate
                    {
                        var dialog = new EditPatrolUserGroupDialog(this.CurrentPersonnelIDList, recordList[0]);
                        dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                        {
                            PatrolHelper.Single.QueryUserGroup(() => PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList));
                        });
                    };
                    contextMenu.Items.Add(menuItem);
                }

                //删除
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += delegate
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2319), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                // Sends the chosen groups with CmdType.Delete. The callback
                                // re-queries the list before reporting the result, so the grid
                                // refreshes whether the command succeeded or failed, and a failure
                                // shows the localized text for the result code.
                                YKTCmdHelper.Cmd0x0034(delegate(YKTResultCode resultCode)
                                {
                                    PatrolHelper.Single.QueryUserGroup(() => PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList));

                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2332), LanguageManager.GetString(resultCode)));
                                    }
                                }, CmdType.Delete, recordList);
                            }
                        });
                    };
                    contextMenu.Items.Add(menuItem);
                }
            }
            // Assigned even when no row was hit, which leaves an empty context menu.
            personnelGrid.ContextMenu = contextMenu;

        }

        /// <summary>
        /// 增加巡更人员组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnAddUserGroup_Click(object sender, RoutedEventArgs e)
        {
            // A null group opens the dialog for a new group. The current ID set is passed in, as
            // it is for edits.
            var dialog = new EditPatrolUserGroupDialog(this.CurrentPersonnelIDList, null);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResult)
            {
                PatrolHelper.Single.QueryUserGroup(() => PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList));
            });
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sneder"></param>
        /// <param name="e"></param>
        void btnRefresh_Click(object sneder, RoutedEventArgs e)
        {
            // Refreshes only after the personnel tree has finished loading. Otherwise the click is
            // ignored.
            if (PersonnelTreeHelper.Single.IsFinished)
            {
                PatrolHelper.Single.QueryUserGroup(() => PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList));
            }
        }

        /// <summary>
        /// Runs when the personnel tree finishes loading and performs the first query. The
        /// IsFinished check repeats the guard used by the refresh button.
        /// </summary>
        void Single_EndLoading(object sender, System.EventArgs e)
        {
            if (PersonnelTreeHelper.Single.IsFinished)
            {
                PatrolHelper.Single.QueryUserGroup(() => PatrolUserGroupList = new ObservableCollection<PatrolUserGroup>(PatrolHelper.Single.PatrolUserGroupList));
            }
        }
        #endregion
    }
}
