/*
 * Hosts the authorization screen: a device tree and a personnel tree beside a paged grid of
 * authorization records. On first load it binds each tree to its helper's root node, wires
 * drag-and-drop between the two trees, and makes a selection change in either tree re-page the
 * grid around the focused node. A right-button press in the grid rebuilds its context menu from
 * the clicked or selected rows. The delete action collects the checked records, creates one
 * handler per matching type ID, runs those handlers one after another and then drops the rows that
 * succeeded. Init either hands the shared trees and menus to this module or blurs the screen when
 * the browse privilege is missing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Selnetix.CustomControl;
using System.Collections.ObjectModel;
using Selnetix.YKT.Windows;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using Selnetix.Language;
using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.AuthorizeManager
{
    /// <summary>
    /// AuthorizeTreeControl.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeTreeControl : UserControl, Selnetix.YKT.Windows.IModuleControl
    {
        /// <summary>
        /// Type IDs matched against a record's DoorGuid.TypeID (or DeviceGuid.TypeID for
        /// CU5816TypeID) to decide which authorize handlers to create; a type appearing in several
        /// records still yields only one handler.
        /// </summary>
        private const int LockDoorTypeID = 501;
        private const int EntranceGuardTypeID = 504;
        private const int ChannelTypeID = 502;
        private const int GateWayTypeID = 413;
        private const int TradePosTypeID = 401;
        private const int EntranceMonitorTypeID = 417;
        private const int CU5816TypeID = 226;

        /// <summary>
        /// Header "select all" checkbox, captured when it raises Loaded; it stays null until then,
        /// and chk_Per_Checked2 reads it.
        /// </summary>
        CheckBox PerChkBox;

        /// <summary>
        /// Each tree list holds one element, the helper's root node, and is replaced wholesale when
        /// that helper finishes loading.
        /// </summary>
        public static readonly DependencyProperty DevTreeNodeListProperty =
            DependencyProperty.Register("DevTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AuthorizeTreeControl));
        public static readonly DependencyProperty PerTreeNodeListProperty =
            DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AuthorizeTreeControl));

        /// <summary>
        /// Defaults are Unknown, 0 and false until a caller or binding sets them.
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(AuthorizeTreeControl), new PropertyMetadata(ModuleType.Unknown));

        public static readonly DependencyProperty EffectRadiusProperty =
             DependencyProperty.Register("EffectRadius", typeof(int), typeof(AuthorizeTreeControl), new PropertyMetadata(0));

        public static readonly DependencyProperty UseGroupDisplayProperty =
            DependencyProperty.Register("UseGroupDisplay", typeof(bool), typeof(AuthorizeTreeControl), new PropertyMetadata(false));

        /// <summary>
        /// Rows targeted by the last right-click menu; replaced with a fresh list on every
        /// right-button press in the grid and read by the add-authorize action.
        /// </summary>
        public List<AuthorizeRecord> SelectedRecords { get; set; }

        public AuthorizeTreeControl()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(AuthorizeTreeControl_Loaded);
        }

        /// <summary>
        /// Wires the trees, drag-drop handlers and grid events once the visual tree exists, because
        /// devTreeCtr, perTreeCtr and personnelDataGrid are only usable after InitializeComponent
        /// and loading.
        /// </summary>
        void AuthorizeTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the control re-enters the visual tree; unsubscribing
            // first keeps the tree, drag-drop and mouse handlers from being attached twice.
            this.Loaded -= new RoutedEventHandler(AuthorizeTreeControl_Loaded);

            // The grid gets its communication object before any tree selection can ask it to
            // refresh.
            personnelDataGrid.Communication = YKTCmdHelper.Communication;

            // Skipped in the designer, where the tree helpers' service data is not loaded.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                EventHandler devTreeLoaded = (o, ex) =>
                {
                    DevTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { DeviceTreeHelper.Single.ServiceNode as NormalViewNode });
                };
                EventHandler perTreeLoaded = (o, ex) =>
                {
                    PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode as NormalViewNode });
                };
                DeviceTreeHelper.Single.EndLoading += devTreeLoaded;
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The trees may have been read before this page was first shown.
                if (DeviceTreeHelper.Single.IsFinished) { devTreeLoaded(this, EventArgs.Empty); }
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }
            }
            // One handler per drag direction: each receives the two trees in opposite order, under
            // the operation privilege tag.
            PersonnelAuthorizeDragDropHanlder = new AuthorizeDragDropHanlder(this.perTreeCtr.Tree
                , this.devTreeCtr.Tree, PrivilegeTagBase.OperationPrivilege);
            DeviceAuthorizeDragDropHanlder = new AuthorizeDragDropHanlder(this.devTreeCtr.Tree
                , this.perTreeCtr.Tree, PrivilegeTagBase.OperationPrivilege);
            // Selecting a node in either tree re-pages the shared grid, so the grid follows
            // whichever tree was used last.
            devTreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(DeviceTree_SelectedItemChanged);
            perTreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(PersonnelTree_SelectedItemChanged);

            this.personnelDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown += new MouseButtonEventHandler(personnelDataGrid_PreviewMouseRightButtonDown);
        }

        /// <summary>
        /// Exposes the inner data grid that the context menu, row lookup and item removal all work
        /// on.
        /// </summary>
        public BaseDataGrid PersonnelGrid
        {
            get { return personnelDataGrid.CurrentDataGrid; }
        }

        /// <summary>
        /// Created in the Loaded handler, so both are null before the control has loaded.
        /// </summary>
        public AuthorizeDragDropHanlder PersonnelAuthorizeDragDropHanlder { get; set; }
        public AuthorizeDragDropHanlder DeviceAuthorizeDragDropHanlder { get; set; }

        public ObservableCollection<NormalViewNode> DevTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(DevTreeNodeListProperty); }
            set { SetValue(DevTreeNodeListProperty, value); }
        }

        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }

        public bool UseGroupDisplay
        {
            get { return (bool)GetValue(UseGroupDisplayProperty); }
            set { SetValue(UseGroupDisplayProperty, value); }
        }

        /// <summary>
        /// 设备树选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DeviceTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Points the grid at the focused device node in Device paging mode, then refreshes it
            // so the rows match the new node.
            personnelDataGrid.SetCurrentTreeNode(devTreeCtr.Tree.FocusNode, AuthorizePagingMode.Device);
            personnelDataGrid.Refresh();
        }

        void PersonnelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Same as the device handler but in Personnel paging mode, so the grid shows records
            // for the focused personnel node.
            personnelDataGrid.SetCurrentTreeNode(perTreeCtr.Tree.FocusNode, AuthorizePagingMode.Personnel);
            personnelDataGrid.Refresh();
        }

        #region 授权菜单

        /// <summary>
        /// Builds a new context menu on every right-button press, before the menu opens, so it
        /// always reflects the row under the cursor and the current selection.
        /// </summary>
        void personnelDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the record under the mouse; null when the press lands outside any row, which
            // leaves the menu empty.
            var authorizeRecord = this.PersonnelGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu cm = null;//菜单
            cm = new ContextMenu();
            MenuItem menuItem = null;
            SelectedRecords = new List<AuthorizeRecord>();
            if (authorizeRecord != null)
            {
                // The menu targets only the clicked row when one row is selected or the clicked
                // row is outside the selection. Example: three rows selected and one of them
                // right-clicked gives three records. Right-clicking an unselected row in that
                // state gives one record.
                if ((this.PersonnelGrid.SelectedItems.Count == 1)
                    || !this.PersonnelGrid.SelectedItems.Contains(authorizeRecord))
                {
                    SelectedRecords.Add(authorizeRecord as AuthorizeRecord);
                }
                else
                {
                    foreach (AuthorizeRecord item in this.PersonnelGrid.SelectedItems)
                    {
                        SelectedRecords.Add(item);
                    }
                }
                // Jump items appear only for a single target because each jumps to one device or
                // person; with three targets the menu holds just the separator and delete.
                if (SelectedRecords.Count == 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2807);
                    menuItem.Click += new RoutedEventHandler(item_SkipToDevice_Click);
                    cm.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2808);
                    menuItem.Click += new RoutedEventHandler(item_SkipToPersonnel_Click);
                    cm.Items.Add(menuItem);
                }
                if (SelectedRecords.Count >= 1)
                {
                    cm.Items.Add(new Separator());

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2809);
                    menuItem.Click += new RoutedEventHandler(item_DeleteAuthorize_Click);
                    cm.Items.Add(menuItem);
                }
            }

            // Assigning the menu here replaces any earlier one; an empty menu is set when no row
            // was hit.
            PersonnelGrid.ContextMenu = cm;
        }

        //右键菜单（跳转到设备）
        void item_SkipToDevice_Click(object sedner, RoutedEventArgs e)
        {
            // Uses the grid's SelectedItem rather than SelectedRecords, so the jump follows the
            // grid's current selection.
            var record = PersonnelGrid.SelectedItem as AuthorizeRecord;
            if (record != null)
            {
                // Setting FocusNode moves the device tree to the node found by the record's
                // DoorGuid.
                this.devTreeCtr.Tree.FocusNode = DeviceTreeHelper.Single.GetNode(record.DoorGuid);
            }
        }

        //右键菜单（跳转到人员）
        void item_SkipToPersonnel_Click(object sender, RoutedEventArgs e)
        {
            var record = PersonnelGrid.SelectedItem as AuthorizeRecord;
            if (record != null)
            {
                // Looks the person up by PersonnelID and focuses the parent node, not the person;
                // nothing changes when the node or its parent is missing.
                var perDetail = PersonnelTreeHelper.Single.GetNode(record.PersonnelID);
                if (perDetail != null && perDetail.Parent != null)
                {
                    this.perTreeCtr.Tree.FocusNode = perDetail.Parent;
                }
            }
        }

        //人员授权
        void item_AddAuthorize_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation first; all work runs inside the dialog callback and only after
            // OK.
            MessageBoxEx.ShowDialog(
               LanguageManager.GetString(CommKey.Comm_Key764),
               MessageBoxButtons.OK | MessageBoxButtons.Cancel,
               dialogResult =>
               {
                   if (dialogResult != DialogResultEx.OK)
                   {
                       return;
                   }
                   if (SelectedRecords == null || SelectedRecords.Count == 0)
                   {
                       return;
                   }

                   Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                   // Copies SelectedRecords because the next right-button press replaces that list
                   // while this work may still be running.
                   List<AuthorizeRecord> recordList = new List<AuthorizeRecord>(SelectedRecords);

                   List<BaseAuthorize> authorizeList = new List<BaseAuthorize>();
                   // Only the lock-door, entrance-guard and channel handlers are considered here,
                   // chosen from the DoorGuid type IDs present.
                   if (recordList.Exists(c => (int)c.DoorGuid.TypeID == LockDoorTypeID))
                   {
                       authorizeList.Add(new DKAuthorize());
                   }
                   if (recordList.Exists(c => (int)c.DoorGuid.TypeID == EntranceGuardTypeID))
                   {
                       authorizeList.Add(new BLAuthorize());
                   }
                   if (recordList.Exists(c => (int)c.DoorGuid.TypeID == ChannelTypeID))
                   {
                       authorizeList.Add(new S7Authorize());
                   }

                   // Groups card authorizations by device IP. Example: two records on devices
                   // sharing one IP produce one key with two entries. Records whose device node is
                   // missing or not an MJNetDevice are left out of the dictionary.
                   recordList.ForEach(c =>
                   {
                       CardAuthorize cardAuthorize = c.CreateCardAuthorize();
                       var deviceNode = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                       if (deviceNode != null && deviceNode.ObjectInfo is MJNetDevice)
                       {
                           var device = deviceNode.ObjectInfo as MJNetDevice;
                           if (!authorizeDic.ContainsKey(device.IP))
                           {
                               authorizeDic.Add(device.IP, new List<CardAuthorize>() { cardAuthorize });
                           }
                           else
                           {
                               authorizeDic[device.IP].Add(cardAuthorize);
                           }
                       }
                   });

                   // Every handler receives the same IP-keyed dictionary, and the completion
                   // message shows after the last handler finishes.
                   Selnetix.Comm.CommFunction.AsynForeachList(authorizeList,
                       (authorizeItem, nextAction) =>
                       {
                           // Here the next handler starts only once isFinished is true.
                           authorizeItem.Authorize(authorizeDic, (resultDic, isFinished) =>
                           {
                               if (isFinished)
                                   nextAction.Invoke();
                           });
                       },
                       () =>
                       {
                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key765));
                       });
               });
        }

        //修改授权
        void item_ModifyAuthorize_Click(object sender, RoutedEventArgs e)
        {
        }

        //删除授权
        void item_DeleteAuthorize_Click(object sender, RoutedEventArgs e)
        {
            // Deletion acts on records whose IsChecked is true, not on the rows captured by the
            // right-click.
            var RecordList = this.personnelDataGrid.RecordList;

            List<BaseNotifyPropertyChanged> findAllList = RecordList.ToList().FindAll(c => (c as AuthorizeRecord).IsChecked == true);

            // With nothing checked the user gets a message and no dialog or removal runs.
            if (findAllList.Count > 0)
            {
                MessageBoxEx.ShowDialog(
                    LanguageManager.GetString(CommKey.Comm_Key767),
                    MessageBoxButtons.OK | MessageBoxButtons.Cancel,
                    dialogResult =>
                    {
                        if (dialogResult != DialogResultEx.OK)
                        {
                            return;
                        }

                        List<Tuple<YKTResultCode, AuthorizeRecord>> resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
                        // Narrows the checked items to AuthorizeRecord so the type tests and
                        // handlers can read DoorGuid, DeviceGuid and ID.
                        List<AuthorizeRecord> tmpList = new List<AuthorizeRecord>();
                        foreach (var item in findAllList)
                        {
                            tmpList.Add(item as AuthorizeRecord);
                        }

                        // Creates one handler for each type ID found among the checked records;
                        // each handler is then given the whole checked list.
                        List<BaseAuthorize> authorizeList = new List<BaseAuthorize>();
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == LockDoorTypeID))
                        {
                            authorizeList.Add(new DKAuthorize());
                        }
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == EntranceGuardTypeID))
                        {
                            authorizeList.Add(new BLAuthorize());
                        }
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == ChannelTypeID))
                        {
                            authorizeList.Add(new S7Authorize());
                        }
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == GateWayTypeID))
                        {
                            authorizeList.Add(new F398Authorize());
                        }
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == TradePosTypeID))
                        {
                            authorizeList.Add(new F390Authorize());
                        }
                        // This case tests DeviceGuid.TypeID, while every other case tests
                        // DoorGuid.TypeID.
                        if (tmpList.Exists(c => (int)c.DeviceGuid.TypeID == CU5816TypeID))
                        {
                            authorizeList.Add(new CU5816Authorize());
                        }
                        if (tmpList.Exists(c => (int)c.DoorGuid.TypeID == EntranceMonitorTypeID))
                        {
                            authorizeList.Add(new F396Authorize());
                        }

                        // Handlers run one at a time: the next starts only when the current one
                        // reports isFinished, and the final callback runs after all of them.
                        Selnetix.Comm.CommFunction.AsynForeachList(authorizeList,
                            (authorizeItem, nextAction) =>
                            {
                                authorizeItem.RemoveAuthorize(tmpList, (resultDic, isFinished) =>
                                {
                                    // Results arrive as (result code, record) pairs and may come
                                    // in several batches before isFinished, so each batch is
                                    // appended to resultList.
                                    if (resultDic != null && resultDic.Count > 0)
                                        resultList.AddRange(resultDic);
                                    if (isFinished)
                                        nextAction.Invoke();
                                });
                            },
                            () =>
                            {
                                // Only rows whose result code is OK are taken out of the grid's
                                // items source; failed deletions stay visible.
                                var tmpRecordList = PersonnelGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;
                                foreach (var item in resultList)
                                {
                                    if (YKTResultCodeHelper.IsOK(item.Item1))
                                    {
                                        // The index comes from a snapshot, which is valid because
                                        // nothing changes the collection between FindIndex and
                                        // RemoveAt; only the first row with a matching ID is
                                        // removed per result.
                                        int index = tmpRecordList.ToList().FindIndex(c => (c as AuthorizeRecord).ID == item.Item2.ID);
                                        if (index != -1)
                                            tmpRecordList.RemoveAt(index);
                                    }
                                }
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key768));
                                // After the success message the grid is refreshed so it matches
                                // the current tree node again.
                                this.personnelDataGrid.Refresh();
                            });
                    });
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key769));
            }
        }

        #endregion

        #region 全选

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as CheckBox;
        }

        /// <summary>
        /// Header checkbox checked: marks every record in the grid's record list as checked.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> RecordList = this.personnelDataGrid.RecordList;
            var value = RecordList.ToList();
            value.ForEach(c => ((AuthorizeRecord)c).IsChecked = true);
        }

        /// <summary>
        /// Header checkbox cleared: unchecks every record.
        /// </summary>
        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> RecordList = this.personnelDataGrid.RecordList;
            var value = RecordList.ToList();
            value.ForEach(c => ((AuthorizeRecord)c).IsChecked = false);
        }

        /// <summary>
        /// Keeps the header checkbox in step with the rows. Example: with five records, five
        /// checked sets it to true and zero checked sets it to false. Three checked leaves it as it
        /// was.
        /// </summary>
        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            ObservableCollection<BaseNotifyPropertyChanged> RecordList = this.personnelDataGrid.RecordList;
            var value = RecordList.ToList();
            if (value.Count(c => (c as AuthorizeRecord).IsChecked) == RecordList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (value.Count(c => (c as AuthorizeRecord).IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }

        #endregion

        #region "导入授权表"

        /// <summary>
        /// Opens the import dialog with no precondition, unlike export, which needs rows.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            var importAuthorizeDialog = new ImportAuthorizeDialog();
            importAuthorizeDialog.ShowDialog(null);
        }

        #endregion

        #region "导出授权表"

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Export needs at least one record in the grid; otherwise a message is shown and no
            // dialog opens.
            if (this.personnelDataGrid.RecordList != null && this.personnelDataGrid.RecordList.Count > 0)
            {
                var exportAuthorizeDialog = new ExportAuthorizeDialog(personnelDataGrid);
                exportAuthorizeDialog.ShowDialog(null);
            }
            else
            {
                Selnetix.CustomControl.MessageBoxEx.ShowDialog(
                  LanguageManager.GetString(CommKey.Comm_Key1783));
            }
        }

        #endregion

        #region "导出授权物理卡号"

        private void btnExportBOM_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as the table export, with its own message key.
            if (this.personnelDataGrid.RecordList != null && this.personnelDataGrid.RecordList.Count > 0)
            {
                var exportAuthorizeDialog = new ExportAuthorizeBOMDialog(personnelDataGrid);
                exportAuthorizeDialog.ShowDialog(null);
            }
            else
            {
                Selnetix.CustomControl.MessageBoxEx.ShowDialog(
                  LanguageManager.GetString(CommKey.Comm_Key1894));
            }
        }

        #endregion
        /// <summary>
        /// Opens the authorize group manager dialog; it does not read the grid or the trees.
        /// </summary>
        private void btnAuthorizeGroupManager_Click(object sneder, RoutedEventArgs e)
        {
            var authorizeGroupManagerDialog = new AuthotizeGroupManagerDialog();
            authorizeGroupManagerDialog.ShowDialog(null);
        }
        #region IModuleControl 成员

        /// <summary>
        /// The module type is cast to int as the menu and tree-view key in Init.
        /// </summary>
        public ModuleType CurrentModuleType
        {
            get { return ModuleType.AuthorityManager; }
        }

        public void Init()
        {
            // Without the authorize browse privilege, the tree and menu wiring is skipped and
            // the screen is blurred via EffectRadius, which the root Grid's BlurEffect binds to.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AuthorizeManager, PrivilegeTag.Browse, false))
            {
                EffectRadius = 0;
                // Loads the context menus of both trees' root nodes for this module, so the shared
                // trees show this module's menu items.
                NormalViewNode.LoadMenu(DeviceTreeHelper.Single.ServiceNode as NormalViewNode, (int)CurrentModuleType, true);
                NormalViewNode.LoadMenu(PersonnelTreeHelper.Single.ServiceNode as NormalViewNode, (int)CurrentModuleType, true);

                // The device tree helper and the menu manager are pointed at this control's device
                // tree; the personnel helper below gets the personnel tree.
                DeviceTreeHelper.Single.TreeView = devTreeCtr.Tree;
                MJMenuManager.Single.SetTreeView((int)CurrentModuleType, devTreeCtr.Tree);
                // Both trees are switched to multi-select while this module owns them (each root
                // is set only once its tree has been read from the service).
                if (DeviceTreeHelper.Single.ServiceNode != null)
                {
                    DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                }

                PersonnelTreeHelper.Single.TreeView = perTreeCtr.Tree;
                if (PersonnelTreeHelper.Single.ServiceNode != null)
                {
                    PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                }
            }
            else
            {
                // A radius of 10 blurs the screen; none of the tree, menu or mode settings above
                // are applied.
                EffectRadius = 10;
            }
        }

        public void Dispose()
        {
        }
        #endregion
    }
}
