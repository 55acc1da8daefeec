/*
 * Implements a popup for creating or editing a patrol user group: its name, a remark and the
 * personnel who belong to it. The constructor builds the bound PatrolPersonnelList, filling it
 * from the group's personnel IDs when an existing group is passed. The add button and the grid's
 * right-click menu then append to or remove from that same collection. OnOKClick validates the
 * fields and sends Cmd0x0034 with either an Add or a Modify command type. The dialog result is set
 * only after the user dismisses the message reporting the outcome.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.Comm;
using System.Windows.Media.Animation;
using System.Linq;
using System.Collections.ObjectModel;
using Selnetix.YKT.Comm;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 编辑巡更人员组界面
    /// </summary>
    public partial class EditPatrolUserGroupDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty UserGroupNameProperty = DependencyProperty.Register("UserGroupName", typeof(string), typeof(EditPatrolUserGroupDialog), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditPatrolUserGroupDialog), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty PatrolPersonnelListProperty = DependencyProperty.Register("PatrolPersonnelList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(EditPatrolUserGroupDialog), new PropertyMetadata(null));

        /// <summary>
        /// A null group puts the dialog in create mode. personnelIDList is kept and consulted by
        /// the add handler, so it must not be null.
        /// </summary>
        public EditPatrolUserGroupDialog(HashSet<int> personnelIDList, PatrolUserGroup m_PatrolUserGroup = null)
        {
            InitializeComponent();
            // The collection is created before any branch, so both create and edit modes bind to a
            // non-null list.
            PatrolPersonnelList = new ObservableCollection<PersonnelInfoRecord>();
            ModifyObj = m_PatrolUserGroup;
            AlreadyExistPerIDList = personnelIDList;
            if (ModifyObj != null)
            {
                UserGroupName = m_PatrolUserGroup.Name;
                Remark = m_PatrolUserGroup.Remark;
                // Each stored ID is resolved through the personnel tree. IDs with no matching node
                // are silently skipped and so drop out of the group if it is saved.
                foreach (var personnelID in m_PatrolUserGroup.PersonnelList)
                {
                    BaseViewNode node = PersonnelTreeHelper.Single.GetNode(personnelID);
                    if (node != null)
                    {
                        PersonnelInfoRecord record = PersonnelInfoRecord.ConvertToPersonnelInfo(node);
                        PatrolPersonnelList.Add(record);
                    }
                }
            }
        }

        /// <summary>
        /// 要修改的巡更人员组
        /// </summary>
        public PatrolUserGroup ModifyObj { get; set; }

        /// <summary>
        /// 已经存在的人员ID列表
        /// </summary>
        public HashSet<int> AlreadyExistPerIDList { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string UserGroupName
        {
            get { return (string)GetValue(UserGroupNameProperty); }
            set { SetValue(UserGroupNameProperty, value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        public ObservableCollection<PersonnelInfoRecord> PatrolPersonnelList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PatrolPersonnelListProperty); }
            set { SetValue(PatrolPersonnelListProperty, value); }
        }

        #region 事件
        /// <summary>
        /// Rebuilds the grid's context menu on every right-click. If no row is under the cursor, an
        /// empty menu replaces the previous one.
        /// </summary>
        private void patrolUserGroup_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tempRow = userGroupGrid.GetRow(sender, e.GetPosition((sender) as System.Windows.UIElement));
            ContextMenu menu = null;
            menu = new ContextMenu();
            MenuItem menuItemDel = null;
            List<PersonnelInfoRecord> recordList = new List<PersonnelInfoRecord>();
            if (tempRow != null)
            {
                // The target set follows the selection only when the clicked row is part of a
                // multi-row selection. For example, with three rows selected, right-clicking one
                // of them targets all three, while right-clicking an unselected row targets just
                // that row.
                if (userGroupGrid.SelectedItems.Count == 1 || !userGroupGrid.SelectedItems.Contains(tempRow))
                {
                    recordList.Add(tempRow as PersonnelInfoRecord);
                }
                else
                {
                    foreach (PersonnelInfoRecord tempRecord in userGroupGrid.SelectedItems)
                    {
                        recordList.Add(tempRecord);
                    }
                }
                if (recordList.Count >= 1)
                {
                    menuItemDel = new MenuItem();
                    menuItemDel.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    // recordList is captured by the handler, so the rows removed are the ones
                    // chosen at right-click time, not at click time.
                    menuItemDel.Click += (o, ex) =>
                    {
                        foreach (PersonnelInfoRecord item in recordList)
                        {
                            // Rows are matched by ID in a fresh snapshot on each pass. A record
                            // that is no longer present yields -1 and is skipped.
                            int tempIndex = PatrolPersonnelList.ToList().FindIndex(c=>c.ID == item.ID);
                            if (tempIndex != -1)
                            {
                                PatrolPersonnelList.RemoveAt(tempIndex);  
                            }
                        }
                    };
                    menu.Items.Add(menuItemDel);
                }
            }
            userGroupGrid.ContextMenu = menu;
        }

        private void btnAddPatrolPersonnel_Click(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            // The picker reports its result through a callback. Nothing is added unless the user
            // confirms with a non-empty selection.
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                {
                    foreach (SelectedNodeRecord m in dialog.SelectedTreeNodeList)
                    {
                        PersonnelInfoRecord record = PersonnelInfoRecord.ConvertToPersonnelInfo(m.Node);
                        // Only IDs in the set passed to the constructor are filtered out. IDs
                        // already in this dialog's list are not checked here.
                        if (!AlreadyExistPerIDList.Contains(record.ID))
                        {
                            PatrolPersonnelList.Add(record);
                        }
                    }
                }
            });
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Both checks return before any command is sent, leaving the dialog open for
            // correction.
            if (string.IsNullOrWhiteSpace(UserGroupName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2327));
                return;
            }
            if (PatrolPersonnelList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2328));
                return;
            }
            // The IDs are later placed in a HashSet, so a person listed twice is stored once.
            List<int> tempRecordList = PatrolPersonnelList.Select(c => c.ID).ToList();
            //保存
            if (ModifyObj == null)
            {
                PatrolUserGroup group = new PatrolUserGroup { Name = UserGroupName, Remark = Remark, PersonnelList = new HashSet<int>(tempRecordList) };
                // The result arrives asynchronously. A success or failure message is shown first,
                // and DialogResult is set to OK or Cancel only in that message's close callback.
                YKTCmdHelper.Cmd0x0034((resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1142), (dialogResult) =>
                        {
                            DialogResult = DialogResultEx.OK;
                        });
                    }
                    else
                    {
                        // The failure text is formatted with the localized string looked up from
                        // the result code.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2329), LanguageManager.GetString(resultCode)), (dialogResult) =>
                        {
                            DialogResult = DialogResultEx.Cancel;
                        });
                    }
                }, CmdType.Add, new List<PatrolUserGroup> { group });
            }
            //修改
            else
            {
                // The edited values are written into the caller's object before the modify command
                // is sent, so the caller sees them whatever the outcome.
                ModifyObj.Name = UserGroupName;
                ModifyObj.Remark = Remark;
                ModifyObj.PersonnelList = new HashSet<int>(tempRecordList);
                YKTCmdHelper.Cmd0x0034((resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), (dialogResult) =>
                        {
                            DialogResult = DialogResultEx.OK;
                        });
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2330), LanguageManager.GetString(resultCode)), (dialogResult) =>
                        {
                            DialogResult = DialogResultEx.Cancel;
                        });
                    }
                }, CmdType.Modify, new List<PatrolUserGroup> { ModifyObj });
            }
        }
        #endregion
    }
}
