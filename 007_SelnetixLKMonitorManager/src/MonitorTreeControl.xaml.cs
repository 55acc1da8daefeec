/*
 * Shows a live, filterable feed of card-swipe records beside device and personnel trees, plus
 * capture pictures for a chosen record. On first load it builds the monitor-type list, wires the
 * grid events and waits for each tree helper's EndLoading to publish that tree's root and hook
 * node check changes. Init repeats that hookup when both roots already exist. Live pushes go
 * through Single_ActualTimeState, which filters by operator rights, checked doors and checked
 * monitor types. Checking a door node or a monitor type rebuilds the grid's filter from
 * SelectedDoor, and selecting a row looks for a matching picture in that day's local cache folder.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.LK.MonitorManager
{
    /// <summary>
    /// MonitorTreeControl.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorTreeControl : UserControl, IModuleControl
    {
        /// <summary>
        /// Caps CapturePictureList in Single_CaptureNotify. Each new picture goes in at index 0 and
        /// the last one is removed once the count passes this value, so the ten newest are kept.
        /// </summary>
        public const int CaptureCount = 10;//抓拍记录数量

        #region 依赖属性
        /// <summary>
        /// Null until the device tree helper raises EndLoading, which replaces it with a
        /// one-element collection holding the service root. SelectedDoor only walks element 0.
        /// </summary>
        public static readonly DependencyProperty DevTreeNodeListProperty =
                   DependencyProperty.Register("DevTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(MonitorTreeControl)
                   , new PropertyMetadata(null));
        public static readonly DependencyProperty PerTreeNodeListProperty =
                   DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(MonitorTreeControl)
                   , new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedModuleTypeProperty =
                   DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(MonitorTreeControl)
                   , new PropertyMetadata(ModuleType.Unknown));
        public static readonly DependencyProperty UseDeviceFilterProperty =
                   DependencyProperty.Register("UseDeviceFilter", typeof(bool), typeof(MonitorTreeControl)
                   , new PropertyMetadata(false));
        public static readonly DependencyProperty UsePersonnelFilterProperty =
                   DependencyProperty.Register("UsePersonnelFilter", typeof(bool), typeof(MonitorTreeControl)
                   , new PropertyMetadata(false));
        public static readonly DependencyProperty UseCaptureProperty =
                   DependencyProperty.Register("UseCapture", typeof(bool), typeof(MonitorTreeControl)
                   , new PropertyMetadata(false));
        /// <summary>
        /// Defaults to true and gates both live handlers, Single_ActualTimeState and
        /// Single_CaptureNotify. While it is false, incoming pushes are dropped rather than queued.
        /// </summary>
        public static readonly DependencyProperty UseNotifyProperty =
                   DependencyProperty.Register("UseNotify", typeof(bool), typeof(MonitorTreeControl)
                   , new PropertyMetadata(true));
        /// <summary>
        /// Turning the time condition on or off also copies the current StartTime and EndTime into
        /// the grid, so the grid always gets a consistent range with the flag.
        /// </summary>
        public static readonly DependencyProperty UseTimeConditionProperty =
                   DependencyProperty.Register("UseTimeCondition", typeof(bool), typeof(MonitorTreeControl),
                   new PropertyMetadata(false, (o, e) =>
                   {
                       var d = o as MonitorTreeControl;
                       d.swingCardDataGrid.UseTime = (bool)e.NewValue;
                       d.swingCardDataGrid.StartTime = d.StartTime;
                       d.swingCardDataGrid.EndTime = d.EndTime;
                   }));
        /// <summary>
        /// The default is computed once, when the property is registered at type initialisation,
        /// not per control instance. A value that is not strictly before EndTime is rejected by
        /// writing back the old value, and that write re-enters this callback. For example, with
        /// EndTime at 10:00, StartTime at 08:00 and a new value of 11:00, the value reverts to
        /// 08:00, the callback runs again and passes 08:00 to the grid, and the message is shown.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
                   DependencyProperty.Register("StartTime", typeof(DateTime), typeof(MonitorTreeControl),
                   new PropertyMetadata(DateTime.Now.AddDays(-1), (o, e) =>
                   {
                       var d = o as MonitorTreeControl;
                       if ((DateTime)e.NewValue < d.EndTime)
                       {
                           d.swingCardDataGrid.StartTime = d.StartTime;
                       }
                       else
                       {
                           d.StartTime = (DateTime)e.OldValue;
                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));//开始时间不能大于要结束时间！
                       }
                   }));
        /// <summary>
        /// Mirror of the StartTime rule: only a value strictly after StartTime reaches the grid. An
        /// equal or earlier value reverts to the old value through a re-entrant SetValue and shows
        /// the message.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
                   DependencyProperty.Register("EndTime", typeof(DateTime), typeof(MonitorTreeControl),
                   new PropertyMetadata(DateTime.Now, (o, e) =>
                   {
                       var d = o as MonitorTreeControl;
                       if ((DateTime)e.NewValue > d.StartTime)
                       {
                           d.swingCardDataGrid.EndTime = d.EndTime;
                       }
                       else
                       {
                           d.EndTime = (DateTime)e.OldValue;
                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1224));//结束日期不能小于开始日期！
                       }
                   }));
        public static readonly DependencyProperty CapturePictureListProperty =
                   DependencyProperty.Register("CapturePictureList", typeof(ObservableCollection<CapturePicturelRecord>), typeof(MonitorTreeControl)
                   , new PropertyMetadata(null));
        /// <summary>
        /// Reset to 0 in Init. Nothing else in this control reads or writes it.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty =
                   DependencyProperty.Register("EffectRadius", typeof(int), typeof(MonitorTreeControl)
                   , new PropertyMetadata(0));
        public static readonly DependencyProperty DisplayTypeListProperty =
                   DependencyProperty.Register("DisplayTypeList", typeof(ObservableCollection<CheckRecord>), typeof(MonitorTreeControl)
                   , new PropertyMetadata(null));
        #endregion

        #region 构造函数
        public MonitorTreeControl()
        {
            this.InitializeComponent();
            // Setup waits for Loaded because it touches named XAML children, such as cmbType and
            // swingCardDataGrid, and the tree helpers' singletons.
            this.Loaded += new RoutedEventHandler(MonitorTreeControl_Loaded);

        }

        private void MonitorTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself, so a control that is unloaded and loaded again does
            // not rebuild its lists or stack duplicate subscriptions.
            this.Loaded -= new RoutedEventHandler(MonitorTreeControl_Loaded);
            CapturePictureList = new ObservableCollection<CapturePicturelRecord>();
            //显示类型列表
            DisplayTypeList = new ObservableCollection<CheckRecord>();
            // Adds one check entry for each MonitorType value. The entry's tag is the enum's
            // integer, which is later compared against item.MonitorType in the live filter.
            foreach (MonitorType type in Enum.GetValues(typeof(MonitorType)))
            {
                DisplayTypeList.Add(new CheckRecord(LanguageManager.GetString(type), (int)type));
            }
            cmbType.CheckBoxValueChanged += new CheckBoxValueChangedHandler(cmbType_CheckBoxValueChanged);
            swingCardDataGrid.Communication = CloudCmdHelper.Communication;
            //右键菜单
            swingCardDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(CurrentDataGrid_PreviewMouseRightButtonDown);
            // The handler is removed before it is added, so it is attached at most once even if
            // this code runs again.
            swingCardDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown += new MouseButtonEventHandler(CurrentDataGrid_PreviewMouseRightButtonDown);
            //单击抓拍图像
            swingCardDataGrid.CurrentDataGrid.SelectionChanged += new SelectionChangedEventHandler(CurrentDataGrid_SelectionChanged);
            // Skipped in the designer so the tree-helper singletons are not touched at design
            // time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Runs when the device tree finishes loading. It publishes the root to the binding
                // and refreshes the grid. It then attaches the check handler to every node in the
                // tree, removing it first so a reload does not double it.
                LKDeviceTreeHelper.Single.EndLoading += (o, ex) =>
                {
                    DevTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode> { LKDeviceTreeHelper.Single.ServiceNode });
                    swingCardDataGrid.Refresh();
                    LKDeviceTreeHelper.Single.ServiceNode.Foreach(LKDeviceTreeHelper.Single.ServiceNode, node =>
                    {
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });
                    // Multi-select mode is only forced when the active module is this one, so the
                    // same shared tree keeps its mode for other modules.
                    if (CloudCmdHelper.CurrentModuleType == ModuleType.MonitorManager)
                    {
                        LKDeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                    }
                };

                // Same pattern for the personnel tree, except that the grid is not refreshed here.
                // Single_NodeCheckChanged ignores nodes that are not doors anyway.
                LKPersonnelTreeHelper.Single.EndLoading += (o, ex) =>
                {
                    PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode> { LKPersonnelTreeHelper.Single.ServiceNode });
                    LKPersonnelTreeHelper.Single.ServiceNode.Foreach(LKPersonnelTreeHelper.Single.ServiceNode, node =>
                    {
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });
                    if (CloudCmdHelper.CurrentModuleType == ModuleType.MonitorManager)
                    {
                        LKPersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                    }
                };
                // Live device state is delivered through this event. The remove-then-add pattern
                // keeps a single subscription.
                LKDeviceTreeHelper.Single.ActualTimeState -= new DeviceActualTimeStateHandlerV2(Single_ActualTimeState);
                LKDeviceTreeHelper.Single.ActualTimeState += new DeviceActualTimeStateHandlerV2(Single_ActualTimeState);
            }
        }

        #endregion

        #region 属性
        /// <summary>
        /// The inner data grid of swingCardDataGrid. Its ItemsSource, selection and context menu
        /// are used by the handlers below.
        /// </summary>
        public BaseDataGrid SwingCardGrid
        {
            get
            {
                return swingCardDataGrid.CurrentDataGrid;
            }
        }
        /// <summary>
        /// 返回选中的设备节点列表
        /// </summary>
        public List<BaseViewNode> SelectedDoor
        {
            // Built fresh on every read by walking the whole device tree from its first root. It
            // collects checked nodes whose object type is a Door or a subclass of it. The result
            // is empty when the tree is not loaded or nothing is checked, and callers treat an
            // empty list as no door filter.
            get
            {
                List<BaseViewNode> resultList = new List<BaseViewNode>();
                if (DevTreeNodeList != null && DevTreeNodeList.Count > 0)
                {
                    BaseViewNode startNode = DevTreeNodeList[0] as BaseViewNode;
                    startNode.Foreach(startNode, delegate (BaseViewNode getNode)
                    {
                        if (BaseObject.IsSubclassOf(getNode.ObjectInfo.ObjectType, ObjectType.Door)
                            && getNode.IsChecked)
                        {
                            resultList.Add(getNode);
                        }
                    });
                }
                return resultList;

            }
        }
        /// <summary>
        /// 设备树列表
        /// </summary>
        public ObservableCollection<NormalViewNode> DevTreeNodeList
        {
            get
            {
                return (ObservableCollection<NormalViewNode>)GetValue(MonitorTreeControl.DevTreeNodeListProperty);
            }
            set
            {
                SetValue(MonitorTreeControl.DevTreeNodeListProperty, value);
            }
        }
        /// <summary>
        /// 人员树列表
        /// </summary>
        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get
            {
                return (ObservableCollection<NormalViewNode>)GetValue(MonitorTreeControl.PerTreeNodeListProperty);
            }
            set
            {
                SetValue(MonitorTreeControl.PerTreeNodeListProperty, value);
            }
        }
        /// <summary>
        /// 显示的模块类型
        /// </summary>
        public ModuleType SelectedModuleType
        {
            get
            {
                return (ModuleType)GetValue(SelectedModuleTypeProperty);
            }
            set
            {
                SetValue(SelectedModuleTypeProperty, value);
            }
        }
        public bool UseDeviceFilter
        {
            get
            {
                return (bool)GetValue(UseDeviceFilterProperty);
            }
            set
            {
                SetValue(UseDeviceFilterProperty, value);
            }
        }
        public bool UsePersonnelFilter
        {
            get
            {
                return (bool)GetValue(UsePersonnelFilterProperty);
            }
            set
            {
                SetValue(UsePersonnelFilterProperty, value);
            }
        }
        public bool UseCapture
        {
            get
            {
                return (bool)GetValue(UseCaptureProperty);
            }
            set
            {
                SetValue(UseCaptureProperty, value);
            }
        }
        public bool UseNotify
        {
            get
            {
                return (bool)GetValue(UseNotifyProperty);
            }
            set
            {
                SetValue(UseNotifyProperty, value);
            }
        }
        public bool UseTimeCondition
        {
            get
            {
                return (bool)GetValue(UseTimeConditionProperty);
            }
            set
            {
                SetValue(UseTimeConditionProperty, value);
            }
        }
        public DateTime StartTime
        {
            get
            {
                return (DateTime)GetValue(StartTimeProperty);
            }
            set
            {
                SetValue(StartTimeProperty, value);
            }
        }
        public DateTime EndTime
        {
            get
            {
                return (DateTime)GetValue(EndTimeProperty);
            }
            set
            {
                SetValue(EndTimeProperty, value);
            }
        }
        public ObservableCollection<CapturePicturelRecord> CapturePictureList
        {
            get
            {
                return (ObservableCollection<CapturePicturelRecord>)GetValue(CapturePictureListProperty);
            }
            set
            {
                SetValue(CapturePictureListProperty, value);
            }
        }
        public int EffectRadius
        {
            get
            {
                return (int)GetValue(EffectRadiusProperty);
            }
            set
            {
                SetValue(EffectRadiusProperty, value);
            }
        }
        /// <summary>
        /// 显示类型列表
        /// </summary>
        public ObservableCollection<CheckRecord> DisplayTypeList
        {
            get
            {
                return (ObservableCollection<CheckRecord>)GetValue(DisplayTypeListProperty);
            }
            set
            {
                SetValue(DisplayTypeListProperty, value);
            }
        }
        #endregion
        #region 槽函数


        /// <summary>
        /// 设备实时状态
        /// </summary>
        /// <param name="cardInfoList"></param>
        private void Single_ActualTimeState(List<SwingCardInfo> cardInfoList)
        {
            // Null or empty batches are ignored, and so is everything while UseNotify is false.
            if (UseNotify && cardInfoList != null && cardInfoList.Count > 0)
            {
                // Each item passes through three filters in order (operator rights, checked doors,
                // checked monitor types) and only then becomes a grid row.
                foreach (var item in cardInfoList)
                {
                    //如果是录像机模块 没有这个设备返回
                    if (LKDeviceTreeHelper.Single.Communication != null &&
                        LKDeviceTreeHelper.Single.Communication.CurrentOperator != null &&
                        LKDeviceTreeHelper.Single.Communication.CurrentOperator.TypeID != (int)ObjectType.SuperAdministrator)
                    {
                        Dictionary<int, BaseViewNode> deviceDic;
                        // For operators other than the super administrator, an item is dropped
                        // unless its service appears in DoorDic and its door ID is in that
                        // service's door map. The super administrator, or a missing communication
                        // or operator, skips this check.
                        if (!LKDeviceTreeHelper.Single.DoorDic.TryGetValue(item.ServiceID, out deviceDic))
                        {
                            continue;
                        }
                        if (!deviceDic.ContainsKey(item.DoorGuid.ID))
                        {
                            continue;
                        }

                    }
                    // With no doors checked, every door passes. With doors checked, an item that
                    // has a door GUID must match one of them, while an item whose DoorGuid is
                    // Empty still passes.
                    if (SelectedDoor.Count > 0)
                    {
                        if (SelectedDoor.Count > 0 && item.DoorGuid != IdentityGUID.Empty)
                        {
                            BaseViewNode doorNode = SelectedDoor.Find(c => c.ObjectInfo.Identity == item.DoorGuid);
                            if (doorNode == null)
                            {
                                continue;
                            }
                        }
                    }
                    //判断消息类型是否被选中
                    if (swingCardDataGrid.MonitorTypes.Count <= 0 || swingCardDataGrid.MonitorTypes.Contains((int)item.MonitorType))
                    {
                        SwingCardRecord record = swingCardDataGrid.CreateSwingCardRecord(item);
                        var _recordList = swingCardDataGrid.RecordList;
                        if (_recordList != null)
                        {
                            if (!string.IsNullOrEmpty(record.PerLocation))
                            {
                                // Takes the department as the second-to-last path segment, with
                                // empty segments removed. For example, "A/B/C" gives B, while a
                                // single-segment location leaves Department unchanged.
                                string[] arrName = record.PerLocation.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                                if (arrName.Length > 1)
                                {
                                    record.Department = arrName[arrName.Length - 2];
                                }
                            }
                            // The newest record goes on top. TotalCount grows by one per inserted
                            // record, and since at most one row is added per pass, removing the
                            // last row keeps the list at ShowCount rows.
                            _recordList.Insert(0, record);

                            swingCardDataGrid.TotalCount = swingCardDataGrid.TotalCount + 1;
                            if (_recordList.Count > swingCardDataGrid.ShowCount)
                            {
                                _recordList.RemoveAt(_recordList.Count - 1);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 抓拍消息
        /// </summary>
        /// <param name="e"></param>
        void Single_CaptureNotify(CaptureEventArgs e)
        {
            if (UseNotify && !string.IsNullOrWhiteSpace(e.FileName))
            {
                // The picture is expected under AppPath\Cache\Local\<DirName>\<FileName>. If
                // either the folder or the file is missing, the notification is ignored.
                string dirpath = Path.Combine(Comm.Helper.PathHelper.AppPath, "Cache", "Local", e.DirName);
                string filePath = Path.Combine(dirpath, e.FileName);
                if (Directory.Exists(dirpath) && File.Exists(filePath))
                {
                    FileInfo fileInfo = new FileInfo(filePath);

                    CapturePicturelRecord pictureRecord = CapturePicturelRecord.Create(e.DirName, fileInfo);
                    var recordList = SwingCardGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;
                    // The picture is paired with the grid's top row, which is the most recently
                    // inserted live record. Nothing is added when the grid has no rows.
                    if (recordList.Count > 0)
                    {
                        pictureRecord.Record = recordList[0] as SwingCardRecord;
                        if (pictureRecord != null)
                        {
                            CapturePictureList.Insert(0, pictureRecord);
                            if (CapturePictureList.Count > CaptureCount)
                            {
                                CapturePictureList.RemoveAt(CapturePictureList.Count - 1);
                            }
                        }
                    }
                }
            }
        }

        void cmbType_CheckBoxValueChanged(CheckEventArgs e)
        {
            // The checked tags become the grid's monitor-type filter. The door filter is reapplied
            // from the current tree checks before refreshing, so both conditions stay in effect
            // together.
            swingCardDataGrid.MonitorTypes = e.CheckTags;
            swingCardDataGrid.SetFilterCondition(SelectedDoor);
            swingCardDataGrid.Refresh();
        }
        #endregion
        #region IModuleControl成员
        /// <summary>
        /// Fixed to MonitorManager. Init uses this value for menu loading and tree registration,
        /// and the Loaded handlers compare it against CloudCmdHelper's current module.
        /// </summary>
        public ModuleType CurrentModuleType { get { return ModuleType.MonitorManager; } }
        /// <summary>
        /// 初始化控件
        /// </summary>
        public void Init()
        {
            // Menus for both tree roots are loaded first, for this module's type. The rest runs
            // only when both roots exist; otherwise the EndLoading handlers do the hookup later.
            EffectRadius = 0;
            NormalViewNode.LoadMenu(LKDeviceTreeHelper.Single.ServiceNode, (int)this.CurrentModuleType, true);
            NormalViewNode.LoadMenu(LKPersonnelTreeHelper.Single.ServiceNode, (int)this.CurrentModuleType, true);
            if (LKDeviceTreeHelper.Single.ServiceNode != null && LKPersonnelTreeHelper.Single.ServiceNode != null)
            {
                // Registers this control's tree view with the device helper and the menu manager,
                // so tree operations for this module act on devTreeCtr.
                LKDeviceTreeHelper.Single.TreeView = devTreeCtr.Tree;
                MJMenuManager.Single.SetTreeView((int)this.CurrentModuleType, devTreeCtr.Tree);
                LKDeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                LKPersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                // Handlers are removed before being added, because the EndLoading handlers may
                // already have attached them.
                LKDeviceTreeHelper.Single.ServiceNode.Foreach(LKDeviceTreeHelper.Single.ServiceNode, node =>
                {
                    node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                    node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                });
                LKPersonnelTreeHelper.Single.ServiceNode.Foreach(LKPersonnelTreeHelper.Single.ServiceNode, node =>
                {
                    node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                    node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                });
                swingCardDataGrid.Refresh();
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Detaches the check handler from every node in both trees. Each node has at most one
            // copy, since every attach site removes first.
            LKDeviceTreeHelper.Single.ServiceNode.Foreach(LKDeviceTreeHelper.Single.ServiceNode, node =>
            {
                node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
            });
            LKPersonnelTreeHelper.Single.ServiceNode.Foreach(LKPersonnelTreeHelper.Single.ServiceNode, node =>
            {
                node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
            });
        }
        #endregion
        #region 私有函数
        void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the cursor. It is null when the click lands outside any row, and
            // then only an empty menu is assigned.
            BaseNotifyPropertyChanged obj = SwingCardGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            //右键菜单
            ContextMenu ctm = null;
            ctm = new ContextMenu { };
            List<SwingCardRecord> selectedList = new List<SwingCardRecord>();
            if (obj != null)
            {
                // A right-click on a row outside the current selection, or with a single
                // selection, targets only that row. A right-click inside a multi-row selection
                // targets the whole selection.
                if (SwingCardGrid.SelectedItems.Count == 1 || !SwingCardGrid.SelectedItems.Contains(obj))
                {
                    selectedList.Add(obj as SwingCardRecord);
                }
                else
                {
                    foreach (SwingCardRecord rec in SwingCardGrid.SelectedItems)
                    {
                        selectedList.Add(rec);
                    }
                }
                selectedList.FindAll(c => !string.IsNullOrWhiteSpace(c.CardNo));

            }
            SwingCardGrid.ContextMenu = ctm;
        }
        /// <summary>
        /// 选择了通行记录后，加载抓拍图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CurrentDataGrid_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null or not a record when the selection is cleared, and then the
            // picture list is left as it is.
            SwingCardRecord record = swingCardDataGrid.CurrentDataGrid.SelectedItem as SwingCardRecord;
            if (record != null)
            {
                InitCapturePicture(record);
            }
        }
        /// <summary>
        /// 设备节点选择发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Single_NodeCheckChanged(object sender, EventArgs e)
        {
            BaseViewNode currentNode = sender as BaseViewNode;
            // Both trees route here, but only door-type nodes change the grid. The door filter is
            // rebuilt from all checked doors, not only from this node.
            if (BaseObject.IsSubclassOf(currentNode.ObjectInfo.ObjectType, ObjectType.Door))
            {
                swingCardDataGrid.SetFilterCondition(SelectedDoor);
                swingCardDataGrid.Refresh();
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the selected capture image full screen in a modal dialog.
            if (listBox.SelectedItem != null && listBox.SelectedItem is CapturePicturelRecord)
            {
                CapturePicturelRecord picRecord = listBox.SelectedItem as CapturePicturelRecord;
                if (picRecord != null)
                {
                    var photoWin = new PhotoFullScreenDialog(picRecord.IMG);
                    photoWin.ShowDialog();
                }

            }
        }
        /// <summary>
        /// 筛选条件查询所有刷卡记录数据，导出刷卡记录到Excel中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Passes the grid's current condition string, so the export uses the same filters as
            // the on-screen list.
            LKExportCardRecordDialog dialog
                = new LKExportCardRecordDialog(swingCardDataGrid.ConditionString);
            dialog.ShowDialog();
        }

        /// <summary>
        /// 初始化抓拍图片
        /// </summary>
        /// <param name="record"></param>
        private void InitCapturePicture(SwingCardRecord record)
        {
            // A fresh collection replaces the old one, so only the picture matching the newly
            // selected record is shown.
            CapturePictureList = new ObservableCollection<CapturePicturelRecord>();
            //根据日期生成保存文件的路径
            string dirpath = Path.Combine(Comm.Helper.PathHelper.AppPath, "Cache", "Local", record.CreateDateTime.ToString("yyyyMMdd"));
            if (Directory.Exists(dirpath))
            {
                // Files are ordered newest-created first, so if several files match the record's
                // time, the most recently created one is picked.
                FileInfo[] fileInfos = FileHelper.GetFiles(dirpath);
                SortAsFileCreationTime(ref fileInfos);
                var list = fileInfos.ToList();
                int index = list.FindIndex(c =>
                {
                    // Only names with exactly six underscore-separated parts are considered. The
                    // sixth part's first six characters are read as HHmmss on the record's day.
                    // For example, "a_b_c_d_e_143005.jpg" gives 14:30:05. A match needs exact
                    // equality with CreateDateTime, including zero fractional seconds.
                    var nameArr = c.Name.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    string date = record.CreateDateTime.ToString("yyyyMMdd");
                    DateTime dt;
                    if (nameArr != null && nameArr.Length == 6)
                    {
                        dt = DateTime.Parse(string.Format("{0}-{1}-{2} {3}:{4}:{5}", date.Substring(0, 4), date.Substring(4, 2), date.Substring(6, 2), nameArr[5].Substring(0, 2), nameArr[5].Substring(2, 2), nameArr[5].Substring(4, 2)));
                        return dt == record.CreateDateTime;
                    }
                    return false;
                });
                if (index != -1)
                {
                    CapturePicturelRecord pictureRecord = CapturePicturelRecord.Create(record.CreateDateTime.ToString("yyyyMMdd"), fileInfos[index]);
                    pictureRecord.Record = record;
                    if (pictureRecord != null)
                    {
                        CapturePictureList.Add(pictureRecord);
                    }
                    if (CapturePictureList.Count > 0)
                    {
                        // Selecting the single loaded picture makes it the current item in the
                        // list box.
                        listBox.SelectedIndex = 0;
                    }
                }
            }
        }
        private void SortAsFileCreationTime(ref FileInfo[] arrFi)
        {
            // Compares y to x so the sort is descending: the latest CreationTime comes first.
            Array.Sort(arrFi, delegate(FileInfo x, FileInfo y) { return y.CreationTime.CompareTo(x.CreationTime); });
        }
        #endregion
    }
}
