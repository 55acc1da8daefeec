/*
 * Shows a device tree, a personnel tree and a grid of attendance binding records, and keeps them
 * in step. Selecting a node in either tree asks the grid to query the bindings for that device or
 * person and then refreshes it. When the control first loads, it fills both tree roots once their
 * helpers report that loading has ended, and it sets up drag-drop handlers between the trees. Each
 * right-click on the grid builds a new context menu for rebinding or deleting. Deletion works on
 * the checked rows: it steps through each record's doors, removes the person from each door and
 * sends that door with YKTCmdHelper.Cmd0x0005, then removes the rows from the grid. The header
 * checkbox and the row checkboxes keep each other's check state in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using System.ComponentModel;

namespace Selnetix.AttendanceManager
{
    public partial class AttendanceDeviceControl : UserControl, IAttendanceModuleControl
    {
        public AttendanceDeviceControl()
        {
            InitializeComponent();

            // The handler removes itself when it runs, so the wiring below happens only on the
            // first Loaded even if the control leaves and re-enters the visual tree.
            Loaded += new RoutedEventHandler(AttendanceDeviceControl_Loaded);
        }

        public Selnetix.CustomControl.BaseDataGrid PerDataGrid
        {
            get { return personnelDataGrid.CurrentDataGrid; }
        }


        void AttendanceDeviceControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without this, a second Loaded would add SelectedItemChanged and EndLoading handlers
            // a second time, so each tree selection would query the grid twice.
            Loaded -= AttendanceDeviceControl_Loaded;

            personnelDataGrid.Communication = YKTCmdHelper.Communication;

            // Removing before adding leaves exactly one right-click handler on the inner grid,
            // however often this line runs.
            personnelDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown -= personnelDataGrid_PreviewMouseRightButtonDown;
            personnelDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown += personnelDataGrid_PreviewMouseRightButtonDown;

            // In the designer the helper singletons and tree controls are not touched.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                EventHandler devTreeLoaded = (o, ex) =>
                    {
                        // The device tree's root list holds a single element, the helper's service
                        // node, or null if that node is not a NormalViewNode.
                        DevTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { DeviceTreeHelper.Single.ServiceNode as NormalViewNode });
                    };
                EventHandler perTreeLoaded = (o, ex) =>
                {
                    PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode as NormalViewNode });
                };
                // These subscriptions are never removed, so each later end of loading rebuilds the
                // root list with a fresh collection.
                DeviceTreeHelper.Single.EndLoading += devTreeLoaded;
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The trees may have been read before this page was first shown.
                if (DeviceTreeHelper.Single.IsFinished) { devTreeLoaded(this, EventArgs.Empty); }
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }

                // There is one handler for each pairing of the trees, and each takes the two trees
                // in the opposite order from the other.
                PersonnelAuthorizeDragDropHanlder = new BindingDeviceDragDropHanlder(perTreeCtr.Tree, devTreeCtr.Tree, "");
                DeviceAuthorizeDragDropHanlder = new BindingDeviceDragDropHanlder(devTreeCtr.Tree, perTreeCtr.Tree, "");
                // Only the focused node of the changed tree is used to requery the grid.
                devTreeCtr.Tree.SelectedItemChanged += DeviceTree_SelectedItemChanged;
                perTreeCtr.Tree.SelectedItemChanged += PersonnelTree_SelectedItemChanged;
            }
        }

        void personnelDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If no row is under the cursor, no items are added, but an empty menu is still
            // assigned at the end.
            BaseNotifyPropertyChanged recordItem = PerDataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));//分组模式下recordItem会为null

            ContextMenu menu = null;

                #region 绑定设备菜单
                menu = new ContextMenu();
                MenuItem item = null;

                List<AttendanceBindingRecord> recordList = new List<AttendanceBindingRecord>();

                if (recordItem != null)
                {
                    /* 批量修改规则，再非选中状态选择 */
                    if (PerDataGrid.SelectedItems.Count == 1 || !PerDataGrid.SelectedItems.Contains(recordItem))//只选中一条或者选中多条但没有选中当前行
                    {
                        // Example: three rows are selected. Right-clicking an unselected fourth
                        // row targets only that row, while right-clicking one of the three targets
                        // all three.
                        recordList.Add(recordItem as AttendanceBindingRecord);
                    }
                    else
                    {
                        // The cast inside the loop expects every selected item to be an
                        // AttendanceBindingRecord.
                        foreach (AttendanceBindingRecord data in PerDataGrid.SelectedItems)
                        {
                            recordList.Add(data);
                        }
                    }
                /*绑定设备*/
                    if (recordList.Count == 1)
                    {
                        // Rebinding is offered only for a single record, because the dialog is
                        // built for one person node.
                        item = new MenuItem();
                        item.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                        item.Click += (o, ex) =>
                        {
                            /*旧设备Guid*/
                            List<BaseViewNode> doorNodeList = new List<BaseViewNode>();
                            // The record's stored door identities are mapped to device tree nodes,
                            // and any identity that the tree does not hold is dropped.
                            recordList[0].DoorGuidList.ToList().ForEach(c =>
                            {
                                BaseViewNode node = DeviceTreeHelper.Single.GetNode(c);
                                if (node != null)
                                {
                                    doorNodeList.Add(node);
                                }
                            });
                            /*加载旧人员节点*/
                            BaseViewNode perNode = PersonnelTreeHelper.Single.GetNode(recordList[0].PersonnelID);
                            // The dialog opens only when both the person and at least one door are
                            // found in the trees; otherwise the Comm_Key777 message is shown.
                            if (perNode != null && doorNodeList.Count > 0)
                            {
                                // If the privilege check fails, nothing else happens in this
                                // handler.
                                if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
                                {

                                    BindingDeviceDialog configControl = new BindingDeviceDialog(doorNodeList, new List<BaseViewNode> { perNode });
                                    configControl.ShowDialog(null);

                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key777));
                            }
                        };
                        menu.Items.Add(item);
                    }

                    if (recordList.Count >= 1)
                    {
                        // This item appears for one or more selected rows, but its handler deletes
                        // the rows whose checkbox is ticked, not the right-clicked selection.
                        item = new MenuItem();
                        item.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        item.Click += item_DeleteBindDev_Click;
                        menu.Items.Add(item);
                    }
  
                }
                #endregion
            
            // A fresh menu replaces the grid's menu on every right-click, so its items always
            // match the row that was clicked.
            PerDataGrid.ContextMenu = menu;
        }

        /// <summary>
        /// After the user confirms, the checked records are handled one after another through
        /// CommFunction.AsynForeachList, and within each record its doors are handled one after
        /// another. The inner loop moves on only through nextAction2 and the outer loop only
        /// through nextAction. When a door command returns a result that is not OK, an error is
        /// shown and neither callback is called.
        /// </summary>
        void item_DeleteBindDev_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = personnelDataGrid.RecordList;
            // Example: if 5 rows are shown and 2 are ticked, findAllList holds those 2 records.
            List<AttendanceBindingRecord> findAllList = recordList.Cast<AttendanceBindingRecord>().ToList().FindAll(c => c.IsChecked == true);
            if (findAllList.Count > 0)
            {
                string strMsg = LanguageManager.GetString(CommKey.Comm_Key778);
                MessageBoxButtons btns = MessageBoxButtons.YesNO;
                MessageBoxEx.ShowDialog(strMsg, btns, delegate(DialogResultEx dialogResult)
                {
                    /*确定删除*/
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        CommFunction.AsynForeachList<AttendanceBindingRecord>(findAllList, (deleteObj, nextAction) =>
                        {
                            CommFunction.AsynForeachList(deleteObj.DoorGuidList.ToList(), (doorIdentity, nextAction2) =>
                            {
                                BaseViewNode node = DeviceTreeHelper.Single.GetNode(doorIdentity);
                                if (node != null)
                                {
                                    Door door = node.ObjectInfo as Door;
                                    // The person is removed from the in-memory door before the
                                    // command is sent, so the door object no longer lists them
                                    // even when the command fails.
                                    door.AttendancePersonnelList.Remove(deleteObj.PersonnelID);
                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode))
                                        {
                                            nextAction2();
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1913), LanguageManager.GetString(resultCode)));
                                        }
                                    }, door);
                                }
                                else
                                {
                                    // A door that is missing from the device tree is skipped
                                    // without sending anything.
                                    nextAction2();
                                }
                            }
                            , () => nextAction());
                        },
                            () =>
                            {
                                /*刷新列表*/
                                {
                                    // tmpList mirrors RecordList, so an index found in it is also
                                    // the right index in RecordList, and removing from both keeps
                                    // them aligned. Example: with rows A, B, C and A and C
                                    // checked, A is removed at index 0, leaving B and C, and C is
                                    // then removed at index 1 from both lists.
                                    List<AttendanceBindingRecord> tmpList = personnelDataGrid.RecordList.Cast<AttendanceBindingRecord>().ToList();
                                    findAllList.ForEach(c =>
                                    {
                                        int index = tmpList.FindIndex(d => d.PersonnelID == c.PersonnelID);
                                        if (index != -1)
                                        {
                                            tmpList.RemoveAt(index);
                                            personnelDataGrid.RecordList.RemoveAt(index);
                                        }
                                    });
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                }
                            }
                        );
                    }
                });
            }
            else
            {
                // Shown when no row is ticked; no confirmation is asked.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2391));
            }
        }

        private List<AuthorizeRecord> _SelectedRecords;
        public List<AuthorizeRecord> SelectedRecords
        {
            get { return _SelectedRecords; }
            set { _SelectedRecords = value; }
        }

        public Selnetix.CustomControl.BaseDataGrid PersonnelGrid
        {
            get
            {
                return personnelDataGrid.CurrentDataGrid;
            }
        }

        private BindingDeviceDragDropHanlder _PersonnelAuthorizeDragDropHanlder;
        public BindingDeviceDragDropHanlder PersonnelAuthorizeDragDropHanlder
        {
            get { return _PersonnelAuthorizeDragDropHanlder; }
            set { _PersonnelAuthorizeDragDropHanlder = value; }
        }

        private BindingDeviceDragDropHanlder _DeviceAuthorizeDragDropHanlder;
        public BindingDeviceDragDropHanlder DeviceAuthorizeDragDropHanlder
        {
            get { return _DeviceAuthorizeDragDropHanlder; }
            set { _DeviceAuthorizeDragDropHanlder = value; }
        }

        public static readonly DependencyProperty DevTreeNodeListProperty = DependencyProperty.Register("DevTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AttendanceDeviceControl), new PropertyMetadata(null));
        public ObservableCollection<NormalViewNode> DevTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(DevTreeNodeListProperty); }
            set { SetValue(DevTreeNodeListProperty, value); }
        }

        public static readonly DependencyProperty PerTreeNodeListProperty = DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AttendanceDeviceControl), new PropertyMetadata(null));
        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        public static readonly DependencyProperty SelectedModuleTypeProperty = DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(AttendanceDeviceControl), new PropertyMetadata(ModuleType.Unknown));
        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        private void DeviceTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The grid requeries by the focused device node and refreshes, replacing the records
            // shown before.
            personnelDataGrid.QueryBindingDeviceRecordByDevice(devTreeCtr.Tree.FocusNode);
            personnelDataGrid.Refresh();
        }

        private void PersonnelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // This is the same as the device case, but keyed by the focused personnel node.
            personnelDataGrid.QueryBindingDeviceRecordByPersonnel(perTreeCtr.Tree.FocusNode);
            personnelDataGrid.Refresh();
        }

        private CheckBox PerChkBox;
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // The reference to the header checkbox is kept here so that chk_Per_Checked2 can set
            // its state when rows are toggled.
            PerChkBox = sender as CheckBox;
        }
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = personnelDataGrid.RecordList;
            // Every row is ticked. The cast expects each record to be an AttendanceBindingRecord.
            recordList.ToList().ForEach(c => (c as AttendanceBindingRecord).IsChecked = true);
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = personnelDataGrid.RecordList;
            recordList.ToList().ForEach(c => (c as AttendanceBindingRecord).IsChecked = false);
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> recordList = personnelDataGrid.RecordList;
            // The header becomes checked when all rows are ticked and unchecked when none are; a
            // mix leaves it as it was. With an empty list, 0 equals 0, so the header becomes
            // checked.
            if (recordList.ToList().FindAll(c => (c as AttendanceBindingRecord).IsChecked).Count == recordList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (recordList.ToList().FindAll(c => (c as AttendanceBindingRecord).IsChecked).Count == 0)
            {
                PerChkBox.IsChecked = false;
            }

        }

        #region IAttendanceModuleControl 成员

        public AttendanceModuleType CurrentModuleType
        {
            // AttendanceManagerControl compares this value when tabs change, to decide whether to
            // call Init.
            get { return AttendanceModuleType.Device; }
        }

        /// <summary>
        /// Called by AttendanceManagerControl when this tab becomes active. It puts each tree root
        /// that has already loaded into single-selection mode.
        /// </summary>
        public void Init()
        {
            if (PersonnelTreeHelper.Single.ServiceNode != null)
                PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
            if (DeviceTreeHelper.Single.ServiceNode != null)
                DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
        }

        /// <summary>
        /// Called when another module's tab replaces this one; no cleanup is done here.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion
    }
}
