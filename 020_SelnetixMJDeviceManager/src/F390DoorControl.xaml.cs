/*
 * Code-behind for a WPF panel that edits door-level schedule parameters (time intervals, F371 time
 * intervals, group and per-person interval choices, combined-opening sets and alarm clocks) and
 * reads or writes them on the device that owns the focused tree node. Each editable list is a
 * dependency property bound by the XAML, and each expander's download and upload actions point at
 * a pair of methods here. Those methods either talk to the single focused device when Mode is
 * Normal or hand a per-door lambda to BatchDeviceParamsDialog otherwise. After a successful
 * exchange, FillParams copies the grids back into the F390CommDoor object, while ParseParams
 * copies that object into the grids, and Init calls ParseParams when the panel opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Selnetix.F370_390.SDK;


namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// F390DoorControl.xaml 的交互逻辑
    /// </summary>
    public partial class F390DoorControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Builds every list before the expanders are wired, so no download or upload action can
        /// run against a null collection.
        /// </summary>
        public F390DoorControl()
        {
            InitializeComponent();

            // Each Create factory returns a pre-populated collection, so the grids show a fixed
            // set of rows; ParseParams and FillParams later match these rows with the door's lists
            // by position or by Index.
            TimeIntervalList = TimeIntervalF390Record.Create();
            TimeIntervalF371List = TimeIntervalF371Record.Create();

            TimeIntervalGroupList = TimeIntervalF390GroupRecord.Create();
            AssembleRecordList = TimeIntervalF390AssembleRecord.Create();
            // The per-person list starts empty and grows only through btnSelectedPersonnel_Click;
            // the download and upload for it send whatever rows are present, without regard to
            // IsChecked.
            TimeIntervalUserList = new ObservableCollection<TimeIntervalF390UserRecord>();
            AlarmClockList = AlarmClockF390Record.Create();

            // Six expanders are wired, each to a download/upload pair; every target method takes
            // an Action callback that it invokes either before returning or inside the device
            // reply.
            expander1.DownloadAction = DownloadTimeInterval;
            expander1.UploadAction = UploadTimeInterval;

            expander6.DownloadAction = DownloadTimeIntervalF371;
            expander6.UploadAction = UploadTimeIntervalF371;

            expander2.DownloadAction = DownloadGroupTimeInterval;
            expander2.UploadAction = UploadGroupTimeInterval;

            expander3.DownloadAction = DownloadUserTimeInterval;
            expander3.UploadAction = UploadUserTimeInterval;

            expander4.DownloadAction = DownloadCombinTimeInterval;
            expander4.UploadAction = UploadCombinTimeInterval;

            expander5.DownloadAction = DownloadAlarmClockTimeInterval;
            expander5.UploadAction = UploadAlarmClockTimeInterval;
        }


        /// <summary>
        /// Passed to BatchDeviceParamsDialog as the tree object type the batch dialog works with.
        /// </summary>
        public ObjectType TreeType 
        {
            get { return ObjectType.F390CommDoor; }
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        public void Init()
        {
            // DoorNode reads the tree's focus each time, so Init reflects whichever node is
            // focused at the moment it is called.
            if (DoorNode != null)
            {
                var data = DoorNode.ObjectInfo as F390CommDoor;
                if (data != null)
                {
                    // DevType comes from the door's parent TypeID; btnResetTimeInterval_Click uses
                    // it to decide whether the F371 list or the standard list is reset.
                    DevType = data.Parent.TypeID;
                }

                // Runs even when the cast above gave null, because ParseParams returns at once on
                // a null door.
                ParseParams(data);
            }
        }

        /// <summary>
        /// 退出窗口
        /// </summary>
        public void Exit()
        {
        }

        /// <summary>
        /// 当前选中的树节点
        /// </summary>
        public BaseViewNode DoorNode
        {
            // Not cached: Door and Device are both derived from this, so a focus change while a
            // device request is pending changes which door a later FillParams(Door) writes to.
            get { return DeviceTreeHelper.Single.TreeView.FocusNode; }
        }

        /// <summary>
        /// 当前选中的门节点的数据
        /// </summary>
        public F390CommDoor Door
        {
            get
            {
                if (DoorNode != null)
                {
                    // The as-cast yields null for a focused node whose ObjectInfo is another type,
                    // which the download and upload paths treat like having no door.
                    return DoorNode.ObjectInfo as F390CommDoor;
                }
                return null;
            }
        }

        /// <summary>
        /// 当前选中的门所属的设备
        /// </summary>
        public MJNetDevice Device
        {
            get
            {
                // Requires the door's parent node to hold an MJNetDevice; Normal-mode device
                // traffic is addressed to its IP, and a null here leads the actions to show a
                // message instead of sending.
                if (DoorNode != null && DoorNode.Parent != null && DoorNode.Parent.ObjectInfo != null)
                {
                    return DoorNode.Parent.ObjectInfo as MJNetDevice;
                }
                return null;
            }
        }


        /// <summary>
        /// 绑定属性-时序段记录列表
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty =
          DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalF390Record>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Bound by the time-interval grid; rows are matched to the door's TimeIntervalList through
        /// their 1-based Index.
        /// </summary>
        public ObservableCollection<TimeIntervalF390Record> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalF390Record>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        /// <summary>
        /// 绑定属性-时序段记录列表
        /// </summary>
        public static readonly DependencyProperty TimeIntervalF371ListProperty =
          DependencyProperty.Register("TimeIntervalF371List", typeof(ObservableCollection<TimeIntervalF371Record>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalF371Record> TimeIntervalF371List
        {
            get { return (ObservableCollection<TimeIntervalF371Record>)GetValue(TimeIntervalF371ListProperty); }
            set { SetValue(TimeIntervalF371ListProperty, value); }
        }


        /// <summary>
        /// 绑定属性-群组记录列表
        /// </summary>
        public static readonly DependencyProperty TimeIntervalGroupListProperty =
          DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<TimeIntervalF390GroupRecord>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalF390GroupRecord> TimeIntervalGroupList
        {
            get { return (ObservableCollection<TimeIntervalF390GroupRecord>)GetValue(TimeIntervalGroupListProperty); }
            set { SetValue(TimeIntervalGroupListProperty, value); }
        }

        /// <summary>
        /// 绑定属性-个人时序记录列表
        /// </summary>
        public static readonly DependencyProperty TimeIntervalUserListProperty =
          DependencyProperty.Register("TimeIntervalUserList", typeof(ObservableCollection<TimeIntervalF390UserRecord>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalF390UserRecord> TimeIntervalUserList
        {
            get { return (ObservableCollection<TimeIntervalF390UserRecord>)GetValue(TimeIntervalUserListProperty); }
            set { SetValue(TimeIntervalUserListProperty, value); }
        }

        /// <summary>
        /// 绑定属性-组合开门记录列表
        /// </summary>
        public static readonly DependencyProperty AssembleRecordListProperty =
          DependencyProperty.Register("AssembleRecordList", typeof(ObservableCollection<TimeIntervalF390AssembleRecord>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalF390AssembleRecord> AssembleRecordList
        {
            get { return (ObservableCollection<TimeIntervalF390AssembleRecord>)GetValue(AssembleRecordListProperty); }
            set { SetValue(AssembleRecordListProperty, value); }
        }


        /// <summary>
        /// 绑定属性-闹钟记录列表
        /// </summary>
        public static readonly DependencyProperty AlarmClockListProperty =
          DependencyProperty.Register("AlarmClockList", typeof(ObservableCollection<AlarmClockF390Record>), typeof(F390DoorControl),
                new PropertyMetadata(null));
        public ObservableCollection<AlarmClockF390Record> AlarmClockList
        {
            get { return (ObservableCollection<AlarmClockF390Record>)GetValue(AlarmClockListProperty); }
            set { SetValue(AlarmClockListProperty, value); }
        }


        /// <summary>
        /// 绑定属性-模式
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
          DependencyProperty.Register("Mode", typeof(TreeMode), typeof(F390DoorControl),
                new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Two-way by default and starting at Normal; any value other than Normal sends the
        /// download and upload actions down the BatchDeviceParamsDialog path.
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }


        /// <summary>
        /// 绑定属性-设备类型
        /// </summary>
        public static readonly DependencyProperty DevTypeProperty =
          DependencyProperty.Register("DevType", typeof(ObjectType), typeof(F390DoorControl),
                new PropertyMetadata(ObjectType.Unknown));
        /// <summary>
        /// Stays Unknown until Init finds a door with a parent.
        /// </summary>
        public ObjectType DevType
        {
            get { return (ObjectType)GetValue(DevTypeProperty); }
            set { SetValue(DevTypeProperty, value); }
        }


        #region 时序段

        /// <summary>
        /// Header "select all" checkboxes captured from their Loaded events; the per-row handlers
        /// set them when every row or no row is checked.
        /// </summary>
        private CheckBox TimeIntervalChkBox;
        private CheckBox TimeIntervalChkBoxF371;

        /// <summary>
        /// 点击-重置时序段
        /// </summary>
        private void btnResetTimeInterval_Click(object sender, RoutedEventArgs e)
        {
            // The lambda runs after the user answers, and nothing changes unless the answer is
            // Yes.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key571), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    // Only one of the two time-interval lists is reset, picked by the device type
                    // found in Init.
                    if (DevType == ObjectType.F371)
                    {
                        foreach (var item in TimeIntervalF371List)
                        {
                            item.Reset();
                        }
                    }
                    else
                    {
                        foreach (var item in TimeIntervalList)
                        {
                            item.Reset();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 点击-复制一行参数
        /// </summary>
        private void copyRow_Click(object sender, RoutedEventArgs e)
        {
            PathButton btnDel = sender as PathButton;

            // The button's Tag is the row it sits in; any Tag that is not a TimeIntervalF390Record
            // is treated as a TimeIntervalF371Record.
            if (btnDel.Tag is TimeIntervalF390Record)
            {
                var record = btnDel.Tag as TimeIntervalF390Record;

                // Copies the clicked row into every checked row. For example, clicking the copy
                // button on row 3 with rows 1 and 4 checked calls record3.CopyTo(row1) and
                // record3.CopyTo(row4); with nothing checked only the message is shown.
                if (TimeIntervalList.ToList().Count(c => c.IsChecked) > 0)
                {
                    var itemList = TimeIntervalList.ToList().FindAll(c => c.IsChecked);
                    itemList.ForEach(c => { record.CopyTo(c); });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key572));
                }
            }
            else
            {
                // Same copy rule applied to the F371 list, so a row can only be copied within its
                // own grid.
                var record = btnDel.Tag as TimeIntervalF371Record;
                if (TimeIntervalF371List.ToList().Count(c => c.IsChecked) > 0)
                {
                    var itemList = TimeIntervalF371List.ToList().FindAll(c => c.IsChecked);
                    itemList.ForEach(c => { record.CopyTo(c); });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key572));
                }
            }
        }

        /// <summary>
        /// 点击-重置参数
        /// </summary>
        private void resetRow_Click(object sender, RoutedEventArgs e)
        {
            PathButton btnDel = sender as PathButton;
            // Resets only the sub-items of the clicked row, leaving its IsChecked and other rows
            // untouched.
            if (btnDel.Tag is TimeIntervalF390Record)
            {
                var record = btnDel.Tag as TimeIntervalF390Record;

                foreach (var item in record.Items)
                {
                    item.Reset();
                }
            }
            else
            {
                var record = btnDel.Tag as TimeIntervalF371Record;

                foreach (var item in record.Items)
                {
                    item.Reset();
                }
            }
        }

        /// <summary>
        /// 加载完成：获取选择时序段复选框的引用
        /// </summary>
        private void CheckBoxTimeInterval_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the reference to the standard grid's header checkbox so
            // chk_TimeInterval_Checked can update it.
            TimeIntervalChkBox = sender as CheckBox;
        }

        /// <summary>
        /// 选择全部时序段
        /// </summary>
        private void chk_AllTimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot, so setting IsChecked on each row does not enumerate the
            // bound collection while it may raise change notifications.
            TimeIntervalList.ToList().ForEach(c => { c.IsChecked = true; });
        }

        /// <summary>
        /// 取消全部时序段
        /// </summary>
        private void chk_AllTimeInterval_UnChecked(object sender, RoutedEventArgs e)
        {
            TimeIntervalList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        /// <summary>
        /// 勾选一行
        /// </summary>
        private void chk_TimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            // Moves the header only at the extremes. With 3 rows: 3 checked sets the header true,
            // 0 checked sets it false, and 1 or 2 checked leaves the header as it was.
            if (TimeIntervalList.ToList().Count(c => c.IsChecked) == TimeIntervalList.Count)
            {
                TimeIntervalChkBox.IsChecked = true;
            }
            else if (TimeIntervalList.ToList().Count(c => c.IsChecked) == 0)
            {
                TimeIntervalChkBox.IsChecked = false;
            }
        }

        /// <summary>
        /// 加载完成：获取选择时序段复选框的引用
        /// </summary>
        private void CheckBoxTimeInterval_Loaded2(object sender, RoutedEventArgs e)
        {
            TimeIntervalChkBoxF371 = sender as CheckBox;
        }

        /// <summary>
        /// 选择全部时序段
        /// </summary>
        private void chk_AllTimeInterval_Checked2(object sender, RoutedEventArgs e)
        {
            TimeIntervalF371List.ToList().ForEach(c => { c.IsChecked = true; });
        }

        /// <summary>
        /// 取消全部时序段
        /// </summary>
        private void chk_AllTimeInterval_UnChecked2(object sender, RoutedEventArgs e)
        {
            TimeIntervalF371List.ToList().ForEach(c => { c.IsChecked = false; });
        }

        /// <summary>
        /// 勾选一行
        /// </summary>
        private void chk_TimeInterval_Checked2(object sender, RoutedEventArgs e)
        {
            // Same all-or-none rule as chk_TimeInterval_Checked, applied to the F371 grid and its
            // header.
            if (TimeIntervalF371List.ToList().Count(c => c.IsChecked) == TimeIntervalF371List.Count)
            {
                TimeIntervalChkBoxF371.IsChecked = true;
            }
            else if (TimeIntervalF371List.ToList().Count(c => c.IsChecked) == 0)
            {
                TimeIntervalChkBoxF371.IsChecked = false;
            }
        }

        #endregion


        #region 群组时序段

        private CheckBox GroupChkBox;

        /// <summary>
        /// 加载完成
        /// </summary>
        private void CheckBoxGroup_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the group grid's header checkbox for chk_Group_Checked.
            GroupChkBox = sender as CheckBox;
        }

        /// <summary>
        /// 选择全部
        /// </summary>
        private void chk_AllGroup_Checked(object sender, RoutedEventArgs e)
        {
            TimeIntervalGroupList.ToList().ForEach(c => { c.IsChecked = true; });
        }

        /// <summary>
        /// 取消全部
        /// </summary>
        private void chk_AllGroup_UnChecked(object sender, RoutedEventArgs e)
        {
            TimeIntervalGroupList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        /// <summary>
        /// 勾选一行
        /// </summary>
        private void chk_Group_Checked(object sender, RoutedEventArgs e)
        {
            // All checked sets the group header true, none checked sets it false, and a partial
            // selection leaves it unchanged.
            if (TimeIntervalGroupList.ToList().Count(c => c.IsChecked) == TimeIntervalGroupList.Count)
            {
                GroupChkBox.IsChecked = true;
            }
            else if (TimeIntervalGroupList.ToList().Count(c => c.IsChecked) == 0)
            {
                GroupChkBox.IsChecked = false;
            }
        }

        #endregion


        #region 个人时序段

        /// <summary>
        /// 选择个人
        /// </summary>
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // Opens a personnel picker in single-selection mode; the loop below still walks the
            // whole returned list.
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Single);
            dialog.ShowDialog(dialogResultArgs =>
            {
                // Cancelling, or confirming with an empty selection, adds nothing.
                if (dialogResultArgs.DialogResult == DialogResultEx.OK && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                {
                    foreach (var node in dialog.SelectedTreeNodeList)
                    {
                        var personnel = node.Node.ObjectInfo as Personnel;

                        // Personnel with MachineID 0 are skipped, so only people that have a
                        // machine ID get a row.
                        if (personnel.MachineID != 0)
                        {
                            // A person whose MachineID is already in the list is not added again,
                            // which keeps MachinePersonnelID unique and lets
                            // UploadUserTimeInterval key a dictionary by it.
                            var model = TimeIntervalUserList.ToList().Find(c => c.MachinePersonnelID == personnel.MachineID);
                            if (model == null)
                            {
                                var timeInterval = TimeIntervalF390UserRecord.Create(personnel);
                                TimeIntervalUserList.Add(timeInterval);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 列表项右键菜单
        /// </summary>
        private void uploadGrid_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A fresh context menu is built on every right-click; row is null when the click is
            // not on a data row.
            var row = uploadGrid.GetRow(sender, e.GetPosition(sender as BaseDataGrid));
            var menuStrip = new ContextMenu();

            // The "clear all" item is always present, even on an empty area of the grid.
            MenuItem delAllItem = null;
            delAllItem = new MenuItem();
            delAllItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            delAllItem.Click += (o, ex) =>
            {
                // Clears every per-person row, whether selected or not.
                TimeIntervalUserList.Clear();
            };
            menuStrip.Items.Add(delAllItem);

            if (row != null)
            {

                List<TimeIntervalF390UserRecord> recordList = new List<TimeIntervalF390UserRecord>();

                // Right-clicking a row outside the current multi-selection acts on that row alone;
                // right-clicking inside a multi-selection acts on all selected rows.
                if (uploadGrid.SelectedItems.Count == 1 || !uploadGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as TimeIntervalF390UserRecord);
                }
                else
                {
                    foreach (TimeIntervalF390UserRecord item in uploadGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }


                if (recordList.Count >= 1)
                {
                    delAllItem = new MenuItem();
                    delAllItem.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                    delAllItem.Click += (o, ex) =>
                    {
                        // Rows are removed by PersonnelID rather than by reference, looking up the
                        // current position for each one, so earlier removals do not shift later
                        // lookups.
                        recordList.ForEach(c => { int findIndex = TimeIntervalUserList.ToList().FindIndex(d => d.PersonnelID == c.PersonnelID); if (findIndex != -1) { TimeIntervalUserList.RemoveAt(findIndex); } });
                    };
                    menuStrip.Items.Add(delAllItem);
                }
            }

            // Assigned in the preview handler so that the menu being opened is the one just built
            // for this click.
            uploadGrid.ContextMenu = menuStrip;
        }
        #endregion



        #region 下载时序段，读门参数1025

        /// <summary>
        /// 下载时序段
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadTimeInterval(Action callback)
        {
            // Sets every row's ResultCode to -1 before the request so status from an earlier run
            // is not shown beside this run's results.
            TimeIntervalList.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            // Only checked rows are requested; with none checked the method shows a message and
            // sends nothing.
            var getAllList = TimeIntervalList.ToList().FindAll(c => c.IsChecked);

            // Built for the batch dialog: given a device and a door, it reads the same checked
            // indexes from that device and writes the answers into that door's object rather than
            // into the focused one.
            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;

                    // Distinct indexes of the checked rows, then wrapped in a HashSet for the
                    // request; the dictionary in the reply is keyed by these indexes.
                    var hashint = getAllList.Select(c => c.Index).ToList().Distinct();

                    YKTCmdHelper.Cmd0xF3900017(device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                            foreach (var item in resultDic)
                            {
                                // Reply keys are 1-based: key 1 addresses position 0 of the door's
                                // TimeIntervalList. Sub-items are copied by position.
                                var ids = f390Door.TimeIntervalList.ToList()[item.Key - 1].Items;
                                for (int i = 0; i < ids.Count; i++)
                                {
                                    ids[i].StartTime = item.Value.Items[i].StartTime;
                                    ids[i].EndTime = item.Value.Items[i].EndTime;
                                }
                            }

                            // The grid is first re-read from the door, then the door is filled
                            // from the grid. The order matters: reversing it would overwrite the
                            // values just read.
                            this.ParseParams(f390Door);

                            FillParams(f390Door);
                        }
                        resultAction2(resultCode);
                    });
                }
                else
                {
                    resultAction2(YKTResultCode.ParamsError);
                }
            };

            // The inner repeat of this test in the Normal branch always passes, since this outer
            // test already holds.
            if (getAllList != null && getAllList.Count > 0)
            {
                // Normal mode uses the focused device; any other mode opens the batch dialog and
                // gives it resultAction.
                if (Mode == TreeMode.Normal)
                {
                    if (Device != null)
                    {
                        if (getAllList != null && getAllList.Count > 0)
                        {
                            var hashint = getAllList.Select(c => c.Index).ToList().Distinct();

                            // The reply handler receives a result code and a dictionary mapping
                            // each returned index to its interval record.
                            YKTCmdHelper.Cmd0xF3900017(Device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                            {
                                // callback is invoked before the result is examined, so it runs
                                // whether or not the read succeeded.
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Indexes that were asked for but missing from the reply. For
                                    // example, requesting {2, 5} and getting back only key 2 marks
                                    // row 5 as OperatorFaild and row 2 as OK.
                                    var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                                    if (intervalResult.Count > 0)
                                    {
                                        intervalResult.ForEach(d =>
                                        {
                                            int index = TimeIntervalList.ToList().FindIndex(c => c.Index == d);
                                            if (index != -1)
                                            {
                                                TimeIntervalList[index].ResultCode = YKTResultCode.OperatorFaild;
                                            }
                                        });
                                    }

                                    foreach (var item in resultDic)
                                    {
                                        int index = TimeIntervalList.ToList().FindIndex(c => c.Index == item.Key);
                                        if (index != -1)
                                        {
                                            // Rows are found by Index rather than by position, so
                                            // a grid order that differs from index order still
                                            // updates the right row.
                                            TimeIntervalList[index].ResultCode = YKTResultCode.OK;

                                            var ids = TimeIntervalList[index].Items;

                                            // Copies as many sub-items as the grid row has, taking
                                            // the start and end time of each from the reply at the
                                            // same position.
                                            for (int i = 0; i < ids.Count; i++)
                                            {
                                                ids[i].StartTime = item.Value.Items[i].StartTime;
                                                ids[i].EndTime = item.Value.Items[i].EndTime;
                                            }
                                        }
                                    }

                                    // Writes the refreshed grids into the focused door object and
                                    // passes it to YKTCmdHelper.Cmd0x0005.
                                    FillParams(Door);

                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key573));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key574) + LanguageManager.GetString(resultCode));
                                }
                            });
                        }
                        else
                        {
                            callback();

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
                        }
                    }
                    else
                    {
                        callback();

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                    }
                }
                else
                {
                    callback();
                    // callback runs before the dialog opens; resultAction carries the device work
                    // for the batch case.
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
            }
        }

        /// <summary>
        /// 上传时序段
        /// </summary>
        /// <param name="callback"></param>
        private void UploadTimeInterval(Action callback)
        {
            // Clears each row's status to -1 before uploading, the same as on download.
            this.TimeIntervalList.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            var uploadList = TimeIntervalList.ToList().FindAll(c => c.IsChecked);

            if (uploadList != null && uploadList.Count > 0)
            {
                // Checked rows become a dictionary from Index to the value
                // ConvertToNoEntryTimeInterval returns. Index must be unique among checked rows,
                // because ToDictionary throws on a repeated key.
                var uploadDic = uploadList.ToDictionary(c => c.Index, c => c.ConvertToNoEntryTimeInterval());

                Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
                {
                    if (device != null && door != null)
                    {
                        var f390Door = door as F390CommDoor;

                        // In the batch path the reply brings a per-index result dictionary; only
                        // the first non-OK value is passed on.
                        YKTCmdHelper.Cmd0xF3900016(device.IP, uploadDic, resultDic =>
                        {
                            callback();

                            // Find returns default(YKTResultCode) when every entry is OK, so in
                            // the all-success case the batch callback receives that default value.
                            var result = resultDic.Values.ToList().Find(c => c != YKTResultCode.OK);

                            resultAction2(result);

                        });
                    }
                    else
                    {
                        resultAction2(YKTResultCode.ParamsError);
                    }
                };

                if (Mode == TreeMode.Normal)
                {
                    // Single mode needs the selected node's parent to be an MJNetDevice.
                    if (Device == null)
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                        return;
                    }
                    // The same dictionary is sent to the focused device; each row's status is then
                    // set from its index's entry in the reply.
                    YKTCmdHelper.Cmd0xF3900016(Device.IP, uploadDic, resultDic =>
                    {
                        callback();
                        foreach (var item in resultDic)
                        {
                            int index = TimeIntervalList.ToList().FindIndex(c => c.Index == item.Key);
                            if (index != -1)
                            {
                                // Rows whose index has no entry in the reply keep the -1 status
                                // set at the start.
                                TimeIntervalList[index].ResultCode = item.Value;
                            }
                        }

                        FillParams(Door);

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key577));
                    });
                }
                else
                {
                    callback();
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key578));
            }
        }

        #endregion



        #region 下载时序段，读门参数1027

        /// <summary>
        /// 下载时序段
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadTimeIntervalF371(Action callback)
        {
            // Same flow as DownloadTimeInterval, applied to the F371 grid, with statuses cleared
            // to -1 first.
            TimeIntervalF371List.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            // Only checked F371 rows are requested; an empty selection ends with a message and no
            // request.
            var getAllList = TimeIntervalF371List.ToList().FindAll(c => c.IsChecked);

            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;

                    var hashint = getAllList.Select(c => c.Index).ToList().Distinct();

                    YKTCmdHelper.Cmd0xF3900017(device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                            foreach (var item in resultDic)
                            {
                                var ids = f390Door.TimeIntervalList.ToList()[item.Key - 1].Items;
                                for (int i = 0; i < ids.Count; i++)
                                {
                                    ids[i].StartTime = item.Value.Items[i].StartTime;
                                    ids[i].EndTime = item.Value.Items[i].EndTime;
                                }
                            }

                            this.ParseParams(f390Door);

                            FillParams(f390Door);
                        }
                        resultAction2(resultCode);
                    });
                }
                else
                {
                    resultAction2(YKTResultCode.ParamsError);
                }
            };

            if (getAllList != null && getAllList.Count > 0)
            {
                if (Mode == TreeMode.Normal)
                {
                    if (Device != null)
                    {
                        if (getAllList != null && getAllList.Count > 0)
                        {
                            var hashint = getAllList.Select(c => c.Index).ToList().Distinct();

                            // The Normal-mode read uses the same request helper as the standard
                            // list, with the indexes of the checked F371 rows.
                            YKTCmdHelper.Cmd0xF3900017(Device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                                    if (intervalResult.Count > 0)
                                    {
                                        intervalResult.ForEach(d =>
                                        {
                                            int index = TimeIntervalF371List.ToList().FindIndex(c => c.Index == d);
                                            if (index != -1)
                                            {
                                                TimeIntervalF371List[index].ResultCode = YKTResultCode.OperatorFaild;
                                            }
                                        });
                                    }

                                    foreach (var item in resultDic)
                                    {
                                        int index = TimeIntervalF371List.ToList().FindIndex(c => c.Index == item.Key);
                                        if (index != -1)
                                        {
                                            // Matched rows get OK, while requested indexes absent
                                            // from the reply were already marked OperatorFaild
                                            // above.
                                            TimeIntervalF371List[index].ResultCode = YKTResultCode.OK;

                                            var ids = TimeIntervalF371List[index].Items;

                                            for (int i = 0; i < ids.Count; i++)
                                            {
                                                ids[i].StartTime = item.Value.Items[i].StartTime;
                                                ids[i].EndTime = item.Value.Items[i].EndTime;
                                            }
                                        }
                                    }

                                    // FillParams copies the standard, group, assemble and alarm
                                    // lists, but not TimeIntervalF371List, into the door object.
                                    FillParams(Door);

                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key573));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key574) + LanguageManager.GetString(resultCode));
                                }
                            });
                        }
                        else
                        {
                            callback();

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
                        }
                    }
                    else
                    {
                        callback();

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                    }
                }
                else
                {
                    callback();
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
            }
        }

        /// <summary>
        /// 上传时序段
        /// </summary>
        /// <param name="callback"></param>
        private void UploadTimeIntervalF371(Action callback)
        {
            this.TimeIntervalF371List.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            var uploadList = TimeIntervalF371List.ToList().FindAll(c => c.IsChecked);

            if (uploadList != null && uploadList.Count > 0)
            {
                // Checked F371 rows are keyed by Index, so two checked rows sharing an Index would
                // make ToDictionary throw.
                var uploadDic = uploadList.ToDictionary(c => c.Index, c => c.ConvertToNoEntryTimeInterval());

                Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
                {
                    if (device != null && door != null)
                    {
                        var f390Door = door as F390CommDoor;

                        YKTCmdHelper.Cmd0xF3900016(device.IP, uploadDic, resultDic =>
                        {
                            callback();

                            // The first non-OK result goes to the batch callback, and
                            // default(YKTResultCode) is passed when all results are OK.
                            var result = resultDic.Values.ToList().Find(c => c != YKTResultCode.OK);

                            resultAction2(result);

                        });
                    }
                    else
                    {
                        resultAction2(YKTResultCode.ParamsError);
                    }
                };

                if (Mode == TreeMode.Normal)
                {
                    if (Device == null)
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                        return;
                    }
                    YKTCmdHelper.Cmd0xF3900016(Device.IP, uploadDic, resultDic =>
                    {
                        callback();
                        foreach (var item in resultDic)
                        {
                            int index = TimeIntervalF371List.ToList().FindIndex(c => c.Index == item.Key);
                            if (index != -1)
                            {
                                // Each row's status comes from the reply entry with the same
                                // Index; rows without an entry keep -1.
                                TimeIntervalF371List[index].ResultCode = item.Value;
                            }
                        }

                        FillParams(Door);

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key577));
                    });
                }
                else
                {
                    callback();
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key578));
            }
        }

        #endregion



        #region 下载群组时序段，读门参数1026


        /// <summary>
        /// 下载群组进出时序
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadGroupTimeInterval(Action callback)
        {
            // Group rows are handled the same way as time intervals: clear statuses, then act only
            // on checked rows.
            TimeIntervalGroupList.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            var getAllList = TimeIntervalGroupList.ToList().FindAll(c => c.IsChecked);
            if (getAllList != null && getAllList.Count > 0)
            {
                Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
                {
                    if (device != null && door != null)
                    {
                        var f390Door = door as F390CommDoor;

                        var hashint = getAllList.Select(c => c.Index).ToList().Distinct();
                        // Reads group settings for the checked indexes from the given device; the
                        // reply maps each group index to a record with three selected-interval
                        // values.
                        YKTCmdHelper.Cmd0xF390001A(device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                        {
                            callback();

                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                foreach (var item in resultDic)
                                {
                                    // Door groups are located by Index, and groups absent from the
                                    // door's list are ignored.
                                    var model = f390Door.TimeIntervalGroupList.ToList().FindIndex(c => c.Index == item.Key);
                                    if (model != -1)
                                    {
                                        // The door stores each interval choice as a byte, so the
                                        // reply values are narrowed; in an unchecked context a
                                        // value of 300 would become 44.
                                        f390Door.TimeIntervalGroupList[model].SelectedTimeInterval1 = (byte)item.Value.SelectedTimeInterval1;
                                        f390Door.TimeIntervalGroupList[model].SelectedTimeInterval2 = (byte)item.Value.SelectedTimeInterval2;
                                        f390Door.TimeIntervalGroupList[model].SelectedTimeInterval3 = (byte)item.Value.SelectedTimeInterval3;
                                    }
                                }

                                this.ParseParams(f390Door);

                                FillParams(f390Door);
                            }
                            resultAction2(resultCode);
                        });
                    }
                    else
                    {
                        resultAction2(YKTResultCode.ParamsError);
                    }

                };
                if (Mode == TreeMode.Normal)
                {
                    if (Device == null)
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                        return;
                    }
                    var hashint = getAllList.Select(c => c.Index).ToList().Distinct();
                    // The Normal-mode read goes to the focused device with the distinct indexes of
                    // the checked group rows.
                    YKTCmdHelper.Cmd0xF390001A(Device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Requested groups missing from a successful reply are marked
                            // OperatorFaild; the returned groups are marked OK below.
                            var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                            if (intervalResult.Count > 0)
                            {
                                intervalResult.ForEach(d =>
                                {
                                    int index = TimeIntervalGroupList.ToList().FindIndex(c => c.Index == d);
                                    if (index != -1)
                                    {
                                        TimeIntervalGroupList[index].ResultCode = YKTResultCode.OperatorFaild;
                                    }
                                });
                            }

                            foreach (var item in resultDic)
                            {
                                var model = TimeIntervalGroupList.ToList().FindIndex(c => c.Index == item.Key);
                                if (model != -1)
                                {
                                    TimeIntervalGroupList[model].ResultCode = YKTResultCode.OK;
                                    // The grid rows hold the three choices as int and take the
                                    // reply values without narrowing; FillParams narrows them to
                                    // byte when copying to the door.
                                    TimeIntervalGroupList[model].SelectedTimeInterval1 = item.Value.SelectedTimeInterval1;
                                    TimeIntervalGroupList[model].SelectedTimeInterval2 = item.Value.SelectedTimeInterval2;
                                    TimeIntervalGroupList[model].SelectedTimeInterval3 = item.Value.SelectedTimeInterval3;
                                }
                            }

                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key579));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key580) + LanguageManager.GetString(resultCode));
                        }
                    });
                }
                else
                { 
                    callback();
                    
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
            }
        }

        /// <summary>
        /// 上传群组进出时序
        /// </summary>
        /// <param name="callback"></param>
        private void UploadGroupTimeInterval(Action callback)
        {
            this.TimeIntervalGroupList.ToList().ForEach(c =>
            {
                c.ResultCode = (YKTResultCode)(-1);
            });

            var uploadList = TimeIntervalGroupList.ToList().FindAll(c => c.IsChecked);
            if (uploadList != null && uploadList.Count > 0)
            {
                // The checked group records themselves are sent, keyed by Index, so Index must be
                // unique among checked rows.
                var uploadDic = uploadList.ToDictionary(c => c.Index, c => c);
                Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
                {
                    if (device != null && door != null)
                    {
                        var f390Door = door as F390CommDoor;
                        // In the batch case a successful write is followed by FillParams for that
                        // door, and the result code is passed on unchanged.
                        YKTCmdHelper.Cmd0xF390001B(device.IP, uploadDic, (resultCode, resultDic) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                FillParams(f390Door);
                            }
                            resultAction2(resultCode);
                        });
                    }
                    else
                    {
                        resultAction2(YKTResultCode.ParamsError);
                    }
                };
                if (Mode == TreeMode.Normal)
                {
                    if (Device == null)
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                        return;
                    }
                    // The reply gives an overall result code plus a per-group result; per-group
                    // statuses are applied only when the overall code is OK.
                    YKTCmdHelper.Cmd0xF390001B(Device.IP, uploadDic, (resultCode, resultDic) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            foreach (var item in resultDic)
                            {
                                int model = TimeIntervalGroupList.ToList().FindIndex(c => c.Index == item.Key);
                                if (model != -1)
                                {
                                    // Status is set from the device's answer for that group index;
                                    // unmatched rows keep -1.
                                    TimeIntervalGroupList[model].ResultCode = item.Value;
                                }
                            }

                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key581));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key582));
                        }
                    });
                }
                else
                {
                    callback();

                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                    dialog.ShowDialog();
                }

            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
            }
        }

        #endregion



        #region 下载个人时序段，读门参数1028

        /// <summary>
        /// 下载个人时序段
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadUserTimeInterval(Action callback)
        {
            // The per-person actions have no batch branch: they always need the focused device and
            // ignore Mode.
            if (Device != null)
            {
                if (TimeIntervalUserList != null && TimeIntervalUserList.Count > 0)
                {
                    TimeIntervalUserList.ToList().ForEach(c =>
                    {
                        c.ResultCode = (YKTResultCode)(-1);
                    });

                    // Every row in the list is requested, checked or not, keyed by
                    // MachinePersonnelID.
                    var hashint = TimeIntervalUserList.ToList().Select(c => c.MachinePersonnelID).ToList().Distinct();
                    // The reply maps each returned machine person ID to that person's group choice
                    // and three interval choices.
                    YKTCmdHelper.Cmd0xF390001C(Device.IP, new HashSet<int>(hashint), (resultCode, resultDic) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // People requested but not returned are marked OperatorFaild; returned
                            // people get their values copied below.
                            var intervalResult = hashint.Except(resultDic.Select(c => c.Key)).ToList();

                            if (intervalResult.Count > 0)
                            {
                                intervalResult.ForEach(d =>
                                {
                                    int index = TimeIntervalUserList.ToList().FindIndex(c => c.MachinePersonnelID == d);
                                    if (index != -1)
                                    {
                                        TimeIntervalUserList[index].ResultCode = YKTResultCode.OperatorFaild;
                                    }
                                });
                            }

                            foreach (var item in resultDic)
                            {
                                var model = TimeIntervalUserList.ToList().FindIndex(c => c.MachinePersonnelID == item.Key);
                                if (model != -1)
                                {
                                    // The group and three interval choices are copied, but the
                                    // row's ResultCode is not set, so returned rows keep the -1
                                    // set at the start.
                                    TimeIntervalUserList[model].SelectedTimeIntervalGroup = item.Value.SelectedTimeIntervalGroup;
                                    TimeIntervalUserList[model].SelectedTimeInterval1 = item.Value.SelectedTimeInterval1;
                                    TimeIntervalUserList[model].SelectedTimeInterval2 = item.Value.SelectedTimeInterval2;
                                    TimeIntervalUserList[model].SelectedTimeInterval3 = item.Value.SelectedTimeInterval3;
                                }
                            }

                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key583));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key584) + LanguageManager.GetString(resultCode));
                        }
                    });
                }
                else
                {
                    callback();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key585));
                }
            }
            else
            {
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key575));
            }
        }

        /// <summary>
        /// 上传个人时序段
        /// </summary>
        /// <param name="callback"></param>
        private void UploadUserTimeInterval(Action callback)
        {
            if (Device != null)
            {
                if (TimeIntervalUserList != null && TimeIntervalUserList.Count > 0)
                {
                    TimeIntervalUserList.ToList().ForEach(c =>
                    {
                        c.ResultCode = (YKTResultCode)(-1);
                    });

                    // Keyed by MachinePersonnelID; btnSelectedPersonnel_Click refuses duplicate
                    // IDs, so this dictionary cannot meet a repeated key from rows added there.
                    var uploadDic = TimeIntervalUserList.ToDictionary(c => c.MachinePersonnelID, c => c);

                    // All per-person rows are written to the focused device; per-person results
                    // come back keyed by machine person ID.
                    YKTCmdHelper.Cmd0xF390001D(Device.IP, uploadDic, (resultCode, resultDic) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            foreach (var item in resultDic)
                            {
                                var model = TimeIntervalUserList.ToList().FindIndex(c => c.MachinePersonnelID == item.Key);
                                if (model != -1)
                                {
                                    // A row gets its own result code from the reply; rows absent
                                    // from it keep -1.
                                    TimeIntervalUserList[model].ResultCode = item.Value;
                                }
                            }

                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key586));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key587));
                        }
                    });
                }
                else
                {
                    callback();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key588));
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
            }
        }
        #endregion



        #region 下载组合开门时段，读门参数1029


        /// <summary>
        /// 下载组合开门时间
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadCombinTimeInterval(Action callback)
        {
            // Combined-opening download has no selection step: all assemble entries are read at
            // once, with no per-row status reset.
            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;
                    YKTCmdHelper.Cmd0xF390001E(device.IP, (resultCode, resultDic) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // The reply is applied only when its length equals the door's
                            // OpenDoorAssemble count; otherwise the door keeps its values, but
                            // ParseParams and FillParams still run.
                            if (resultDic != null && resultDic.Count == f390Door.OpenDoorAssemble.Count)
                            {
                                // Copies positions 0 to 9, converting each record to the door's
                                // stored form through GetByteV2.
                                for (int i = 0; i < 10; i++)
                                {
                                    f390Door.OpenDoorAssemble[i] = resultDic[i].GetByteV2();
                                }
                            }

                            this.ParseParams(f390Door);

                            FillParams(f390Door);
                        }
                        resultAction2(resultCode);
                    });
                }
                else
                {
                    resultAction2(YKTResultCode.ParamsError);
                }
            };

            if (Mode == TreeMode.Normal)
            {
                if (Device == null)
                {
                    callback();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                    return;
                }
                YKTCmdHelper.Cmd0xF390001E(Device.IP, (resultCode, resultDic) =>
                {
                    callback();

                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Replaced only when the reply has as many entries as the grid, so a short
                        // or long reply leaves the grid as it was.
                        if (resultDic != null && resultDic.Count == AssembleRecordList.Count)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                // The index setter replaces the item in the ObservableCollection,
                                // so the bound grid shows the device's record object in that slot.
                                AssembleRecordList[i] = resultDic[i];
                            }
                        }

                        FillParams(Door);

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key589));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key590) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// 上传组合开门时间
        /// </summary>
        /// <param name="callback"></param>
        private void UploadCombinTimeInterval(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;
                    // Sends a snapshot of the whole assemble list to the given device; FillParams
                    // runs only after an OK reply.
                    YKTCmdHelper.Cmd0xF390001F(device.IP, AssembleRecordList.ToList(), resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(f390Door);
                        }
                        resultAction2(resultCode);
                    });
                }
            };

            if (Mode == TreeMode.Normal)
            {
                if (Device != null)
                {
                    // Normal mode sends the same snapshot to the focused device and shows a
                    // success or failure message from the result code.
                    YKTCmdHelper.Cmd0xF390001F(Device.IP, AssembleRecordList.ToList(), resultCode =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key591));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key592));
                        }
                    });
                }
                else
                {
                    callback();

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                }
            }
            else
            {
                callback();

                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                dialog.ShowDialog();
            }
        }

        #endregion



        #region 下载闹钟时段，读门参数1005


        /// <summary>
        /// 请求下载参数
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadAlarmClockTimeInterval(Action callback)
        {
            // Alarm-clock download reads the whole list with no selection; in the batch case the
            // reply is written into the given door's BellInfoList.
            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;
                    YKTCmdHelper.Cmd0xF3900005(device.IP, (resultCode, resultList) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Applied only when the reply has as many entries as the door's
                            // BellInfoList, matching entries by position.
                            if (resultList != null && resultList.Count == f390Door.BellInfoList.Count)
                            {
                                for (int i = 0; i < resultList.Count; i++)
                                {
                                    // IsEnabled becomes 1 or 0, and the reply's DTime is split
                                    // into hour and minute bytes; 07:30 gives Hour 7 and Minute
                                    // 30, with seconds dropped.
                                    f390Door.BellInfoList[i].Enabled = resultList[i].IsEnabled ? (byte)1 : (byte)0;
                                    f390Door.BellInfoList[i].Hour = (byte)resultList[i].DTime.Hours;
                                    f390Door.BellInfoList[i].Minute = (byte)resultList[i].DTime.Minutes;
                                }
                            }

                            this.ParseParams(f390Door);

                            FillParams(f390Door);
                        }

                        resultAction2(resultCode);

                    });
                }
                else
                {
                    resultAction2(YKTResultCode.ParamsError);
                }
            };

            if (Mode == TreeMode.Normal)
            {
                if (Device != null)
                {
                    // Normal mode reads the alarm list from the focused device and updates the
                    // bound list from the reply.
                    YKTCmdHelper.Cmd0xF3900005(Device.IP, (resultCode, resultList) =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Replaced only when the reply holds as many entries as the grid;
                            // otherwise the grid keeps its values, but FillParams still runs.
                            if (resultList != null && resultList.Count == this.AlarmClockList.Count)
                            {
                                // Unlike the other lists, the whole collection is replaced;
                                // setting the dependency property tells bindings about the new
                                // collection.
                                this.AlarmClockList = new ObservableCollection<AlarmClockF390Record>(resultList);
                            }

                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1787));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1788) + LanguageManager.GetString(resultCode));
                        }
                    });
                }
                else
                {
                    callback();

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1788));
                }
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// 上传闹钟时段
        /// </summary>
        /// <param name="callback"></param>
        private void UploadAlarmClockTimeInterval(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction = (device, door, resultAction2) =>
            {
                if (device != null && door != null)
                {
                    var f390Door = door as F390CommDoor;
                    // Sends a snapshot of the current alarm list; callback runs inside the reply
                    // as well as before the batch dialog opens.
                    YKTCmdHelper.Cmd0xF3900006(device.IP, this.AlarmClockList.ToList(), resultCode =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(f390Door);
                        }

                        resultAction2(resultCode);
                    });
                }
            };

            if (Mode == TreeMode.Normal)
            {
                if (Device != null)
                {
                    // Writes the whole alarm list to the focused device, then copies the grids
                    // into the focused door when the reply is OK.
                    YKTCmdHelper.Cmd0xF3900006(Device.IP, this.AlarmClockList.ToList(), resultCode =>
                    {
                        callback();

                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(Door);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key593));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key594));
                        }
                    });
                }
                else
                {
                    callback();

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key576));
                }
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, resultAction);
                dialog.ShowDialog();
            }
        }


        #endregion


        #region 整理各个页面的参数到设备数据列表，ParseParams 解析设备参数到列表


        /// <summary>
        /// 整理各个页面的参数到设备数据列表
        /// </summary>
        private void FillParams(F390CommDoor device, Action<YKTResultCode> resultAction = null)
        {
            // Copies the panel's lists into the door object; every caller here passes only the
            // door, so resultAction is null.
            if (device == null)
            {
                return;
            }

            // Grid rows map to door slots through their 1-based Index: a row with Index 3 writes
            // device.TimeIntervalList[2]. Sub-items are copied by position up to the grid row's
            // count.
            foreach (var item in TimeIntervalList)
            {
                for (int i = 0; i < item.Items.Count; i++)
                {
                    device.TimeIntervalList[item.Index - 1].Items[i].StartTime = item.Items[i].StartTime;
                    device.TimeIntervalList[item.Index - 1].Items[i].EndTime = item.Items[i].EndTime;
                }
            }

            for (int i = 0; i < TimeIntervalGroupList.Count; i++)
            {
                // Group rows are copied by position, not by Index, and each int choice is narrowed
                // to byte.
                device.TimeIntervalGroupList[i].SelectedTimeInterval1 = (byte)TimeIntervalGroupList[i].SelectedTimeInterval1;
                device.TimeIntervalGroupList[i].SelectedTimeInterval2 = (byte)TimeIntervalGroupList[i].SelectedTimeInterval2;
                device.TimeIntervalGroupList[i].SelectedTimeInterval3 = (byte)TimeIntervalGroupList[i].SelectedTimeInterval3;
            }

            for (int i = 0; i < AssembleRecordList.Count; i++)
            {
                // Each assemble record is converted to the door's stored form with GetByteV2,
                // position by position.
                device.OpenDoorAssemble[i] = this.AssembleRecordList[i].GetByteV2();
            }

            // IsEnabled is stored as 1 or 0, and DTime is split into hour and minute bytes, with
            // seconds dropped.
            for (int i = 0; i < AlarmClockList.Count; i++)
            {
                device.BellInfoList[i].Enabled = this.AlarmClockList[i].IsEnabled ? (byte)1 : (byte)0;
                device.BellInfoList[i].Hour = (byte)this.AlarmClockList[i].DTime.Hours;
                device.BellInfoList[i].Minute = (byte)this.AlarmClockList[i].DTime.Minutes;
            }

            // After the door object is updated it is passed to YKTCmdHelper.Cmd0x0005, and the
            // result code is forwarded to resultAction when one was given.
            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
            {
                if (resultAction != null)
                {
                    resultAction(resultCode);
                }
            }, device);
        }

        /// <summary>
        /// 解析设备参数到列表
        /// </summary>
        private void ParseParams(F390CommDoor device)
        {
            // Inverse of FillParams: copies the door object into the panel's lists; a null door
            // leaves everything unchanged.
            if (device == null)
            {
                return;
            }

            // Time-interval rows are read by Index with no count check, so the door's list must
            // cover every grid Index; for example, a row with Index 3 reads door slot 2.
            foreach (var item in TimeIntervalList)
            {
                // Refreshing from the door clears the selection, so a later upload or download
                // needs rows to be checked again.
                item.IsChecked = false;

                for (int i = 0; i < item.Items.Count; i++)
                {
                    item.Items[i].StartTime = device.TimeIntervalList[item.Index - 1].Items[i].StartTime;
                    item.Items[i].EndTime = device.TimeIntervalList[item.Index - 1].Items[i].EndTime;
                }
            }

            // Group values are refreshed only when both lists are the same length; otherwise the
            // grid and its check marks stay as they were.
            if (device.TimeIntervalGroupList.Count == TimeIntervalGroupList.Count)
            {
                for (int i = 0; i < TimeIntervalGroupList.Count; i++)
                {
                    TimeIntervalGroupList[i].IsChecked = false;
                    TimeIntervalGroupList[i].SelectedTimeInterval1 = (int)device.TimeIntervalGroupList[i].SelectedTimeInterval1;
                    TimeIntervalGroupList[i].SelectedTimeInterval2 = (int)device.TimeIntervalGroupList[i].SelectedTimeInterval2;
                    TimeIntervalGroupList[i].SelectedTimeInterval3 = (int)device.TimeIntervalGroupList[i].SelectedTimeInterval3;
                }
            }

            // Assemble entries are compared as text: a sub-item is checked when its Tag's string
            // occurs in the stored value's string. For example, a stored value printing as "13"
            // checks tags 1 and 3 and unchecks tag 2.
            if (device.OpenDoorAssemble.Count == AssembleRecordList.Count)
            {
                for (int i = 0; i < AssembleRecordList.Count; i++)
                {
                    foreach (var item in AssembleRecordList[i].AssembleList)
                    {
                        item.IsChecked = device.OpenDoorAssemble[i].ToString().Contains(item.Tag.ToString());
                    }
                }
            }

            // Alarm entries are refreshed only when both lists are the same length, matching by
            // position.
            if (device.BellInfoList.Count == this.AlarmClockList.Count)
            {
                for (int i = 0; i < AlarmClockList.Count; i++)
                {
                    AlarmClockList[i].IsEnabled = (device.BellInfoList[i].Enabled == 1);
                    // Stored hour and minute become a TimeSpan with zero seconds: Hour 7 and
                    // Minute 30 give 07:30:00. Only an Enabled value of exactly 1 counts as
                    // enabled.
                    AlarmClockList[i].DTime = new TimeSpan(device.BellInfoList[i].Hour, device.BellInfoList[i].Minute, 0);
                }
            }
        }
        #endregion
    }
}
