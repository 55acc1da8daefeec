/*
 * Lists network access devices in a paged grid and lets the user edit one, jump to it in the
 * device tree, or move checked devices under another tree node. Once the control has loaded, a
 * right-click handler is attached to the current grid. Each right-click refills SelectedRecords
 * from the clicked row and the grid selection, and then rebuilds the context menu. The edit
 * handler reads SelectedRecords, the jump handler reads the grid's own SelectedItem, and the move
 * handler reads the per-row IsChecked flags. The header check box and the row check boxes keep
 * those flags and the header state in step, and Init re-runs the query after a move finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Windows.Input;
using Selnetix.Language;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// ContainerControl.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerControl : System.Windows.Controls.UserControl, IBindingControl
    {
        /// <summary>
        /// Header check box, captured when it loads, whose state chk_Per_Checked2 updates from the
        /// row flags.
        /// </summary>
        CheckBox DevChkBox;
        public ContainerControl()
        {                              
            InitializeComponent();

            // Handler wiring waits for Loaded because DataGrid reads
            // pagingDataGrid.CurrentDataGrid, which is only reliable after the visual tree is
            // built.
            this.Loaded += new RoutedEventHandler(ContainerControl_Loaded);
        }

        void ContainerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single subscription if Loaded fires again, so one
            // click never builds the menu twice.
            DataGrid.PreviewMouseRightButtonDown -= DataGrid_PreviewMouseRightButtonDown;
            DataGrid.PreviewMouseRightButtonDown += DataGrid_PreviewMouseRightButtonDown;
        }

        #region IBindingControl 成员
        //不考虑多次加载的情况
        public ObjectType TreeType
        {
            get { return ObjectType.MJNetDevice; }
        }

        //绑定数据
        public void Init()
        {
            // Queries only when the device tree exists and has a focused node; otherwise the grid
            // keeps whatever it already shows.
            if (DeviceTreeHelper.Single.TreeView != null && DeviceTreeHelper.Single.TreeView.FocusNode != null)
            {
                pagingDataGrid.QueryDeviceAction();
            }
        }

        public void Exit()
        {
           
        }

        public BaseDataGrid DataGrid
        {
            get
            {
                // Returns whichever grid pagingDataGrid currently exposes, so handlers attached in
                // Loaded stay bound to the grid of that moment.
                return pagingDataGrid.CurrentDataGrid;
            }
        }

        /// <summary>
        /// Written by the right-click and double-click handlers and read by the edit handler.
        /// </summary>
        public List<DeviceInfoRecord> SelectedRecords
        { 
           get;set;
        }

        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Resolves the row under the mouse; when the click is not on a row this is null and an
            // empty menu is assigned.
            var record = DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            var view = new ContextMenu();

            MenuItem item = null;
            // A fresh list on every right-click, so an earlier selection cannot leak into the new
            // menu.
            SelectedRecords = new List<DeviceInfoRecord>();

            if (record != null)
            {                
                // With three rows selected, right-clicking one of them takes all three;
                // right-clicking an unselected row, or having only one row selected, takes just
                // the clicked row.
                if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(record))
                {
                    SelectedRecords.Add(record as DeviceInfoRecord);
                }
                else
                {
                    foreach (DeviceInfoRecord selectedRecord in DataGrid.SelectedItems)
                    {
                        SelectedRecords.Add(selectedRecord);
                    }
                }

                // Edit and jump entries appear only for a single record, while the move entry
                // appears whenever a row was clicked.
                if (SelectedRecords.Count == 1)
                {
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    item.Click += new RoutedEventHandler(item_ModifyDevice_Click);
                    view.Items.Add(item);

                    view.Items.Add(new Separator());

                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key2400);
                    item.Click += new RoutedEventHandler(item_Skip_Click);
                    view.Items.Add(item);

                    view.Items.Add(new Separator());
                }

                item = new MenuItem();
                item.Header = LanguageManager.GetString(CommKey.Comm_Key2390);
                item.Click += new RoutedEventHandler(item_Move_Click);
                view.Items.Add(item);
            }

            DataGrid.ContextMenu = view;
        }

        /// <summary>
        /// 修改网络设备
        /// </summary>
        private void item_ModifyDevice_Click(object sender, RoutedEventArgs e)
        {
            //判断权限
            if (!PrivilegeHelper.Single.CheckPrivilege(2, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (SelectedRecords != null && SelectedRecords.Count > 0)
            {
                // Edits only the first record, locating its tree node by object type and ID with a
                // zero third component; no node means no dialog.
                var treeNode = DeviceTreeHelper.Single.GetNode(new IdentityGUID(SelectedRecords[0].ObjectType, SelectedRecords[0].ID, 0));
                if (treeNode != null)
                {
                    EditMJNetDeviceDialog dialog = new EditMJNetDeviceDialog(BusinessType.Modify, treeNode, treeNode.Identity.TypeID);
                    dialog.ShowDialog(null);
                }
            }
        }

        /// <summary>
        /// 跳转到节点树
        /// </summary>
        private void item_Skip_Click(object sender, RoutedEventArgs e)
        {
            // Uses the grid's current SelectedItem rather than SelectedRecords.
            if (pagingDataGrid.CurrentDataGrid.SelectedItem != null && pagingDataGrid.CurrentDataGrid.SelectedItem is DeviceInfoRecord)
            {
                DeviceTreeHelper.Single.SetFocusNode(pagingDataGrid.CurrentDataGrid.SelectedItem as DeviceInfoRecord);
            }
        }

        private void item_Move_Click(object sender, RoutedEventArgs e)
        {
            var recordCollection = pagingDataGrid.RecordList;
            // Move works on rows ticked with their check boxes across RecordList, independent of
            // the right-click selection; the count is 0 when nothing is ticked.
            var selectedRecords = recordCollection.Cast<DeviceInfoRecord>().ToList().FindAll(c => c.IsChecked);  //没有选中时为0
            List<BaseObject> devList = new List<BaseObject>();
            if (selectedRecords.Count > 0)
            {
                selectedRecords.ForEach(c =>
                {
                    // Records that have no matching tree node are left out of devList without
                    // notice.
                    var treeNode = DeviceTreeHelper.Single.GetNode(new IdentityGUID(c.ObjectType, c.ID, 0));
                    if (treeNode != null)
                    {
                        devList.Add(treeNode.ObjectInfo);
                    }
                });

                // Single-selection picker for the destination, with Group and Area in FilterType
                // and Organize in VisibilityType.
                SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Single);
                dialog.FilterType.Add(ObjectType.Group);
                dialog.FilterType.Add(ObjectType.Area);
                dialog.VisibilityType.Add(ObjectType.Organize);
                dialog.ShowDialog(dialogResultArgs =>
                    {
                        if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                        {
                            if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                            {
                                // Only the first chosen node becomes the destination; when
                                // MoveNodeDialog closes, Init re-queries the grid whatever its
                                // result.
                                MoveNodeDialog md = new MoveNodeDialog(devList, dialog.SelectedTreeNodeList[0].Node, ObjectType.MJNetDevice);
                                md.ShowDialog(dialogArgs =>
                                    {
                                        this.Init();
                                    });
                            }
                        }
                    });
            }
            else
            {
                // Shown instead of the picker when no row is ticked.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2402));
            }
        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            DevChkBox = sender as CheckBox;
        }

        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            // Ticking the header sets IsChecked on every record in RecordList; the unchecked
            // handler below clears them all the same way.
            var recordCollection = pagingDataGrid.RecordList;
            recordCollection.ToList().ForEach(c =>
            {
                (c as DeviceInfoRecord).IsChecked = true;
            });
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            var recordCollection = pagingDataGrid.RecordList;
            recordCollection.ToList().ForEach(c =>
            {
                (c as DeviceInfoRecord).IsChecked = false;
            });
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            var recordCollection = pagingDataGrid.RecordList;
            // If all records are ticked the header is set, and if none are it is cleared; for
            // example, with 5 records, 5 ticked gives true, 0 gives false, and 3 leaves the header
            // as it was.
            if (recordCollection.ToList().Count(c => (c as DeviceInfoRecord).IsChecked) == recordCollection.Count)
            {
                DevChkBox.IsChecked = true;
            }
            else if (recordCollection.ToList().Count(c => (c as DeviceInfoRecord).IsChecked) == 0)
            {
                DevChkBox.IsChecked = false;
            }
        }

        private void pagingDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Collects every selected row, but the reused edit handler opens only the first.
            SelectedRecords = new List<DeviceInfoRecord>();

            foreach (DeviceInfoRecord item in DataGrid.SelectedItems)
            {
                SelectedRecords.Add(item);
            }
            // Event args are passed as null; the edit handler does not read them.
            item_ModifyDevice_Click(sender, null);

        }

        /// <summary>
        /// Builds a grid record from a tree node, or returns null for a null node. ID, type and
        /// name come from node.Data, and the network fields come from ObjectInfo as MJNetDevice. An
        /// Online node state maps to AlreadConnect and every other state maps to NoConnect.
        /// </summary>
        private DeviceInfoRecord ConvertToControllerParams(BaseViewNode node)
        {
            DeviceInfoRecord dvr = null;
            if (node != null)
            {
                dvr = new DeviceInfoRecord();
                MJNetDevice dev = node.ObjectInfo as MJNetDevice;

                dvr.ID = node.Data.ID;
                dvr.ObjectType = (ObjectType)node.Data.TypeID;
                dvr.Name = node.Data.NodeName;

                dvr.Gateway = dev.Gateway;
                dvr.IP = dev.IP;
                dvr.MAC = dev.MAC;
                dvr.Model = dev.Model;
                dvr.SerialNumber = dev.SerialNumber;
                dvr.State = node.NodeState == TreeNodeState.Online ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;               
                dvr.SubMask = dev.SubMask;
            }

            return dvr;
        }
        #endregion
    }
}
