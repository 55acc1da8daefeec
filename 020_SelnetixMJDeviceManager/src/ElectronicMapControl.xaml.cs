/*
 * Shows an area's map image on a canvas, with one draggable marker control for each door node
 * under the focused tree node, and keeps a running list of recent card-swipe records. Init builds
 * the markers and places each one at its saved position, or by an automatic row layout once the
 * marker has loaded. Exit and SaveLayout_Click read back the canvas positions and send a changed
 * area through Cmd0x0005. Door commands from a single marker or from a batch of checked markers go
 * through the two ProcessAction overloads, which dispatch on door type. The fields tmpX, setTop
 * and index2 hold the layout cursor and are reset together before each layout pass.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Search;
using Selnetix.YKT.Protocol;
using System.Windows.Controls.Primitives;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using Selnetix.Language;
using Selnetix.F370_390.SDK;
using System.Windows.Threading;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    public partial class ElectronicMapControl : UserControl, IBindingControl
    {
        #region Attribute

        /// <summary>
        /// 当前设置时的TOP值
        /// </summary>
        double setTop = 0;

        /// <summary>
        /// X position where the automatic layout places the next marker. It grows by the marker
        /// width plus 15 and goes back to 0 on each wrap. The drag handler declares a local
        /// variable with the same name, which hides this field inside that method.
        /// </summary>
        double tmpX = 0;

        #region DependencyProperty

        /// <summary>
        /// 门图像源Dependency属性
        /// </summary>
        public static readonly DependencyProperty MapSourceProperty =
            DependencyProperty.Register("MapSource", typeof(BitmapImage), typeof(ElectronicMapControl));

        /// <summary>
        /// 门伸展集合Dependency属性
        /// </summary>
        public static readonly DependencyProperty StretchListProperty =
            DependencyProperty.Register("StretchList", typeof(ObservableCollection<KeyValuePair<string, Stretch>>), typeof(ElectronicMapControl));

        /// <summary>
        /// 门伸展方式Dependency属性
        /// </summary>
        public static readonly DependencyProperty SelectedStretchProperty =
            DependencyProperty.Register("SelectedStretch", typeof(Stretch), typeof(ElectronicMapControl), new PropertyMetadata(Stretch.Uniform));

        /// <summary>
        /// 是否使用锁
        /// </summary>
        public static readonly DependencyProperty UseLockProperty =
            DependencyProperty.Register("UseLock", typeof(bool), typeof(ElectronicMapControl), new PropertyMetadata(false));

        /// <summary>
        /// 命令Dependency属性
        /// </summary>
        public static readonly DependencyProperty CommandListProperty =
            DependencyProperty.Register("CommandList", typeof(ObservableCollection<KeyValuePair<MapCommandType, string>>), typeof(ElectronicMapControl));

        /// <summary>
        /// 选定的命令Dependency属性
        /// </summary>
        public static readonly DependencyProperty SelectedCommandProperty =
            DependencyProperty.Register("SelectedCommand", typeof(MapCommandType), typeof(ElectronicMapControl), new PropertyMetadata(MapCommandType.OpenDoor));

        /// <summary>
        /// 识别记录集合Dependency属性
        /// </summary>
        public static readonly DependencyProperty SwingRecordListProperty =
            DependencyProperty.Register("SwingRecordList", typeof(ObservableCollection<SwingCardRecord>), typeof(ElectronicMapControl));

        /// <summary>
        /// 是否使用全屏Dependency属性
        /// </summary>
        public static readonly DependencyProperty UseFullScreenProperty =
            DependencyProperty.Register("UseFullScreen", typeof(bool), typeof(ElectronicMapControl), new PropertyMetadata(false));
        #endregion

        #endregion

        #region Define

        /// <summary>
        /// 构造一个电子地图控件
        /// </summary>
        public ElectronicMapControl()
        {
            InitializeComponent();
            // The collection must be assigned before the Add calls below, because the property
            // getter reads it back from the dependency property.
            this.StretchList = new ObservableCollection<KeyValuePair<string, Stretch>>();
            this.CacheMapCtrList = new List<MapDeviceControl>();
            // Four entries pair a localized label with each Stretch mode, in the order None, Fill,
            // Uniform, UniformToFill. The bound selector lists them in that order, and
            // SelectedStretch defaults to Uniform.
            this.StretchList.Add(new KeyValuePair<string, Stretch>(LanguageManager.GetString(CommKey.Comm_Key3239), Stretch.None));
            this.StretchList.Add(new KeyValuePair<string, Stretch>(LanguageManager.GetString(CommKey.Comm_Key3240), Stretch.Fill));
            this.StretchList.Add(new KeyValuePair<string, Stretch>(LanguageManager.GetString(CommKey.Comm_Key3241), Stretch.Uniform));
            this.StretchList.Add(new KeyValuePair<string, Stretch>(LanguageManager.GetString(CommKey.Comm_Key3242), Stretch.UniformToFill));
            // Fills the command list for MapCommandType. The batch button reads the chosen entry
            // from SelectedCommand.
            this.CommandList = CommHelper.Fill<MapCommandType>();

            // Subscribing to live events and creating the record list are left until the control
            // first loads.
            Loaded += ElectronicMapControl_Loaded;
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ElectronicMapControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooking makes this setup run only on the first Loaded, even if the control is
            // later unloaded and loaded again.
            Loaded -= ElectronicMapControl_Loaded;

            // Removing the handler before adding it keeps this instance attached to the shared
            // DeviceTreeHelper event at most once.
            DeviceTreeHelper.Single.ActualTimeState -= Single_ActualTimeState;
            DeviceTreeHelper.Single.ActualTimeState += Single_ActualTimeState;

            // The record list is created here and not in the constructor. Single_ActualTimeState
            // and PathButton_Click_2 read it without a null check, so both depend on this step
            // having run.
            this.SwingRecordList = new ObservableCollection<SwingCardRecord>();
        }

        /// <summary>
        /// SNP实时监控事件处理函数
        /// </summary>
        /// <param name="e"></param>
        void Single_ActualTimeState(SwingCardInfoEventArgs e)
        {
            // Handles one live swipe event: it builds a record from the event's state, fills in a
            // department when possible, and puts the record at the top of the list.
            SwingCardRecord record = SwingCardRecord.CreateRecord(e.ActualTimeState);
            if (!String.IsNullOrEmpty(record.PerLocation))
            {
                // Splits the location path on "/" and drops empty parts. For "HQ/Sales/Floor2" the
                // parts are [HQ, Sales, Floor2], so Department becomes "Sales", the next-to-last
                // part. A path with only one part leaves Department as CreateRecord set it.
                String[] array = record.PerLocation.Split(new String[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (array.Length > 1)
                {
                    record.Department = array[array.Length - 2];
                }
            }

            // The newest record goes to index 0. Each event inserts exactly one record, so
            // removing one from the end when the count goes above 30 keeps the list at 30 at most,
            // and the oldest record is the one dropped.
            this.SwingRecordList.Insert(0, record);
            if (SwingRecordList.Count > 30)
            {
                SwingRecordList.RemoveAt(this.SwingRecordList.Count - 1);
            }
        }

        /// <summary>
        /// 树类型
        /// </summary>
        public ObjectType TreeType
        {
            // Always reports Area. The control works on area nodes of the device tree.
            get { return ObjectType.Area; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Rebuilds the map from scratch. Clearing the canvas and the cache together keeps
            // CacheMapCtrList in line with the canvas children. Resetting the layout cursor means
            // unsaved markers are placed again from the top-left.
            this.canvas.Children.Clear();
            this.CacheMapCtrList.Clear();
            this.tmpX = 0;
            this.setTop = 0;
            index2 = 1;
            // With no tree or no focused node, the method stops here. The canvas is left empty,
            // and CurrentArea and MapSource keep their earlier values.
            if (DeviceTreeHelper.Single.TreeView != null && DeviceTreeHelper.Single.TreeView.FocusNode != null)
            {
                BaseViewNode baseViewNode = DeviceTreeHelper.Single.TreeView.FocusNode;
                // The cast gives null when the focused node is not an area. The method then
                // returns with an empty canvas and the previous map image still showing.
                CurrentArea = baseViewNode.ObjectInfo as Area;
                if (this.CurrentArea == null)
                {
                    return;
                }
                // The map picture comes from the area's stored image bytes.
                this.MapSource = ImageHelper.ByteArrayToBitmapImage(this.CurrentArea.MapBuff);
                // Gets the door-type nodes under the focused area node. Each one becomes one
                // marker.
                List<BaseViewNode> list = DeviceTreeHelper.Single.GetSpecifyTypeNodes(baseViewNode, ObjectType.Door);
                foreach (BaseViewNode node in list)
                {
                    MapDeviceControl ctr = new MapDeviceControl(node);
                    // The mouse handlers below drive dragging, and the two actions send the
                    // marker's own open and close requests through ProcessAction.
                    ctr.MouseLeftButtonDown += ctr_MouseLeftButtonDown;
                    ctr.MouseLeftButtonUp += ctr_MouseLeftButtonUp;
                    ctr.MouseMove += ctr_MouseMove;
                    ctr.OpenDoorAction = OpenDoorClick;
                    ctr.CloseDoorAction = CloseDoorClick;
                    this.CacheMapCtrList.Add(ctr);
                    this.canvas.Children.Add(ctr);
                    MapDevice md;
                    // A saved entry, matched by the door node's identity, sets both the marker's
                    // visibility and its position right away.
                    if (this.CurrentArea.MapDeviceList.Count > 0
                        && this.CurrentArea.MapDeviceList.TryGetValue(node.Identity, out md))
                    {
                        ctr.Visibility = md.IsVisble ? Visibility.Visible : Visibility.Collapsed;
                        Canvas.SetLeft(ctr, md.PointX);
                        Canvas.SetTop(ctr, md.PointY);
                    }
                    else
                    {
                        // A marker without a saved entry is placed only once it has loaded. The
                        // row layout needs the marker's ActualWidth and ActualHeight, which stay 0
                        // until WPF has measured it.
                        ctr.Loaded += ctr_Loaded;
                    }
                }
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {
            // With no area there is nothing to compare or save, so the method returns without
            // doing anything.
            if (CurrentArea == null)
            {
                return;
            }
            // Collects a position for every cached marker, hidden ones included. A marker that has
            // never been placed has no Canvas.Left set, so Canvas.GetLeft returns NaN for it.
            Dictionary<IdentityGUID, MapDevice> mapDevList = new Dictionary<IdentityGUID, MapDevice>();
            if (this.CacheMapCtrList.Count > 0)
            {
                this.CacheMapCtrList.ToList().ForEach(c =>
                {
                    MapDevice md = c.GetMapDevice();
                    md.PointX = Canvas.GetLeft(c);
                    md.PointY = Canvas.GetTop(c);
                    // When two markers have the same identity, the first one's position is kept.
                    if (!mapDevList.ContainsKey(md.Identity))
                    {
                        mapDevList.Add(md.Identity, md);
                    }
                });
            }
            // A request is sent only when ComparentDevice reports that the collected list differs
            // from the area's current one.
            bool isSame = CurrentArea.ComparentDevice(mapDevList);
            if (!isSame)
            {
                // Looks up the area's tree node by identity and gives a clone of its object the
                // new device list. CurrentArea itself is not assigned. If the node is missing,
                // nothing is sent.
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(CurrentArea.Identity);
                if (node != null)
                {
                    Area newOne = BaseObject.Clone<Area>(node.ObjectInfo as Area);
                    newOne.MapDeviceList = mapDevList;
                    // Only failures are handled: they are written to the log, and the user sees
                    // nothing. Exit never reports success.
                    YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                //防止视图操作导致的异常
                                string logInfo = string.Format("修改电子地图上的设备失败 原因：{0}",
                                    LanguageManager.GetString(resultCode));
                                Log.WriteLog(logInfo);
                            }
                        }, newOne);  
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// ctr控件载入
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        void ctr_Loaded(object o, RoutedEventArgs e)
        {
            // Places a marker that had no saved position once it has finished loading.
            SetMapDeviceControlLayout(o as MapDeviceControl);
        }

        #region SetMapDeviceControlLayout
        /// <summary>
        /// Row counter for the automatic layout. It starts at 1 so that the first wrap lands one
        /// control height down. PathButtonLayout_Click and Init reset it together with tmpX and
        /// setTop.
        /// </summary>
        int index2 = 1;
        /// <summary>
        /// 设置自己控件的布局
        /// </summary>
        /// <param name="control"></param>
        void SetMapDeviceControlLayout(MapDeviceControl control)
        {
            // The marker unhooks itself, so it is laid out at most once through Loaded.
            // PathButtonLayout_Click calls this method directly as well, and removing a handler
            // that is not attached does nothing.
            control.Loaded -= ctr_Loaded;

            // The marker goes at the current cursor first; the cursor then moves on for the next
            // marker.
            Canvas.SetLeft(control, this.tmpX);
            Canvas.SetTop(control, setTop);

            // Checks whether one more marker would fit on this row. With a canvas 800 wide and
            // markers 100 wide, the cursor steps through 0, 115, 230 and so on up to 690. At 690,
            // 805 < 700 is false, so the row wraps after seven markers. If the canvas width is
            // still 0, every marker wraps, and each one gets its own row at X 0.
            if (this.tmpX + control.ActualWidth + 15 < this.canvas.ActualWidth - control.ActualWidth)
            {
                this.tmpX += control.ActualWidth + 15;
            }
            else
            {
                // The next row's top is the marker height times the row count, plus 15. With a
                // height of 40 the rows start at 55, 95 and 135. So the first gap is 15 and later
                // rows touch.
                setTop = control.ActualHeight * index2 + 15;
                tmpX = 0;
                index2++;
            }
        }
        #endregion

        #endregion

        #region Combind Field

        /// <summary>
        /// CurrentArea
        /// </summary>
        public Area CurrentArea
        {
            // Set by Init from the focused tree node. Exit and SaveLayout_Click read it to decide
            // whether there is anything to save.
            get;
            set;
        }

        /// <summary>
        /// 缓存的地图设备控件列表
        /// </summary>
        public List<MapDeviceControl> CacheMapCtrList
        {
            // Holds one marker per door node, in the order they were added to the canvas.
            // Filtering, selection, batch commands and saving all work from this list.
            get;
            set;
        }

        /// <summary>
        /// 地图源
        /// </summary>
        public BitmapImage MapSource
        {
            get { return (BitmapImage)GetValue(MapSourceProperty); }
            set { SetValue(MapSourceProperty, value); }
        }

        /// <summary>
        /// 拉伸列表集合
        /// </summary>
        public ObservableCollection<KeyValuePair<string, Stretch>> StretchList
        {
            get { return (ObservableCollection<KeyValuePair<string, Stretch>>)GetValue(StretchListProperty); }
            set { SetValue(StretchListProperty, value); }
        }

        /// <summary>
        /// 选定的拉伸
        /// </summary>
        public Stretch SelectedStretch
        {
            get { return (Stretch)GetValue(SelectedStretchProperty); }
            set { SetValue(SelectedStretchProperty, value); }
        }

        /// <summary>
        /// 使用锁
        /// </summary>
        public bool UseLock
        {
            // When true, the mouse handlers ignore presses and moves, so markers cannot be
            // dragged.
            get { return (bool)GetValue(UseLockProperty); }
            set { SetValue(UseLockProperty, value); }
        }

        /// <summary>
        /// 命令列表集合
        /// </summary>
        public ObservableCollection<KeyValuePair<MapCommandType, string>> CommandList
        {
            get { return (ObservableCollection<KeyValuePair<MapCommandType, string>>)GetValue(CommandListProperty); }
            set { SetValue(CommandListProperty, value); }
        }

        /// <summary>
        /// 当前选定的命令
        /// </summary>
        public MapCommandType SelectedCommand
        {
            // The command sent to checked markers by the batch button. It defaults to OpenDoor.
            get { return (MapCommandType)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        /// <summary>
        /// 识别卡记录
        /// </summary>
        public ObservableCollection<SwingCardRecord> SwingRecordList
        {
            // Live swipe records with the newest first, capped at 30 by Single_ActualTimeState.
            get { return (ObservableCollection<SwingCardRecord>)GetValue(SwingRecordListProperty); }
            set { SetValue(SwingRecordListProperty, value); }
        }

        /// <summary>
        /// 使用全屏
        /// </summary>
        public bool UseFullScreen
        {
            get { return (bool)GetValue(UseFullScreenProperty); }
            set { SetValue(UseFullScreenProperty, value); }
        }
        #endregion

        #region 点击事件
        /// <summary>
        /// Re-runs the row layout from the top-left for visible markers only; hidden markers keep
        /// their old positions. The markers are already loaded, so their sizes are known and they
        /// are placed at once. Does nothing when the cache is empty.
        /// </summary>
        private void PathButtonLayout_Click(object sender, RoutedEventArgs e)
        {
            if (CacheMapCtrList != null && CacheMapCtrList.Count > 0)
            {
                this.tmpX = 0;
                this.setTop = 0;
                index2 = 1;
                foreach (var ctr in CacheMapCtrList)
                {
                    if (ctr.Visibility == Visibility.Visible)
                    {
                        SetMapDeviceControlLayout(ctr);
                    }
                }
                // Saves the new positions through Exit, which reports only failures and only to
                // the log.
                Exit();
            }
        }

        /// <summary>
        /// Saves the layout the same way Exit does, but tells the user the outcome.
        /// </summary>
        private void SaveLayout_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentArea == null)
            {
                return;
            }
            // Collects every marker's current position, keyed by identity, just as Exit does.
            Dictionary<IdentityGUID, MapDevice> mapDevList = new Dictionary<IdentityGUID, MapDevice>();
            if (this.CacheMapCtrList.Count > 0)
            {
                this.CacheMapCtrList.ToList().ForEach(c =>
                {
                    MapDevice md = c.GetMapDevice();
                    md.PointX = Canvas.GetLeft(c);
                    md.PointY = Canvas.GetTop(c);
                    if (!mapDevList.ContainsKey(md.Identity))
                    {
                        mapDevList.Add(md.Identity, md);
                    }
                });
            }
            // When nothing changed, the same message as a successful save is shown, and no request
            // is sent.
            bool isSame = CurrentArea.ComparentDevice(mapDevList);
            if (!isSame)
            {
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(CurrentArea.Identity);
                if (node != null)
                {
                    Area newOne = BaseObject.Clone<Area>(node.ObjectInfo as Area);
                    newOne.MapDeviceList = mapDevList;
                    // On failure only a log entry is written and no dialog appears. On success the
                    // Comm_Key694 message is shown.
                    YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                //防止视图操作导致的异常
                                string logInfo = String.Format("修改电子地图上的设备失败 原因：{0}",
                                    LanguageManager.GetString(resultCode));
                                Log.WriteLog(logInfo);
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key694));
                            }
                        }, newOne);
                }
                else
                {
                    // Shown when the area's tree node cannot be found, so there is no object to
                    // clone and send.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key695) + LanguageManager.GetString(CommKey.Comm_Key2760));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key694));
            }
        }

        private void useFullScreen_Checked(object sender, RoutedEventArgs e)
        {
            // Passes the current UseFullScreen value to the framework window's full-screen switch.
            YKTFrameworkWindow.FullScreen(UseFullScreen);
        }

        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets the whole cached list. When it closes with OK, each listed door's
            // marker is shown or hidden according to its check state.
            MapDeviceFilterDialog dialog = new MapDeviceFilterDialog(this.CacheMapCtrList);
            dialog.ShowDialog(dialogArgs =>
                {
                    if (dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        foreach (var item in dialog.DoorlList)
                        {
                            // Markers are matched by node identity. A door in the dialog that has
                            // no marker is skipped.
                            MapDeviceControl ctr = CacheMapCtrList.Find(c => c.Node.Identity == item.Identity);
                            if (ctr != null)
                            {
                                // Hidden markers drop out of the auto layout, the selection
                                // handlers and batch commands, but they are still saved with their
                                // positions.
                                ctr.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Sends SelectedCommand to every marker that is both visible and checked.
        /// </summary>
        private void PathButton_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.CacheMapCtrList != null && CacheMapCtrList.Count > 0)
            {
                Dictionary<IdentityGUID, List<MapDeviceControl>> deviceMap = new Dictionary<IdentityGUID, List<MapDeviceControl>>();
                List<MapDeviceControl> tmpRecodList = CacheMapCtrList.FindAll(c => c.Visibility == Visibility.Visible);
                if (tmpRecodList != null && tmpRecodList.Count > 0)
                {
                    // Example of the grouping: doors A1 and A2 under device X and door B1 under
                    // device Y give two groups. That makes two ProcessAction calls, so each device
                    // gets one request for its doors.
                    List<MapDeviceControl> filterList = tmpRecodList.FindAll(c => c.IsChecked);
                    if (filterList.Count > 0)
                    {
                        foreach (var item in filterList)
                        {
                            if (deviceMap.ContainsKey(item.Node.Parent.Identity))
                            {
                                deviceMap[item.Node.Parent.Identity].Add(item);
                            }
                            else
                            {
                                deviceMap.Add(item.Node.Parent.Identity, new List<MapDeviceControl>() { item });
                            }
                        }
                        // Waits 100 ms before each group, on the UI thread that runs this click
                        // handler. The message on the next line is shown once all requests have
                        // been sent, before any replies come back.
                        deviceMap.ToList().ForEach(c => { System.Threading.Thread.Sleep(100); ProcessAction(c, SelectedCommand); });
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key651));
                    }
                    else
                    {
                        // The same message is used when no visible marker is checked.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2755));
                    }
                }
                else
                {
                    // The same message is used when no marker is visible at all.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2755));
                }
            }
        }

        private void PathButton_Click_2(object sender, RoutedEventArgs e)
        {
            // Empties the swipe list. It relies on the list created in the Loaded handler.
            this.SwingRecordList.Clear();
        }

        /// <summary>
        /// 开门的点击事件
        /// </summary>
        /// <param name="mapDevCtr"></param>
        private void OpenDoorClick(MapDeviceControl mapDevCtr)
        {
            // Opens the single door behind the marker that raised the action.
            ProcessAction(mapDevCtr, MapCommandType.OpenDoor);
        }

        /// <summary>
        /// 关门的点击事件
        /// </summary>
        /// <param name="mapDevCtr"></param>
        private void CloseDoorClick(MapDeviceControl mapDevCtr)
        {
            // Closes the single door behind the marker that raised the action.
            ProcessAction(mapDevCtr, MapCommandType.CloseDoor);
        }

        /// <summary>
        /// Sends one command for a single marker. The branch is chosen by the door node's TypeID,
        /// and the device is the door node's parent.
        /// </summary>
        private void ProcessAction(MapDeviceControl mapDevCtr, MapCommandType cmdType)
        {
            ObjectType doorType = (ObjectType)mapDevCtr.Node.TypeID;
            Device device = mapDevCtr.Node.Parent.ObjectInfo as Device; //获取设备上层资源（设备节点）

            switch (doorType)
            {
                case ObjectType.BHCommDoor:
                    {
                        // Builds one flag byte per door position, and door.Tag picks the slot. Tag
                        // 3 gives [0,0,1,0]. A Tag outside 1 to 4 throws IndexOutOfRangeException.
                        // Commands other than open and close send nothing.
                        byte[] status = new byte[4];
                        BHCommDoor door = mapDevCtr.Node.ObjectInfo as BHCommDoor;
                        status[door.Tag - 1] = 1;
                        switch (cmdType)
                        {
                            case MapCommandType.OpenDoor:
                                YKTCmdHelper.Cmd0x804001A(device as BHCommDevice, status.ToList(), DoorAction.OpenDoor, resultCode =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key652));
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key653),
                                                LanguageManager.GetString(resultCode)));
                                        }
                                    });
                                break;
                            case MapCommandType.CloseDoor:
                                YKTCmdHelper.Cmd0x804001A(device as BHCommDevice, status.ToList(), DoorAction.CloseDoor, resultCode =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key654));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key655),
                                           LanguageManager.GetString(resultCode)));
                                    }
                                });
                                break;

                        }
                    }
                    break;
                // For DK402 the door's Tag is passed as SDID. Only open is sent; close just shows
                // the Comm_Key656 message.
                case ObjectType.DK402Door:
                    {
                        Door door = mapDevCtr.Node.ObjectInfo as Door;
                        DevBaseInfo para = new DevBaseInfo();
                        para.Device = device as BaseObject;
                        para.SDID = door.Tag;
                        switch (cmdType)
                        {
                            case MapCommandType.OpenDoor:
                                // A null reply shows nothing. Otherwise the dialog reports success
                                // or the localized result code.
                                YKTCmdHelper.Excute("DK402 远程开门", 0x40226, rndMsgbag =>
                                {
                                    if(rndMsgbag != null)
                                    {
                                        if (rndMsgbag.Head.ResultCode.IsOK())
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key652));
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key653),
                                                LanguageManager.GetString(rndMsgbag.Head.ResultCode)));
                                        }
                                    }
                                },para);
                                break;
                            case MapCommandType.CloseDoor:
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key656));
                                break;

                        }
                    }
                    break;
                // For F398 the request is addressed by the parent device's IP. cmdType is not
                // read, so open and close send the same command.
                case ObjectType.F398CommDoor:
                    {
                        BaseViewNode node = mapDevCtr.Node;
                        if (node != null)
                        {
                            F398CommDevice tmpDev = node.Parent.ObjectInfo as F398CommDevice;
                            if (tmpDev != null)
                            {
                                YKTCmdHelper.Cmd0xF398000F(tmpDev.IP, resultCode =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                                    }
                                });
                            }
                        }
                    }
                    break;
                // For F390 the request always carries DoorState.OPEND, whatever cmdType is.
                case ObjectType.F390CommDoor:
                    {
                        BaseViewNode node = mapDevCtr.Node;
                        if (node != null)
                        {
                            MJNetDevice tmpDev = node.Parent.ObjectInfo as MJNetDevice;
                            if (tmpDev != null)
                            {
                                YKTCmdHelper.Cmd0xF3900015(tmpDev.IP, DoorState.OPEND, resultCode =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                                    }
                                });
                            }
                        }
                    }
                    break;
                // For S7 the parent device object is wrapped in S7CommInfo. cmdType is not read,
                // and a failure shows a fixed message without the result code.
                case ObjectType.S7Door:
                    {
                        BaseViewNode node = mapDevCtr.Node;
                        if (node != null)
                        {
                            S7CommInfo para = new S7CommInfo();
                            para.Device = node.Parent.ObjectInfo;
                            YKTCmdHelper.Cmd0xS700021(para, resultCode =>
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1342));
                                }
                            });
                        }
                    }
                    break;
                // Other door types are ignored without any message.
                default:
                    break;

            }
        }

        /// <summary>
        /// Sends one command for a group of markers that share a parent device. The first marker's
        /// type and device decide the branch for the whole group.
        /// </summary>
        private void ProcessAction(KeyValuePair<IdentityGUID, List<MapDeviceControl>> mapKey, MapCommandType cmdType)
        {
            if (mapKey.Value.Count > 0)
            {
                Action<MapDeviceControl, Action> action = null;
                ObjectType doorType = (ObjectType)mapKey.Value[0].Node.TypeID;
                Device device = mapKey.Value[0].Node.Parent.ObjectInfo as Device; //获取设备上层资源（设备节点）
                switch (doorType)
                {
                    case ObjectType.BHCommDoor:
                        {
                            // Merges every door in the group into one flag array, so doors with
                            // Tag 1 and Tag 3 give [1,0,1,0], sent in one call. The same Tag range
                            // of 1 to 4 applies.
                            byte[] status = new byte[4];
                            mapKey.Value.ForEach(c =>
                                {
                                    BHCommDoor door = c.Node.ObjectInfo as BHCommDoor;
                                    status[door.Tag - 1] = 1;
                                });
                            // Maps the map command to a BH door action. Any value not listed falls
                            // back to OpenDoor.
                            DoorAction doorAction;
                            switch (cmdType)
                            {
                                case MapCommandType.OpenDoor:
                                    doorAction = DoorAction.OpenDoor;
                                    break;
                                case MapCommandType.CloseDoor:
                                    doorAction = DoorAction.CloseDoor;
                                    break;
                                case MapCommandType.NormallyOpen:
                                    doorAction = DoorAction.NormallyOpen;
                                    break;
                                case MapCommandType.Unlock:
                                    doorAction = DoorAction.Unlock;
                                    break;
                                case MapCommandType.Lock:
                                    doorAction = DoorAction.Lock;
                                    break;
                                default:
                                    doorAction = DoorAction.OpenDoor;
                                    break;
                            }
                            // Only failures open a dialog, so a successful batch to BH devices
                            // stays silent.
                            YKTCmdHelper.Cmd0x804001A(device as BHCommDevice, status.ToList(), doorAction, resultCode =>
                                {
                                    if (!resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key653),
                                           LanguageManager.GetString(resultCode)));
                                    }
                                });
                        }
                        break;
                    case ObjectType.DK402Door:
                        {
                            // The step sends one door's request and calls nextAction after each
                            // reply, whether the reply reports success or failure.
                            if (action == null)
                            {
                                action = (ctr, nextAction) =>
                                            {
                                                Door door = ctr.Node.ObjectInfo as Door;
                                                DevBaseInfo para = new DevBaseInfo();
                                                para.Device = device as BaseObject;
                                                para.SDID = door.Tag;
                                                switch (cmdType)
                                                {
                                                    case MapCommandType.OpenDoor:
                                                        YKTCmdHelper.Excute("DK402 远程开门", 0x40226, rndMsgbag =>
                                                        {
                                                            if (rndMsgbag != null 
                                                                && !rndMsgbag.Head.ResultCode.IsOK())
                                                            {
                                                                MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key653),
                                                                    LanguageManager.GetString(rndMsgbag.Head.ResultCode)));
                                                            }
                                                            //无论成功OK，还是失败，只要返回消息，就继续下一个调用
                                                            nextAction();
                                                        }, para);
                                                        break;
                                                    default:
                                                        // For any command other than open, a message is
                                                        // shown and nextAction is not called.
                                                        MessageBoxEx.ShowDialog(String.Format("该型号不支持此操作"));
                                                        break;
                                                }
                                            };
                            }
                            // Runs the step over the group's markers through
                            // CommFunction.AsynForeachList. The completion callback does nothing.
                            CommFunction.AsynForeachList<MapDeviceControl>(mapKey.Value,
                                    action,
                                    () =>
                                    {
                                        //do nothing
                                    }
                                );
                        }
                        break;
                    // For F398, one request goes per device group no matter how many of its doors
                    // are checked, and cmdType is not read.
                    case ObjectType.F398CommDoor:
                        {
                            BaseViewNode node = mapKey.Value[0].Node;
                            if (node != null)
                            {
                                F398CommDevice tmpDev = node.Parent.ObjectInfo as F398CommDevice;
                                if (tmpDev != null)
                                {
                                    YKTCmdHelper.Cmd0xF398000F(tmpDev.IP, resultCode =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                                        }
                                    });
                                }
                            }
                        }
                        break;
                    // For F390, one open request goes per device group, whatever the chosen
                    // command.
                    case ObjectType.F390CommDoor:
                        {
                            BaseViewNode node = mapKey.Value[0].Node;
                            if (node != null)
                            {
                                MJNetDevice tmpDev = node.Parent.ObjectInfo as MJNetDevice;
                                if (tmpDev != null)
                                {
                                    YKTCmdHelper.Cmd0xF3900015(tmpDev.IP, DoorState.OPEND, resultCode =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                                        }
                                    });
                                }
                            }
                        }
                        break;
                    // For S7, one request goes per device group, built from the first marker's
                    // parent object.
                    case ObjectType.S7Door:
                        {
                            BaseViewNode node = mapKey.Value[0].Node;
                            if (node != null)
                            {
                                S7CommInfo para = new S7CommInfo();
                                para.Device = node.Parent.ObjectInfo;
                                YKTCmdHelper.Cmd0xS700021(para, resultCode =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1342));
                                    }
                                });
                            }
                        }
                        break;
                    // Other door types are ignored without any message.
                    default:
                        break;
                }
            }
        }

        #endregion

        #region TextBlock_PreviewMouseLeftButtonDown
        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Checks every visible marker. Hidden markers keep their state, and the batch button
            // skips them in any case.
            if (CacheMapCtrList != null)
            {
                List<MapDeviceControl> tmpRecodList = CacheMapCtrList.FindAll(c => c.Visibility == Visibility.Visible);
                tmpRecodList.ToList().ForEach(c => c.IsChecked = true);
            }
        }

        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            // Flips the check state of each visible marker only.
            if (CacheMapCtrList != null)
            {
                List<MapDeviceControl> tmpRecodList = CacheMapCtrList.FindAll(c => c.Visibility == Visibility.Visible);
                tmpRecodList.ToList().ForEach(c => c.IsChecked = !c.IsChecked);
            }
        }

        /// <summary>
        /// 全不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_PreviewMouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            // Unchecks every visible marker. Hidden markers keep their state.
            if (CacheMapCtrList != null)
            {
                List<MapDeviceControl> tmpRecodList = CacheMapCtrList.FindAll(c => c.Visibility == Visibility.Visible);
                tmpRecodList.ToList().ForEach(c => c.IsChecked = false);
            }
        }
        #endregion

        #region 设备控件拖拉事件

        /// <summary>
        /// The press position inside the pressed element. Subtracting it while dragging keeps the
        /// same grab point under the pointer.
        /// </summary>
        Point targetPoint;
        void ctr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // When UseLock is set, no capture is taken, so no drag can start.
            if (!this.UseLock)
            {
                IInputElement element = e.Source as IInputElement;
                if (element != null)
                {
                    this.targetPoint = e.GetPosition(element);
                    // Capturing the mouse keeps MouseMove events coming even when the pointer
                    // leaves the marker. The captured element is the one that moves.
                    element.CaptureMouse();
                }
            }
        }

        void ctr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture on button up ends the drag. The new position is saved only by a
            // later Exit or save.
            Mouse.Capture(null);
        }

        void ctr_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves whichever element holds the mouse capture, and only while the left button is
            // down and the lock is off.
            FrameworkElement mouseCapture = Mouse.Captured as FrameworkElement;
            if (e.LeftButton == MouseButtonState.Pressed
                && mouseCapture != null
                && !UseLock)
            {
                Point currentPoint = e.GetPosition(canvas);
                // New position = pointer in canvas coordinates minus the grab offset. Grabbing at
                // (10,5) with the pointer at (200,120) puts the marker at (190,115).
                double tmpX = currentPoint.X - this.targetPoint.X;
                double tmpY = currentPoint.Y - this.targetPoint.Y;
                if (tmpX < 0)
                {
                    tmpX = 0;
                }
                // Clamps the marker inside the canvas: on an 800-wide canvas a 100-wide marker
                // stops at 700. If the canvas is narrower than the marker, this bound is negative
                // and wins over the clamp to 0.
                if (tmpX > canvas.ActualWidth - mouseCapture.ActualWidth)
                {
                    tmpX = canvas.ActualWidth - mouseCapture.ActualWidth;
                }
                if (tmpY < 0)
                {
                    tmpY = 0;
                }
                // Applies the same clamp vertically, using the canvas and marker heights.
                if (tmpY > canvas.ActualHeight - mouseCapture.ActualHeight)
                {
                    tmpY = canvas.ActualHeight - mouseCapture.ActualHeight;
                }
                Canvas.SetLeft(mouseCapture, tmpX);
                Canvas.SetTop(mouseCapture, tmpY);
            }
        }
        #endregion
    }
}
