/*
 * Shows the people under the personnel tree's focused container in a paged grid and keeps that
 * list current. On first load it hooks the grid's right-click, the shared tree helper's add,
 * change and move events and the import dialog's begin and end events, and it attaches a drag
 * handler that moves people from the grid onto the tree. Tree events requery the grid only when
 * the change touches the focused container, and node-added events are skipped while an import
 * runs. A right-click builds a fresh context menu from the clicked row and the selection, with
 * commands that edit, locate, delete or move people. Delete and move act on rows whose check box
 * is ticked, not on the grid selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.CustomControl;
using System.Windows.Input;
using Selnetix.Comm;
using System.Collections.ObjectModel;
using Selnetix.Language;
using Selnetix.DataStructure;
using System.Linq;

#region 人员容器

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// ContainerControl.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerControl : UserControl, IBindingControl
    {
        public ContainerControl()
        {
            InitializeComponent();
            // Wiring waits for the first Loaded event, and that handler unsubscribes itself, so
            // loading the control again does not attach everything a second time.
            this.Loaded += new RoutedEventHandler(ContainerControl_Loaded);
        }

        /// <summary>
        /// Check box stored by CheckBox_Loaded1; chk_Per_Checked2 writes to it, so it must have
        /// loaded before any row check box raises that handler.
        /// </summary>
        private CheckBox PerChkBox;

        /// <summary>
        /// Read from pagingDataGrid on every access; the right-click and drag handlers are attached
        /// to whichever grid this returned at load time.
        /// </summary>
        public BaseDataGrid DataGrid { get { return pagingDataGrid.CurrentDataGrid; } }
        private void ContainerControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= ContainerControl_Loaded;
            // Each remove-then-add pair leaves one subscription where the same handler was already
            // attached once, because the grid and the tree helper singleton outlive any single
            // handler call.
            DataGrid.PreviewMouseRightButtonDown -= DataGrid_PreviewMouseRightButtonDown;
            DataGrid.PreviewMouseRightButtonDown += DataGrid_PreviewMouseRightButtonDown;
            PersonnelTreeHelper.Single.NodeAdded -= Single_NodeAdded; ;
            PersonnelTreeHelper.Single.NodeAdded += Single_NodeAdded;
            PersonnelTreeHelper.Single.NodeChanged -= Single_NodeChanged;
            PersonnelTreeHelper.Single.MoveChanged -= Single_MoveChanged;
            PersonnelTreeHelper.Single.NodeChanged += Single_NodeChanged;
            PersonnelTreeHelper.Single.MoveChanged += Single_MoveChanged;
            // These static import events bracket an import with IsImportPersonnel, so each node
            // added during the import does not start its own query; the end event runs one query
            // instead.
            ImportPersonnelDialog.BeginImportChanged += ImportPersonnelDialog_BeginImportChanged;
            ImportPersonnelDialog.EndImportChanged += ImportPersonnelDialog_EndImportChanged;

            // Built with the grid as drag source and the shared personnel tree as drop target,
            // using the path_user icon; the instance is not kept in a field.
            new MovePersonnelDragDropHanlder(DataGrid, PersonnelTreeHelper.Single.TreeView, "path_user");
        }

        /// <summary>
        /// True between the import dialog's begin and end events.
        /// </summary>
        public bool IsImportPersonnel { get; private set; }

        public ObjectType TreeType { get { return ObjectType.Container; } }

        /// <summary>
        /// Queries people for the tree's focused node, and does nothing when the tree or its focus
        /// node is null. Move-node events, delete and move call it to reload the list.
        /// </summary>
        public void Init()
        {
            if (PersonnelTreeHelper.Single.TreeView != null && PersonnelTreeHelper.Single.TreeView.FocusNode != null)
            {
                pagingDataGrid.QueryPersonnelAction(PersonnelTreeHelper.Single.TreeView.FocusNode);
            }
        }

        public void Exit()
        {
            // Stops any query the paging grid is running for this view.
            pagingDataGrid.StopQuery();
        }

        /// <summary>
        /// 根据条件和所选中的节点查询人员
        /// </summary>
        /// <param name="e"></param>
        private void QueryPersonnel(TreeNodeEventArgs e)
        {
            if (PersonnelTreeHelper.Single.TreeView != null)
            {
                BaseViewNode focusNode = PersonnelTreeHelper.Single.TreeView.FocusNode;
                if (focusNode != null)
                {
                    // Requeries only when the focused node is a container type and the event
                    // node's parent has the focused node's identity. For example, a person added
                    // under another container leaves the grid unchanged.
                    if (BaseObject.IsSubclassOf(focusNode.Identity.TypeID, ObjectType.Container))
                    {
                        if (e.Node.Parent != null && e.Node.Parent.Identity == focusNode.Identity)
                        {
                            pagingDataGrid.QueryPersonnelAction(PersonnelTreeHelper.Single.TreeView.FocusNode);
                        }
                    }
                }
            }
        }

        private void ImportPersonnelDialog_BeginImportChanged(object sender, EventArgs e)
        {
            // While this flag is set, Single_NodeAdded skips its query.
            IsImportPersonnel = true;
        }

        private void ImportPersonnelDialog_EndImportChanged(object sender, EventArgs e)
        {
            // Clears the flag, then runs one query for the focused node. Unlike Init, this reads
            // TreeView without a null check, so the tree must exist by the time an import ends.
            IsImportPersonnel = false;
            BaseViewNode focusNode = PersonnelTreeHelper.Single.TreeView.FocusNode;
            if (focusNode != null)
            {
                pagingDataGrid.QueryPersonnelAction(focusNode);
            }
        }

        /// <summary>
        /// Records the edit command works on. It is rebuilt on each right-click and double-click;
        /// delete and move read ticked rows instead.
        /// </summary>
        public List<PersonnelInfoRecord> SelectedRecords { get; set; }

        /// <summary>
        /// 鼠标右键弹出菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the pointer, with the position taken relative to the grid that
            // raised the event; item is null when the click misses every row.
            var item = DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu m_contextMenu = null;
            {
                // A new menu is built on every right-click and replaces DataGrid.ContextMenu. A
                // click that hits no row leaves an empty menu.
                m_contextMenu = new ContextMenu();
                MenuItem miter = null;

                #region 记录列表绑定右键菜单
                SelectedRecords = new List<PersonnelInfoRecord>();
                if (item != null)
                {
                    // Right-clicking inside a multi-row selection uses the whole selection;
                    // otherwise only the clicked row is used. For example, with rows A and B
                    // selected, right-clicking C gives [C] and right-clicking B gives [A, B].
                    if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(item))
                    {
                        SelectedRecords.Add(item as PersonnelInfoRecord);
                    }
                    else
                    {
                        foreach (var selectedItem in DataGrid.SelectedItems)
                        {
                            SelectedRecords.Add((PersonnelInfoRecord)selectedItem);
                        }
                    }
                    // Edit and locate are offered only for a single record, while delete and move
                    // appear whenever a row was hit.
                    if (SelectedRecords.Count == 1)
                    {
                        miter = new MenuItem();
                        miter.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                        miter.Click += new RoutedEventHandler(item_ModifyCard_Click);
                        m_contextMenu.Items.Add(miter);
                        m_contextMenu.Items.Add(new Separator());
                        miter = new MenuItem();
                        miter.Header = LanguageManager.GetString(CommKey.Comm_Key2401);
                        miter.Click += new RoutedEventHandler(item_Skip_Click);
                        m_contextMenu.Items.Add(miter);
                        m_contextMenu.Items.Add(new Separator());
                    }
                    miter = new MenuItem();
                    miter.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    miter.Click += new RoutedEventHandler(item_DeleteCard_Click);
                    m_contextMenu.Items.Add(miter);
                    m_contextMenu.Items.Add(new Separator());
                    miter = new MenuItem();
                    miter.Header = LanguageManager.GetString(CommKey.Comm_Key2390);
                    miter.Click += new RoutedEventHandler(item_Move_Click);
                    m_contextMenu.Items.Add(miter);
                }
                #endregion
                // Assigned even when empty, so a right-click on blank space replaces the previous
                // row's menu.
                DataGrid.ContextMenu = m_contextMenu;
            }
        }

        #region

        /// <summary>
        /// 节点添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_NodeAdded(object sender, TreeNodeEventArgs e)
        {
            // Skips node additions during an import; the end-import handler queries once instead.
            if (!IsImportPersonnel)
            {
                QueryPersonnel(e);
            }
        }

        /// <summary>
        /// 节点改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_NodeChanged(object sender, TreeNodeChangedEventArgs e)
        {
            if (PersonnelTreeHelper.Single.TreeView != null)
            {
                BaseViewNode focusNode = PersonnelTreeHelper.Single.TreeView.FocusNode;
                if (focusNode != null)
                {
                    if (BaseObject.IsSubclassOf(focusNode.Identity.TypeID, ObjectType.Container))
                    {
                        // Compares the changed node's new parent with the focused node's identity,
                        // so a change to a node now directly under the focused container refreshes
                        // the list.
                        if (e.NewNode.Parent == focusNode.Identity)
                        {
                            pagingDataGrid.QueryPersonnelAction(PersonnelTreeHelper.Single.TreeView.FocusNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 节点移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_MoveChanged(object sender, TreeNodeMoveEventArgs e)
        {
            // Only container moves reload the list; moves of other node types are ignored here.
            if (e.MoveType == ObjectType.Container)//移动了容器
            {
                Init();
            }
        }
        #endregion

        #region 右键菜单切换

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_ModifyCard_Click(object sender, RoutedEventArgs e)
        {
            // Returns without doing anything when the modify privilege check fails.
            if (!PrivilegeHelper.Single.CheckPrivilege(3, PrivilegeTag.Modify, true))
            {
                return;
            }
            if (SelectedRecords != null && SelectedRecords.Count > 0)
            {
                // Only the first record is edited. Its tree node is found by ID, and no dialog
                // opens when the person has no node in the tree.
                BaseViewNode selectedNode = PersonnelTreeHelper.Single.GetNode(SelectedRecords[0].ID);
                if (selectedNode != null)
                {
                    EditPersonnelDialog dia = new EditPersonnelDialog(BusinessType.Modify, selectedNode);
                    // The result callback is empty, so closing the edit dialog does not requery
                    // the grid.
                    dia.ShowDialog(delegate(DialogResultEventArgs dialogResult)
                    {

                    });
                }
            }
        }

        /// <summary>
        /// 定位到所选人员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Skip_Click(object sender, RoutedEventArgs e)
        {
            // Locate uses the grid's SelectedItem, not SelectedRecords, and does nothing when that
            // item is not a PersonnelInfoRecord.
            if (pagingDataGrid.CurrentDataGrid.SelectedItem != null && pagingDataGrid.CurrentDataGrid.SelectedItem is PersonnelInfoRecord)
            {
                PersonnelTreeHelper.Single.SetFocusNode(pagingDataGrid.CurrentDataGrid.SelectedItem as PersonnelInfoRecord);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_DeleteCard_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = pagingDataGrid.RecordList;
            // Cast requires every record in RecordList to be a PersonnelInfoRecord and throws
            // otherwise. Only ticked rows are deleted, however the grid selection looks.
            var selectedList = recordList.Cast<PersonnelInfoRecord>().ToList().FindAll(c => c.IsChecked);
            if (selectedList.Count > 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key98), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        //删除可以选择多行删除,所以这要删除效验要特殊处理
                        List<int> personnelIds = new List<int>();
                        foreach (PersonnelInfoRecord personnelInfoRecord in selectedList)
                        {
                            personnelIds.Add(personnelInfoRecord.ID);
                        }
                        // The first callback shows a message. The last one gets a deleted person's
                        // ID, removes the matching row from recordList if it is still there, then
                        // calls Init to requery.
                        PersonnelTreeHelper.Single.UnAuthorizeToPersonnel(personnelIds, () =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key99));
                        }, true, (deletePersonnelID) =>
                        {
                            int foundIndex = recordList.ToList().FindIndex(c => (c as PersonnelInfoRecord).ID == deletePersonnelID);
                            if (foundIndex != -1)
                            {
                                recordList.RemoveAt(foundIndex);
                            }
                            Init();
                        });
                    }
                });
            }
            else
            {
                // Shown when no row is ticked; nothing is deleted.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2391));
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Move_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = pagingDataGrid.RecordList;
            var selectedList = recordList.Cast<PersonnelInfoRecord>().ToList().FindAll(c => c.IsChecked);
            List<BaseObject> personnelList = new List<BaseObject>();
            if (selectedList.Count > 0)
            {
                selectedList.ForEach(c =>
                {
                    // People with no node in the personnel tree are left out of the move list
                    // without notice.
                    var selectedTreeNode = PersonnelTreeHelper.Single.GetNode(c.ID);
                    if (selectedTreeNode != null)
                    {
                        personnelList.Add(selectedTreeNode.ObjectInfo);
                    }
                });
                // The target picker hides people and shows container nodes; only the first
                // chosen node is used as the destination.
                SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Single);
                dialog.FilterType.Add(ObjectType.Personnel);
                dialog.VisibilityType.Add(ObjectType.Container);
                dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                  {
                      // A cancelled picker, or one with no chosen node, ends the move without
                      // opening the move dialog.
                      if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                      {
                          if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                          {
                              //这里的选中目标文件夹肯定只有一个
                              MoveNodeDialog moveNodeDialog = new MoveNodeDialog(personnelList, dialog.SelectedTreeNodeList[0].Node, ObjectType.Container);
                              // Init runs when the move dialog closes, whatever result it returns,
                              // so the list shows the state after the move.
                              moveNodeDialog.ShowDialog(delegate(DialogResultEventArgs dialogArgs)
                              {
                                  Init();
                              });
                          }
                      }
                  });
            }
            else
            {
                // Shown when no row is ticked; nothing is moved.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2392));
            }
        }
        #endregion


        private void pagingDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Collects every selected row and then calls the edit handler with null event args,
            // which that handler does not read. Only the first record is edited.
            SelectedRecords = new List<PersonnelInfoRecord>();
            foreach (var selectedItem in DataGrid.SelectedItems)
            {
                SelectedRecords.Add((PersonnelInfoRecord)selectedItem);
            }
            this.item_ModifyCard_Click(sender, null);
        }

        #region


        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // Keeps the header check box so chk_Per_Checked2 can update it.
            PerChkBox = sender as CheckBox;
        }

        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = pagingDataGrid.RecordList;
            // Ticks every record in RecordList through a copied list. Each record must be a
            // PersonnelInfoRecord, or the cast yields null.
            recordList.ToList().ForEach(c =>
            {
                (c as PersonnelInfoRecord).IsChecked = true;
            });
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = pagingDataGrid.RecordList;
            // Clears the tick on every record in RecordList, the reverse of chk_Per_Checked.
            recordList.ToList().ForEach(c =>
            {
                (c as PersonnelInfoRecord).IsChecked = false;
            });
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = pagingDataGrid.RecordList;
            // Keeps PerChkBox in step with the rows. All ticked sets it checked, none ticked
            // clears it, and a mix leaves it as it is. For example, with 5 rows: 5 ticked gives
            // true, 0 gives false and 3 gives no change. An empty list passes the first test (0 ==
            // 0).
            if (recordList.ToList().Count(c => (c as PersonnelInfoRecord).IsChecked) == recordList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (recordList.ToList().Count(c => (c as PersonnelInfoRecord).IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }
        #endregion

    }
}
#endregion
