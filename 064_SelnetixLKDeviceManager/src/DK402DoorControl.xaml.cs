/*
 * Edits the settings of one DK402 door in a WPF control: base parameters, open-mode time slots,
 * slots per through type, paired-card groups, holidays and weekend days. Init copies the DK402Door
 * object of the device tree's focused node into dependency properties and observable collections
 * that the XAML binds to. The add, delete and context-menu handlers then edit those collections in
 * place. Each expander Download or Upload action first asks OK/Cancel, then exchanges one section
 * with the device through a YKTCmdHelper command and runs the callback the expander handed it. On
 * success it calls FillParams, which copies all control state back onto the door object and saves
 * it with Cmd0x0005. Expander visibility follows DeviceFunctionConfig and is reapplied on Init and
 * on every ConfigChanged event.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using brush = System.Windows.Media.Brushes;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// Interaction logic for DK402DoorControl.xaml
    /// </summary>
    public partial class DK402DoorControl : UserControl, IBindingControl
    {
        #region Ctor

        /// <summary>
        /// Each list property registers with a null default, so this constructor is what gives the
        /// bindings a collection to read. It then fills the seven weekday choices, whose tags 49 to
        /// 55 are what Init and the weekend handlers compare against stored values. Finally it
        /// wires each expander action to its handler; the base-info expander gets only an upload
        /// action.
        /// </summary>
        public DK402DoorControl()
        {
            InitializeComponent();
            TimeIntervalModeRecordList = new ObservableCollection<TimeIntervalModeRecord>();
            TimeIntervalThroughRecordList = new ObservableCollection<TimeIntervalThroughRecord>();
            GroupRecordList = new ObservableCollection<TimeIntervalGroupRecord>();
            HolidayList = new ObservableCollection<HolidayRecord>();
            // Fills the holiday-mode selector with HolidayFuncType/string pairs;
            // SelectedHolidayMode holds the chosen key.
            HolidayModeList = Selnetix.YKT.Windows.CommHelper.Fill<HolidayFuncType>();
            WeekendList = new ObservableCollection<ListBoxItemRecord>();
            // Tag is the value stored in DK402Door.WeekHoliday and sent by
            // btnSetWeekendFunc_Click. The value 48, which that handler sends as filler when
            // nothing is checked, has no entry in this list.
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key426), Tag = 49 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key427), Tag = 50 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key428), Tag = 51 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key429), Tag = 52 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key430), Tag = 53 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key431), Tag = 54 });
            WeekendList.Add(new ListBoxItemRecord { Name = LanguageManager.GetString(CommKey.Comm_Key432), Tag = 55 });

            // Expander buttons call these handlers with a completion callback, and each handler
            // invokes it once the prompt is cancelled, the input is rejected or the device
            // replies.
            baseInfo_Expander.UploadAction += upload_BaseInfo_Click;
            modeInfo_Expander.DownloadAction += download_modeInfo_Click;
            modeInfo_Expander.UploadAction += upload_modeInfo_Click;
            throughInfo_Expander.DownloadAction += download_throughInfo_Click;
            throughInfo_Expander.UploadAction += upload_throughInfo_Click;
            group_Expander.DownloadAction += download_group_Click;
            group_Expander.UploadAction += upload_group_Click;
            holiday_Expander.DownloadAction += download_holiday_Click;
            holiday_Expander.UploadAction += upload_holiday_Click;
            // The shared config can change while this control exists, so FunctionConfig reruns to
            // show or hide the expanders again.
            DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
        }

        #endregion Ctor

        #region Public Property

        /// <summary>
        /// Fixed key that FunctionConfig matches against DoorTypeID to pick this door type's entry
        /// in DeviceFunctionConfig.
        /// </summary>
        public ObjectType TreeType
        {
            get
            {
                return ObjectType.DK402Door;
            }
        }

        /// <summary>
        /// Loads the focused door into the control. DeviceInfo is assigned only here, and the add
        /// handlers read its TimeGroup as the row cap once a list is non-empty.
        /// </summary>
        public void Init()
        {
            // Expander visibility is applied even when the focused node is not a DK402Door. In
            // that case nothing below runs, and every field keeps its previous value.
            FunctionConfig();

            if (DoorNode != null && DoorNode.ObjectInfo != null && DoorNode.ObjectInfo is DK402Door)
            {
                // DeviceType is cast to int to look up the model's limits; TimeGroup from this
                // struct caps the mode, through-type and group lists.
                DeviceInfo = DeviceConfig.Single.GetDeviceStruct((int)(DoorNode.ObjectInfo as Door).DeviceType);

                DK402Door door = DoorNode.ObjectInfo as DK402Door;
                OpenDoorSecond = door.OpenDoorSecond;
                AlarmSecond = door.AlarmSecond;
                DoorStateMonitor = door.DoorStateMonitor;
                KeyBoard = door.KeyBoard;
                PreventSneak = door.PreventSneak;
                PreventShadow = door.PreventShadow;
                InvalidCardAlarm = door.InvalidCardAlarm;
                ErrorPwdAlarm = door.ErrorPwdAlarm;
                SaveKeyOpenDoorRecord = door.SaveKeyOpenDoorRecord;
                SavePwdOpenDoorRecord = door.SavePwdOpenDoorRecord;
                // A stored password of 0 shows as an empty box. FillParams writes the password
                // back only when the box parses, so an empty box leaves the stored value as it is.
                CommPassword = door.CommPassword != 0 ? door.CommPassword.ToString() : string.Empty;

                // Clearing first keeps repeated Init calls from stacking the same rows twice.
                TimeIntervalModeRecordList.Clear();
                TimeIntervalThroughRecordList.Clear();
                GroupRecordList.Clear();
                HolidayList.Clear();

                // Mode is cast straight to the enum, so a stored value with no named member is
                // kept as a raw number rather than rejected.
                foreach (DK402TimeInterval item in door.ModeInerval)
                {
                    TimeIntervalModeRecord record = new TimeIntervalModeRecord();
                    record.Order = item.GroupID;
                    record.SelectedOpenDoorMode = (OpenDoorMode)item.Mode;
                    record.BeginTime = item.StartTime;
                    record.EndTime = item.EndTime;
                    TimeIntervalModeRecordList.Add(record);
                }
                foreach (DK402TimeInterval item in door.PermitInterval)
                {
                    TimeIntervalThroughRecord record = new TimeIntervalThroughRecord();
                    record.Order = item.GroupID;
                    record.SelectedThroughType = (ThroughType)item.Mode;
                    record.BeginTime = item.StartTime;
                    record.EndTime = item.EndTime;
                    TimeIntervalThroughRecordList.Add(record);
                }
                // A group row appears only when both card numbers resolve to a bound person. Any
                // other stored pair is left out of the list, and it is dropped from the door
                // object the next time FillParams rewrites DK402GroupInterval.
                foreach (var item in door.DK402GroupInterval)
                {
                    TimeIntervalGroupRecord record = new TimeIntervalGroupRecord();
                    record.GroupID = item.GroupID;
                    record.CardNo1 = item.CardNo1;
                    record.CardNo2 = item.CardNo2;
                    var node1 = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo1);
                    var node2 = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo2);
                    if (node1 != null && node2 != null)
                    {
                        record.SelectedBrush1 = System.Windows.Media.Brushes.White;
                        record.SelectedBrush2 = System.Windows.Media.Brushes.White;
                        record.PersonnelName1 = node1.NodeName;
                        record.PersonnelName2 = node2.NodeName;
                        GroupRecordList.Add(record);
                    }
                }
                // GetBrush picks its color from the current HolidayList.Count, so each holiday's
                // color depends on its position when it was added: the first takes skin color 1,
                // the second skin color 2, and so on.
                foreach (DateTime item in door.Holidays)
                {
                    HolidayRecord record = new HolidayRecord();
                    record.BackgroundBrush = GetBrush();
                    record.HolidayTime = item;
                    record.DeleteCommand = new DelegateCommand<HolidayRecord>(btnDeleteHoliday_Click);
                    HolidayList.Add(record);
                }

                // A stored 0 maps to NoUse; any other number is cast directly to HolidayFuncType.
                if (door.HolidayFuncMode != 0)
                {
                    SelectedHolidayMode = (HolidayFuncType)door.HolidayFuncMode;
                }
                else
                {
                    SelectedHolidayMode = HolidayFuncType.NoUse;
                }

                // UseWeekendFunc is set before the checks are restored because its change callback
                // unchecks every day when it turns false. Setting it after the loop would wipe the
                // checks just restored.
                UseWeekendFunc = door.UseWeekendFunc;
                // Every weekday is unchecked first so that only the stored days end up checked.
                WeekendList.ToList().ForEach(c => c.IsChecked = false);
                foreach (int item in door.WeekHoliday)
                {
                    // Stored tags with no matching weekday item are ignored.
                    var record = WeekendList.ToList().Find(c => c.Tag == item);
                    if (record != null)
                    {
                        record.IsChecked = true;
                    }
                }

                // Each Visibility property is Visible while its list is empty and Collapsed once
                // it has rows. The add, delete and download handlers recompute them the same way.
                TimeIntervalModeVisibilty = TimeIntervalModeRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                TimeIntervalGroupVisibilty = GroupRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void Exit()
        {
        }

        #endregion Public Property

        #region IBindingControl

        /// <summary>
        /// Re-read on every access rather than cached, so handlers that run after a dialog or a
        /// device reply act on whichever node is focused at that moment.
        /// </summary>
        public BaseViewNode DoorNode
        {
            get
            {
                return DeviceTreeHelper.Single.TreeView.FocusNode;
            }
        }

        /// <summary>
        /// Assigned only in Init from the device model's configuration.
        /// </summary>
        public DeviceStruct DeviceInfo { get; private set; }

        /// <summary>
        /// Backing field for ExpanderDic, null until its first read.
        /// </summary>
        Dictionary<int, BaseExpander> m_ExpanderDic;

        /// <summary>
        /// Maps each FunctionInfoTag value to its expander so FunctionConfig can show or hide
        /// expanders by the tags in DeviceFunctionConfig. The dictionary is built on first access,
        /// and no shown code changes it afterwards.
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add((int)FunctionInfoTag.基本信息, baseInfo_Expander);
                    m_ExpanderDic.Add((int)FunctionInfoTag.时间模式, modeInfo_Expander);
                    m_ExpanderDic.Add((int)FunctionInfoTag.时间常开常闭, throughInfo_Expander);
                    m_ExpanderDic.Add((int)FunctionInfoTag.时间特权卡, group_Expander);
                    m_ExpanderDic.Add((int)FunctionInfoTag.节假日开门时间, holiday_Expander);
                }
                return m_ExpanderDic;
            }
        }

        #endregion IBindingControl

        #region DependencyProperty

        #region 基本信息

        /// <summary>
        /// Held as a byte, so 0 to 255. The registered default is 1 until Init loads the door, and
        /// btnDefault_Click sets it to 6.
        /// </summary>
        public byte OpenDoorSecond
        {
            get { return (byte)GetValue(OpenDoorSecondProperty); }
            set { SetValue(OpenDoorSecondProperty, value); }
        }

        public static readonly DependencyProperty OpenDoorSecondProperty =
            DependencyProperty.Register("OpenDoorSecond", typeof(byte), typeof(DK402DoorControl), new PropertyMetadata((byte)1));

        /// <summary>
        /// Same byte range; the registered default is 1 and btnDefault_Click sets 120.
        /// </summary>
        public byte AlarmSecond
        {
            get { return (byte)GetValue(AlarmSecondProperty); }
            set { SetValue(AlarmSecondProperty, value); }
        }

        public static readonly DependencyProperty AlarmSecondProperty =
            DependencyProperty.Register("AlarmSecond", typeof(byte), typeof(DK402DoorControl), new PropertyMetadata((byte)1));

        /// <summary>
        /// Kept as text so the box can be empty. upload_BaseInfo_Click accepts it only when empty,
        /// whitespace or exactly six characters long. Both that upload and FillParams use it only
        /// when it parses as a uint.
        /// </summary>
        public string CommPassword
        {
            get { return (string)GetValue(CommPasswordProperty); }
            set { SetValue(CommPasswordProperty, value); }
        }

        public static readonly DependencyProperty CommPasswordProperty =
            DependencyProperty.Register("CommPassword", typeof(string), typeof(DK402DoorControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// This flag and the boolean settings after it through SavePwdOpenDoorRecord default to
        /// false, and Init, upload_BaseInfo_Click and FillParams each copy them one to one.
        /// </summary>
        public bool DoorStateMonitor
        {
            get { return (bool)GetValue(DoorStateMonitorProperty); }
            set { SetValue(DoorStateMonitorProperty, value); }
        }

        public static readonly DependencyProperty DoorStateMonitorProperty =
            DependencyProperty.Register("DoorStateMonitor", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool KeyBoard
        {
            get { return (bool)GetValue(KeyBoardProperty); }
            set { SetValue(KeyBoardProperty, value); }
        }

        public static readonly DependencyProperty KeyBoardProperty =
            DependencyProperty.Register("KeyBoard", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));


        public bool PreventSneak
        {
            get { return (bool)GetValue(PreventSneakProperty); }
            set { SetValue(PreventSneakProperty, value); }
        }

        public static readonly DependencyProperty PreventSneakProperty =
            DependencyProperty.Register("PreventSneak", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool PreventShadow
        {
            get { return (bool)GetValue(PreventShadowProperty); }
            set { SetValue(PreventShadowProperty, value); }
        }

        public static readonly DependencyProperty PreventShadowProperty =
            DependencyProperty.Register("PreventShadow", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool InvalidCardAlarm
        {
            get { return (bool)GetValue(InvalidCardAlarmProperty); }
            set { SetValue(InvalidCardAlarmProperty, value); }
        }

        public static readonly DependencyProperty InvalidCardAlarmProperty =
            DependencyProperty.Register("InvalidCardAlarm", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool ErrorPwdAlarm
        {
            get { return (bool)GetValue(ErrorPwdAlarmProperty); }
            set { SetValue(ErrorPwdAlarmProperty, value); }
        }

        public static readonly DependencyProperty ErrorPwdAlarmProperty =
            DependencyProperty.Register("ErrorPwdAlarm", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool SaveKeyOpenDoorRecord
        {
            get { return (bool)GetValue(SaveKeyOpenDoorRecordProperty); }
            set { SetValue(SaveKeyOpenDoorRecordProperty, value); }
        }

        public static readonly DependencyProperty SaveKeyOpenDoorRecordProperty =
            DependencyProperty.Register("SaveKeyOpenDoorRecord", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));

        public bool SavePwdOpenDoorRecord
        {
            get { return (bool)GetValue(SavePwdOpenDoorRecordProperty); }
            set { SetValue(SavePwdOpenDoorRecordProperty, value); }
        }

        public static readonly DependencyProperty SavePwdOpenDoorRecordProperty =
            DependencyProperty.Register("SavePwdOpenDoorRecord", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));


        public bool SaveAlarmRecord
        {
            get { return (bool)GetValue(SaveAlarmRecordProperty); }
            set { SetValue(SaveAlarmRecordProperty, value); }
        }

        public static readonly DependencyProperty SaveAlarmRecordProperty =
            DependencyProperty.Register("SaveAlarmRecord", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false));
        #endregion 基本信息

        #region 时间段

        /// <summary>
        /// Registered with a null default, so the constructor's assignment supplies the instance;
        /// later code only clears and refills that same collection.
        /// </summary>
        public ObservableCollection<TimeIntervalModeRecord> TimeIntervalModeRecordList
        {
            get { return (ObservableCollection<TimeIntervalModeRecord>)GetValue(TimeIntervalModeRecordListProperty); }
            set { SetValue(TimeIntervalModeRecordListProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalModeRecordListProperty =
            DependencyProperty.Register("TimeIntervalModeRecordList", typeof(ObservableCollection<TimeIntervalModeRecord>), typeof(DK402DoorControl), new PropertyMetadata(null));

        public ObservableCollection<TimeIntervalThroughRecord> TimeIntervalThroughRecordList
        {
            get { return (ObservableCollection<TimeIntervalThroughRecord>)GetValue(TimeIntervalThroughRecordListProperty); }
            set { SetValue(TimeIntervalThroughRecordListProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalThroughRecordListProperty =
            DependencyProperty.Register("TimeIntervalThroughRecordList", typeof(ObservableCollection<TimeIntervalThroughRecord>), typeof(DK402DoorControl), new PropertyMetadata(null));

        public ObservableCollection<TimeIntervalGroupRecord> GroupRecordList
        {
            get { return (ObservableCollection<TimeIntervalGroupRecord>)GetValue(GroupRecordListProperty); }
            set { SetValue(GroupRecordListProperty, value); }
        }

        public static readonly DependencyProperty GroupRecordListProperty =
            DependencyProperty.Register("GroupRecordList", typeof(ObservableCollection<TimeIntervalGroupRecord>), typeof(DK402DoorControl), new PropertyMetadata(null));

        /// <summary>
        /// Adds a time-mode row with the smallest unused Order. With rows ordered 0, 1 and 3, the
        /// loop stops at 2 and the row is inserted at index 2, keeping the list in Order sequence
        /// when it already was. The smallest number missing from n values is at most n, so the
        /// insert index never passes the end of the list.
        /// </summary>
        private void btnAddTimeMode_Click(object sender, RoutedEventArgs e)
        {
            int defaultOrder = 0;

            TimeIntervalModeRecord newItem = new TimeIntervalModeRecord();
            newItem.Order = defaultOrder;
            newItem.SelectedOpenDoorMode = OpenDoorMode.CardOrPassword;
            // These are the Orders in use. When none exist, the row is appended with Order 0 and
            // no TimeGroup check is made.
            List<int> indexList = TimeIntervalModeRecordList.Select(c => c.Order).ToList();
            if (indexList != null && indexList.Count > 0)
            {
                // At TimeGroup rows or more the row is refused, and a message naming the model and
                // the limit is shown instead.
                if (indexList.Count < DeviceInfo.TimeGroup)
                {
                    while (indexList.Contains(defaultOrder))
                    {
                        defaultOrder++;
                    }
                    newItem.Order = defaultOrder;
                    TimeIntervalModeRecordList.Insert(defaultOrder, newItem);
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                }
            }
            else
            {
                TimeIntervalModeRecordList.Add(newItem);
            }

            TimeIntervalModeVisibilty = TimeIntervalModeRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Runs only after OK. The row to remove is the PathButton's Tag and is removed by
        /// reference, so a Tag not found in the list changes nothing.
        /// </summary>
        private void btnDeleteTimeMode_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key463), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    TimeIntervalModeRecord current = (sender as PathButton).Tag as TimeIntervalModeRecord;

                    if (TimeIntervalModeRecordList != null && TimeIntervalModeRecordList.Count > 0)
                    {
                        int index = TimeIntervalModeRecordList.IndexOf(current);
                        if (index != -1)
                        {
                            TimeIntervalModeRecordList.RemoveAt(index);
                            TimeIntervalModeVisibilty = TimeIntervalModeRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds a through-type row to the first ThroughType, in enum order, that has fewer than
        /// TimeGroup rows, and gives it that type's smallest unused Order. The insert index assumes
        /// the list is grouped by type in enum order, with every full type taking TimeGroup rows;
        /// num counts the full types skipped. With TimeGroup 4, a full first type at indexes 0 to 3
        /// and the second type holding Orders 0 and 2 at indexes 4 and 5, num is 1 and defaultOrder
        /// is 1, so the row lands at index 5.
        /// </summary>
        private void btnAddTimePermit_Click(object sender, RoutedEventArgs e)
        {
            int defaultOrder = 0;
            int num = 0;
            TimeIntervalThroughRecord newItem = new TimeIntervalThroughRecord();
            newItem.Order = defaultOrder;
            newItem.SelectedThroughType = ThroughType.NormallyOpen;
            if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
            {
                // The overall cap is three times TimeGroup rows across all types together.
                if (TimeIntervalThroughRecordList.Count < DeviceInfo.TimeGroup * 3)
                {
                    List<ThroughType> allType = new List<ThroughType>();
                    // Maps each type already present to the Orders it uses.
                    var currentDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => d.Order).ToList());
                    foreach (ThroughType item in Enum.GetValues(typeof(ThroughType)))
                    {
                        allType.Add(item);
                    }

                    foreach (ThroughType item in allType)
                    {
                        if (currentDic.ContainsKey(item))
                        {
                            if (currentDic[item].Count < DeviceInfo.TimeGroup)
                            {
                                while (currentDic[item].Contains(defaultOrder))
                                {
                                    defaultOrder++;
                                }
                                newItem.SelectedThroughType = item;
                                break;
                            }
                            else
                            {
                                num++;
                            }
                        }
                        else
                        {
                            // A type with no rows yet takes Order 0 and lands at num times
                            // TimeGroup.
                            newItem.SelectedThroughType = item;
                            break;
                        }
                    }
                    newItem.Order = defaultOrder;
                    TimeIntervalThroughRecordList.Insert(defaultOrder + (num * DeviceInfo.TimeGroup), newItem);
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                }
            }
            else
            {
                // An empty list takes the default NormallyOpen row with Order 0, without any cap
                // check.
                TimeIntervalThroughRecordList.Add(newItem);
            }

            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Context-menu variant that adds a row of the type carried in the clicked MenuItem's Tag.
        /// Nothing happens when the list is empty or already holds three times TimeGroup rows. A
        /// type with no rows yet is appended at the end with its Order left as constructed.
        /// </summary>
        private void addTimePermit_Click(object sender, RoutedEventArgs e)
        {
            int newGroup = 0;
            TimeIntervalThroughRecord newItem = new TimeIntervalThroughRecord();
            if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
            {
                if (TimeIntervalThroughRecordList.Count < DeviceInfo.TimeGroup * 3)
                {
                    // sender must be a MenuItem whose Tag is a ThroughType, as built in
                    // timeThrough_PreviewMouseRightButtonDown.
                    ThroughType currentType = (ThroughType)(sender as MenuItem).Tag;
                    List<ThroughType> allType = new List<ThroughType>();
                    newItem.SelectedThroughType = currentType;
                    var currentDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => d).ToList());
                    if (currentDic.ContainsKey(currentType))
                    {
                        if (currentDic[currentType].Count < DeviceInfo.TimeGroup)
                        {
                            int insertIndex = 0;
                            // Walks Orders 0, 1, 2 and on while a row of this type has that Order,
                            // leaving insertIndex just after the last such row found. The loop
                            // stops at the first free Order. If Order 0 itself is free,
                            // insertIndex stays 0 and the row goes to the top of the list.
                            while (currentDic[currentType].Count(c => c.Order == newGroup) > 0)
                            {
                                insertIndex = TimeIntervalThroughRecordList.IndexOf(currentDic[currentType].Find(c => c.Order == newGroup)) + 1;
                                newGroup++;
                            }
                            newItem.Order = newGroup;

                            // When only Order 0 was taken, the index is recomputed as 1 plus the
                            // row counts of every type before currentType in enum order. In a list
                            // grouped by type, that is just after this type's first row. With two
                            // rows of the first type and currentType second holding Order 0,
                            // insertIndex becomes 1 + 2 = 3.
                            if (newGroup == 1)
                            {
                                insertIndex = 1;
                                foreach (ThroughType item in Enum.GetValues(typeof(ThroughType)))
                                {
                                    allType.Add(item);
                                }

                                for (int i = 0; i < allType.Count; i++)
                                {
                                    if (allType[i] == currentType) break;
                                    if (currentDic.ContainsKey(allType[i]))
                                    {
                                        insertIndex = insertIndex + currentDic[allType[i]].Count;
                                    }
                                }
                            }


                            TimeIntervalThroughRecordList.Insert(insertIndex, newItem);
                        }
                        else
                        {
                            // The type already holds TimeGroup rows, so the same limit message as
                            // the button handlers is shown.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                        }
                    }
                    else
                    {
                        TimeIntervalThroughRecordList.Add(newItem);
                    }
                  
                }
            }
        }

        /// <summary>
        /// Same confirm-then-remove-by-reference pattern as the time-mode delete, applied to the
        /// through-type list and its visibility.
        /// </summary>
        private void btnDeleteTimePermit_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key464), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    TimeIntervalThroughRecord current = (sender as PathButton).Tag as TimeIntervalThroughRecord;

                    if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
                    {
                        int index = TimeIntervalThroughRecordList.IndexOf(current);
                        if (index != -1)
                        {
                            TimeIntervalThroughRecordList.RemoveAt(index);
                            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds an empty card-pair group with the smallest unused GroupID, using the same gap
        /// search and insert-at-GroupID rule as btnAddTimeMode_Click. Its card numbers stay as
        /// constructed until the row is edited.
        /// </summary>
        private void btnAddTimeGroup_Click(object sender, RoutedEventArgs e)
        {
            int defaultOrder = 0;

            TimeIntervalGroupRecord newItem = new TimeIntervalGroupRecord();
            newItem.GroupID = defaultOrder;

            List<int> indexList = GroupRecordList.Select(c => c.GroupID).ToList();
            if (indexList != null && indexList.Count > 0)
            {
                if (indexList.Count < DeviceInfo.TimeGroup)
                {
                    while (indexList.Contains(defaultOrder))
                    {
                        defaultOrder++;
                    }
                    newItem.GroupID = defaultOrder;
                    GroupRecordList.Insert(defaultOrder, newItem);
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                }
            }
            else
            {
                GroupRecordList.Add(newItem);
            }

            TimeIntervalGroupVisibilty = GroupRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Same confirm-then-remove-by-reference pattern, applied to GroupRecordList and
        /// TimeIntervalGroupVisibilty.
        /// </summary>
        private void btnDeleteTimeGroup_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key465), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    TimeIntervalGroupRecord current = (sender as PathButton).Tag as TimeIntervalGroupRecord;

                    if (GroupRecordList != null && GroupRecordList.Count > 0)
                    {
                        int index = GroupRecordList.IndexOf(current);
                        if (index != -1)
                        {
                            GroupRecordList.RemoveAt(index);
                            TimeIntervalGroupVisibilty = GroupRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The registered default is Visible because every list starts empty.
        /// </summary>
        public Visibility TimeIntervalModeVisibilty
        {
            get { return (Visibility)GetValue(TimeIntervalModeVisibiltyProperty); }
            set { SetValue(TimeIntervalModeVisibiltyProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalModeVisibiltyProperty =
            DependencyProperty.Register("TimeIntervalModeVisibilty", typeof(Visibility), typeof(DK402DoorControl), new PropertyMetadata(Visibility.Visible));

        public Visibility TimeIntervalPermitVisibilty
        {
            get { return (Visibility)GetValue(TimeIntervalPermitVisibiltyProperty); }
            set { SetValue(TimeIntervalPermitVisibiltyProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalPermitVisibiltyProperty =
            DependencyProperty.Register("TimeIntervalPermitVisibilty", typeof(Visibility), typeof(DK402DoorControl), new PropertyMetadata(Visibility.Visible));

        public Visibility TimeIntervalGroupVisibilty
        {
            get { return (Visibility)GetValue(TimeIntervalGroupVisibiltyProperty); }
            set { SetValue(TimeIntervalGroupVisibiltyProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalGroupVisibiltyProperty =
            DependencyProperty.Register("TimeIntervalGroupVisibilty", typeof(Visibility), typeof(DK402DoorControl), new PropertyMetadata(Visibility.Visible));
        #endregion 时间段

        #region 节假日

        /// <summary>
        /// Holds the holidays edited here. FillParams copies their HolidayTime values into
        /// door.Holidays, and upload_holiday_Click compares the stored dates with this list to find
        /// deletions.
        /// </summary>
        public ObservableCollection<HolidayRecord> HolidayList
        {
            get { return (ObservableCollection<HolidayRecord>)GetValue(HolidayListProperty); }
            set { SetValue(HolidayListProperty, value); }
        }

        public static readonly DependencyProperty HolidayListProperty =
            DependencyProperty.Register("HolidayList", typeof(ObservableCollection<HolidayRecord>), typeof(DK402DoorControl), new PropertyMetadata(null));

        /// <summary>
        /// Registered to bind two-way by default, starting at TreeMode.Batches.
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Mode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(TreeMode), typeof(DK402DoorControl), new FrameworkPropertyMetadata(TreeMode.Batches, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        public ObservableCollection<KeyValuePair<HolidayFuncType, string>> HolidayModeList
        {
            get { return (ObservableCollection<KeyValuePair<HolidayFuncType, string>>)GetValue(HolidayModeListProperty); }
            set { SetValue(HolidayModeListProperty, value); }
        }

        public static readonly DependencyProperty HolidayModeListProperty =
            DependencyProperty.Register("HolidayModeList", typeof(ObservableCollection<KeyValuePair<HolidayFuncType, string>>), typeof(DK402DoorControl), new PropertyMetadata(null));

        /// <summary>
        /// Sent to the device by btnSetHolidayFunc_Click and stored as an int in
        /// door.HolidayFuncMode by FillParams.
        /// </summary>
        public HolidayFuncType SelectedHolidayMode
        {
            get { return (HolidayFuncType)GetValue(SelectedHolidayModeProperty); }
            set { SetValue(SelectedHolidayModeProperty, value); }
        }

        public static readonly DependencyProperty SelectedHolidayModeProperty =
            DependencyProperty.Register("SelectedHolidayMode", typeof(HolidayFuncType), typeof(DK402DoorControl), new PropertyMetadata(HolidayFuncType.NoUse));

        public ObservableCollection<ListBoxItemRecord> WeekendList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(WeekendListProperty); }
            set { SetValue(WeekendListProperty, value); }
        }

        public static readonly DependencyProperty WeekendListProperty =
            DependencyProperty.Register("WeekendList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(DK402DoorControl), new PropertyMetadata(null));

        /// <summary>
        /// Turning this off unchecks every weekday through the change callback below; the callback
        /// runs only when the value actually changes.
        /// </summary>
        public bool UseWeekendFunc
        {
            get { return (bool)GetValue(UseWeekendFuncProperty); }
            set { SetValue(UseWeekendFuncProperty, value); }
        }

        public static readonly DependencyProperty UseWeekendFuncProperty =
            DependencyProperty.Register("UseWeekendFunc", typeof(bool), typeof(DK402DoorControl), new PropertyMetadata(false, new PropertyChangedCallback((o, e) =>
                {
                    DK402DoorControl control = o as DK402DoorControl;

                    // Skips the unchecking inside the XAML designer, where the weekday list does
                    // not need to follow the flag.
                    if (!DesignerProperties.GetIsInDesignMode(control))
                    {
                        var newValue = (bool)e.NewValue;
                        if (!newValue)
                        {
                            if (control.WeekendList != null && control.WeekendList.Count > 0)
                            {
                                control.WeekendList.ToList().ForEach(c => c.IsChecked = false);
                            }
                        }
                    }
                })));
        #endregion 节假日

        #endregion DependencyProperty

        #region Event

        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            FunctionConfig();
        }

        /// <summary>
        /// Finds the first FuncList entry whose DoorTypeID equals this control's TreeType and stops
        /// there; if none matches, nothing changes. Each checked item shows the expander registered
        /// under its Tag, each unchecked one collapses it, and tags with no expander are ignored.
        /// The surrounding border is shown when at least one item is checked, even one with no
        /// expander of its own.
        /// </summary>
        void FunctionConfig()
        {
            foreach (var item in DeviceFunctionConfig.Single.FuncList)
            {
                if (item.DoorTypeID == (int)TreeType)
                {
                    item.DoorFuncItems.ToList().ForEach(c =>
                        {
                            if (ExpanderDic.ContainsKey(c.Tag))
                            {
                                ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            }
                        });

                    this.border.Visibility = item.DoorFuncItems.ToList().Count(c => c.IsChecked) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }
        }

        /// <summary>
        /// 上传基本信息
        /// </summary>
        private void upload_BaseInfo_Click(Action callback)
        {
            // Rejected before any prompt when the box holds text that is not exactly six
            // characters long; the callback runs first, then the message. A six-character value
            // that is not a uint passes this check but sets no new password below.
            if (!string.IsNullOrWhiteSpace(CommPassword) && (CommPassword.Length != 6))
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key471));
                return;
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key472), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // Checked after the prompt because DoorNode is read from the tree each time.
                    // The controller object comes from the parent node, and the door is addressed
                    // by its Tag as SDID.
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DK402SysInfo cmdParam = new DK402SysInfo
                        {
                            Device = DoorNode.Parent.ObjectInfo,
                            SDID = ((DoorNode.ObjectInfo as Door).Tag)
                        };

                    cmdParam.OpenDoorSecond = OpenDoorSecond;
                    cmdParam.AlarmSecond = AlarmSecond;
                    cmdParam.DoorStateMonitor = DoorStateMonitor;
                    cmdParam.KeyBoard = KeyBoard;
                    cmdParam.PreventSneak = PreventSneak;
                    cmdParam.PreventShadow = PreventShadow;
                    cmdParam.InvalidCardAlarm = InvalidCardAlarm;
                    cmdParam.ErrorPwdAlarm = ErrorPwdAlarm;
                    cmdParam.SaveKeyOpenDoorRecord = SaveKeyOpenDoorRecord;
                    cmdParam.SavePwdOpenDoorRecord = SavePwdOpenDoorRecord;
                    // NewPasswod is set only when the text parses; otherwise it is left as
                    // constructed.
                    uint newPwd = 0;
                    if (!string.IsNullOrWhiteSpace(CommPassword) && uint.TryParse(CommPassword, out newPwd))
                    {
                        cmdParam.NewPasswod = newPwd;
                    }
                    // The callback runs first. On success, FillParams saves every section of the
                    // control onto the door object, not only the base settings.
                    YKTCmdHelper.Cmd0x4020001((resultCode) =>
                    {
                        callback();
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key473));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key474), LanguageManager.GetString(resultCode)));
                        }
                    }, cmdParam);
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 下载时间模式
        /// </summary>
        private void download_modeInfo_Click(Action callback)
        {
            // Only after OK, and only while the focused node still has a parent, is the door's
            // time-mode table requested; Cancel just runs the callback.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key475), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    // Addresses the request the same way as every other command here: the parent
                    // node's object as Device and the door's Tag as SDID.
                    DevBaseInfo cmdParam = new DevBaseInfo
                        {
                            Device = DoorNode.Parent.ObjectInfo,
                            SDID = (DoorNode.ObjectInfo as Door).Tag
                        };
                    YKTCmdHelper.Cmd0x4020004(cmdParam, (resultCode, resultList) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // An empty or null reply leaves the current rows untouched, yet
                                // FillParams still runs and the success message still shows.
                                if (resultList != null && resultList.Count > 0)
                                {
                                    TimeIntervalModeRecordList.Clear();
                                    foreach (var deviceInterval in resultList)
                                    {
                                        // Slots whose start and end are both zero are treated as
                                        // unused and skipped: 00:00–00:00 is dropped, while
                                        // 00:00–08:00 is kept.
                                        if (deviceInterval.StartTimeSpan.TotalSeconds > 0 || deviceInterval.EndTimeSpan.TotalSeconds > 0)
                                        {
                                            TimeIntervalModeRecord record = new TimeIntervalModeRecord();
                                            record.Order = deviceInterval.Group;
                                            record.SelectedOpenDoorMode = (OpenDoorMode)deviceInterval.OpenDoorMode;
                                            record.BeginTime = deviceInterval.StartTimeSpan;
                                            record.EndTime = deviceInterval.EndTimeSpan;
                                            TimeIntervalModeRecordList.Add(record);
                                        }
                                    }

                                    TimeIntervalModeVisibilty = TimeIntervalModeRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                                }
                                // Saving right after the download makes the door object match what
                                // the device returned.
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key476));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key477), LanguageManager.GetString(resultCode)));
                            }
                        });
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 上传时间模式
        /// </summary>
        private void upload_modeInfo_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key478), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DevBaseInfo cmdParam = new DevBaseInfo();
                    cmdParam.Device = DoorNode.Parent.ObjectInfo;
                    cmdParam.SDID = (DoorNode.ObjectInfo as Door).Tag;
                    // Each row becomes a DK402CommInfo addressed to the current door, keeping only
                    // each time's time-of-day, placed on today's date by ConvertToModeCommInfo.
                    List<DK402CommInfo> dataList = TimeIntervalModeRecordList.Select(c => ConvertToModeCommInfo(c)).ToList();

                    // An empty list sends nothing and shows a message instead of calling the
                    // device.
                    if (dataList.Count > 0)
                    {
                        YKTCmdHelper.Cmd0x4020005(dataList, (resultCode) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key479));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key480), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key481));
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 下载常开常闭时间段
        /// </summary>
        private void download_throughInfo_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key482), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DevBaseInfo cmdParam = new DevBaseInfo();
                    cmdParam.Device = DoorNode.Parent.ObjectInfo;
                    cmdParam.SDID = (DoorNode.ObjectInfo as Door).Tag;
                    // The reply maps each ThroughType to its slots. Null entries and all-zero
                    // slots are skipped, and rows are added grouped by type in the dictionary's
                    // enumeration order.
                    YKTCmdHelper.Cmd0x4020002((resultCode, resultDic) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultDic != null && resultDic.Count > 0)
                                {
                                    // Cleared only when the reply holds at least one type, so an
                                    // empty reply keeps the current rows.
                                    TimeIntervalThroughRecordList.Clear();

                                    foreach (var item in resultDic)
                                    {
                                        item.Value.ForEach(c =>
                                        {
                                            if (c != null)
                                            {
                                                if (c.StartTimeSpan.TotalSeconds > 0 || c.EndTimeSpan.TotalSeconds > 0)
                                                {
                                                    TimeIntervalThroughRecord record = new TimeIntervalThroughRecord();
                                                    record.Order = c.Group;
                                                    record.SelectedThroughType = item.Key;
                                                    record.BeginTime = c.StartTimeSpan;
                                                    record.EndTime = c.EndTimeSpan;
                                                    TimeIntervalThroughRecordList.Add(record);
                                                }
                                            }
                                        });
                                    }

                                    TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                                }

                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key483));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key484), LanguageManager.GetString(resultCode)));
                            }
                        }, cmdParam);
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 上传常开常闭时间段
        /// </summary>
        private void upload_throughInfo_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key485), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DevBaseInfo cmdParam = new DevBaseInfo();
                    cmdParam.Device = DoorNode.Parent.ObjectInfo;
                    cmdParam.SDID = (DoorNode.ObjectInfo as Door).Tag;
                    // Grouping and then flattening sends the rows grouped by type, with types in
                    // order of their first appearance in the list and the rows of one type in list
                    // order.
                    var dataDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => ConvertToThroughCommInfo(d)).ToList());

                    List<DK402CommInfo> dataList = dataDic.Values.SelectMany(c => c).ToList();

                    if (dataList.Count > 0)
                    {
                        YKTCmdHelper.Cmd0x4020003(dataList, (resultCode) =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    FillParams();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key486));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key487), LanguageManager.GetString(resultCode)));
                                }
                            });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key488));
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 下载特权卡
        /// </summary>
        private void download_group_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key489), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DevBaseInfo cmdParam = new DevBaseInfo
                    {
                        Device = DoorNode.Parent.ObjectInfo,
                        SDID = (DoorNode.ObjectInfo as Door).Tag
                    };
                    // Same rule as Init: a pair is shown only when both card numbers resolve to a
                    // bound person. A pair with an unbound card is left out and then removed from
                    // the door object by the FillParams call that follows.
                    YKTCmdHelper.Cmd0x4020006(cmdParam, (resultCode, resultList) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    GroupRecordList.Clear();

                                    foreach (var item in resultList)
                                    {
                                        TimeIntervalGroupRecord record = new TimeIntervalGroupRecord();
                                        record.GroupID = item.Group;
                                        record.CardNo1 = item.CardNo1;
                                        record.CardNo2 = item.CardNo2;
                                        var node1 = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo1);
                                        var node2 = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo2);
                                        if (node1 != null && node2 != null)
                                        {
                                            record.SelectedBrush1 = System.Windows.Media.Brushes.White;
                                            record.SelectedBrush2 = System.Windows.Media.Brushes.White;
                                            record.PersonnelName1 = node1.NodeName;
                                            record.PersonnelName2 = node2.NodeName;
                                            GroupRecordList.Add(record);
                                        }
                                    }

                                    TimeIntervalGroupVisibilty = GroupRecordList.Count == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                }
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key490));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key491), LanguageManager.GetString(resultCode)));
                            }
                        });
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 上传特权卡
        /// </summary>
        private void upload_group_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key492), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    // Converted before the checks, but used only if both checks pass.
                    List<DK402CommInfo> dataList = GroupRecordList.Select(c => ConvertToGroupCommInfo(c)).ToList();

                    // Refuses the upload when any row names the same card twice; the message shows
                    // that row's two personnel names.
                    var recordList = GroupRecordList.ToList().Find(c => c.CardNo1 == c.CardNo2);
                    if (recordList != null)
                    {
                        callback();
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key493), recordList.PersonnelName1, recordList.PersonnelName2));
                    }
                    else
                    {
                        foreach (var item in GroupRecordList)
                        {
                            // Each row counts itself, so a count above one means another row holds
                            // the same pair in either order: (A, B) and (B, A) count as
                            // duplicates.
                            if (GroupRecordList.ToList().Count(c => ((c.CardNo1 == item.CardNo1 && c.CardNo2 == item.CardNo2) || (c.CardNo1 == item.CardNo2 && c.CardNo2 == item.CardNo1))) > 1)
                            {
                                callback();
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key493), item.PersonnelName1, item.PersonnelName2));
                                return;
                            }
                        }

                        if (dataList.Count > 0)
                        {
                            YKTCmdHelper.Cmd0x4020007(dataList, (resultCode) =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    FillParams();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key494));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key495), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key481));
                        }
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 下载节假日
        /// </summary>
        private void download_holiday_Click(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key496), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    DevBaseInfo cmdParam = new DevBaseInfo();
                    cmdParam.Device = DoorNode.Parent.ObjectInfo;
                    cmdParam.SDID = (DoorNode.ObjectInfo as Door).Tag;
                    // Colors come from the DK402 skin. Without that skin entry colorList stays
                    // null, and downloaded holidays get no BackgroundBrush.
                    List<string> colorList = null;
                    Dictionary<string, SkinRecord> skinList;
                    if (SkinManagerConfig.Single.SkinManagerDic.TryGetValue(SkinType.DK402, out skinList))
                    {
                        colorList = skinList.Values.Select(c => c.Value).ToList();
                    }

                    YKTCmdHelper.Cmd0x4020008(cmdParam, (resultCode, resultList) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    HolidayList.Clear();
                                    foreach (var item in resultList)
                                    {

                                        HolidayRecord record = new HolidayRecord();
                                        // The device's StartTime becomes the holiday date.
                                        record.HolidayTime = item.StartTime;
                                        record.DeleteCommand = new DelegateCommand<HolidayRecord>(btnDeleteHoliday_Click);
                                        // As in GetBrush, the index is the row's position plus
                                        // one, so the third holiday (Count 2) takes colorList[3].
                                        // Unlike GetBrush, there is no orange fallback when the
                                        // list is too short.
                                        if (colorList != null && colorList.Count > HolidayList.Count + 1)
                                        {
                                            var color = System.Drawing.ColorTranslator.FromHtml(colorList[HolidayList.Count + 1]);
                                            record.BackgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
                                        }
                                        HolidayList.Add(record);
                                    }
                                    TimeIntervalGroupVisibilty = HolidayList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                                }
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key497));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key498), LanguageManager.GetString(resultCode)));
                            }
                        });
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 上传节假日
        /// </summary>
        private void upload_holiday_Click(Action callback)
        {
            // Uploads holidays in two steps. Dates stored on the door object but no longer in
            // HolidayList are deleted with Cmd0x4020011. Then every date in the list, old or new,
            // is sent with Cmd0x4020010. The add runs only after a successful delete, and the
            // callback runs once on each path.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key499), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }
                    var deleteList = new List<DK402CommInfo>();
                    var tmpList = HolidayList.Select(c => ConvertToHolidayCommInfo(c)).ToList();
                    // The door object keeps the dates last written to it, and matching uses full
                    // DateTime equality. If the door holds dates A and B and the list holds B and
                    // C, only A is deleted, and then B and C are both sent.
                    foreach (var item in (DoorNode.ObjectInfo as DK402Door).Holidays)
                    {
                        var record = tmpList.Find(c => c.StartTime == item);
                        if (record == null)
                        {
                            // A deletion item needs only the date, so a bare record carrying the
                            // stored DateTime is converted.
                            deleteList.Add(ConvertToHolidayCommInfo(new HolidayRecord { HolidayTime = item }));
                        }
                    }

                    // Wrapping each command as an action that takes a completion lets the add be
                    // chained inside the delete's reply.
                    Action<Action<YKTResultCode>> deleteAction = (deleteResult) =>
                    {
                        YKTCmdHelper.Cmd0x4020011(deleteList, (resultCode) =>
                        {
                            deleteResult(resultCode);
                        });
                    };

                    Action<Action<YKTResultCode>> addAction = (addResult) =>
                    {
                        YKTCmdHelper.Cmd0x4020010(tmpList, (resultCode) =>
                        {
                            addResult(resultCode);
                        });
                    };

                    if (deleteList.Count > 0)
                    {
                        deleteAction((deleteCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(deleteCode))
                                {
                                    if (tmpList.Count > 0)
                                    {
                                        addAction((addCode) =>
                                        {
                                            callback();
                                            if (YKTResultCodeHelper.IsOK(addCode))
                                            {
                                                FillParams();
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                            }
                                            else
                                            {
                                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key501), LanguageManager.GetString(addCode)));
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // With nothing left to add, a successful delete alone
                                        // counts as success, and the shorter list is saved.
                                        callback();
                                        FillParams();
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                    }
                                }
                                else
                                {
                                    callback();
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key502), LanguageManager.GetString(deleteCode)));
                                }
                            });
                    }
                    else if (tmpList.Count > 0)
                    {
                        addAction((addCode) =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(addCode))
                                {
                                    FillParams();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key501), LanguageManager.GetString(addCode)));
                                }
                            });
                    }
                    else
                    {
                        // Nothing to delete and nothing to add, so no command is sent.
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key481));
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Adds a holiday from AddHolidayDialog unless an entry with an equal HolidayTime already
        /// exists; the rejection message shows that date as month and day.
        /// </summary>
        private void btnAddHoliday_Click(object sender, RoutedEventArgs e)
        {
            AddHolidayDialog dialog = new AddHolidayDialog();
            dialog.ShowDialog(
                 (dialogResult) =>
                 {
                     if (dialogResult.DialogResult == DialogResultEx.OK)
                     {
                         var newRecord = dialog.GetRecord();
                         var match = HolidayList.ToList().Find(c => c.HolidayTime == newRecord.HolidayTime);
                         if (match == null)
                         {
                             // GetBrush reads HolidayList.Count, so it runs before the Add to
                             // color the record by its new position.
                             newRecord.BackgroundBrush = GetBrush();
                             HolidayList.Add(newRecord);
                         }
                         else
                         {
                             MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key466), newRecord.HolidayTime.ToString("MM-dd")));
                         }
                     }
                 });
        }

        /// <summary>
        /// Removes the first entry whose HolidayTime equals the record's, rather than the record
        /// instance itself, with no prompt. The device and the door object keep the date until an
        /// upload or FillParams.
        /// </summary>
        private void btnDeleteHoliday_Click(HolidayRecord record)
        {
            if (HolidayList != null && HolidayList.Count > 0)
            {
                int index = HolidayList.ToList().FindIndex(c => c.HolidayTime == record.HolidayTime);
                if (index != -1)
                {
                    HolidayList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Sends the selected holiday mode at once, without a prompt, as State on a DK402CommInfo
        /// addressed to the focused door. Success also saves the control through FillParams.
        /// </summary>
        private void btnSetHolidayFunc_Click(object sender, RoutedEventArgs e)
        {
            DK402CommInfo cmdParam = new DK402CommInfo();
            cmdParam.Device = DoorNode.Parent.ObjectInfo;
            cmdParam.SDID = ((DoorNode.ObjectInfo as Door).Tag);
            cmdParam.State = (int)SelectedHolidayMode;

            YKTCmdHelper.Cmd0x4020009(cmdParam, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key503));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key504), LanguageManager.GetString(resultCode)));
                }
            });
        }

        /// <summary>
        /// Sends at most two weekday tags, the first two checked in WeekendList order: checking
        /// tags 50, 52 and 54 sends 50 and 52. The UseWeekendFunc flag itself is not part of this
        /// command; only FillParams saves it.
        /// </summary>
        private void btnSetWeekendFunc_Click(object sender, RoutedEventArgs e)
        {
            DK402CommInfo cmdParam = new DK402CommInfo();
            cmdParam.Device = DoorNode.Parent.ObjectInfo;
            cmdParam.SDID = ((DoorNode.ObjectInfo as Door).Tag);
            foreach (ListBoxItemRecord item in WeekendList)
            {
                if (item.IsChecked)
                {
                    if (cmdParam.WeekendList.Count < 2)
                    {
                        cmdParam.WeekendList.Add(item.Tag);
                    }
                }
            }

            // With nothing checked, the command still carries two entries, both 48.
            if (cmdParam.WeekendList.Count == 0)
            {
                cmdParam.WeekendList.Add(48);
                cmdParam.WeekendList.Add(48);
            }

            YKTCmdHelper.Cmd0x4020012(cmdParam, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key505));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key506), LanguageManager.GetString(resultCode)));
                }
            });
        }

        #region 右键菜单

        /// <summary>
        /// Rebuilds the time-mode grid's context menu on each right-button press. A press on a row
        /// outside the selection, or with one row selected, targets that row alone. A press on a
        /// row inside a larger selection targets the whole selection.
        /// </summary>
        private void timeMode_PreviewMouseRightButtonDwon(object sender, MouseButtonEventArgs e)
        {
            // When GetRow returns null, nothing is rebuilt and the grid keeps whatever menu it
            // already had.
            var current = mode_DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu cm = null;
            cm = new ContextMenu();
            MenuItem deleteMenuItem = null;
            List<TimeIntervalModeRecord> selectedList = new List<TimeIntervalModeRecord>();

            if (current != null)
            {
                if (mode_DataGrid.SelectedItems.Count == 1 || !mode_DataGrid.SelectedItems.Contains(current))
                {
                    selectedList.Add(current as TimeIntervalModeRecord);
                }
                else
                {
                    foreach (TimeIntervalModeRecord item in mode_DataGrid.SelectedItems)
                    {
                        selectedList.Add(item);
                    }
                }

                if (selectedList.Count >= 1)
                {
                    deleteMenuItem = new MenuItem();
                    deleteMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    deleteMenuItem.Click += new RoutedEventHandler(delegate(object o, RoutedEventArgs ex)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key467), MessageBoxButtons.OKCancel, (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                // selectedList is captured at press time. Each row is removed by
                                // reference, and the visibility is updated after each removal.
                                selectedList.ForEach(c =>
                                {
                                    if (TimeIntervalModeRecordList != null && TimeIntervalModeRecordList.Count > 0)
                                    {
                                        int index = TimeIntervalModeRecordList.IndexOf(c);
                                        if (index != -1)
                                        {
                                            TimeIntervalModeRecordList.RemoveAt(index);
                                            TimeIntervalModeVisibilty = TimeIntervalModeRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                                        }
                                    }
                                });
                            }
                        });
                    });
                    cm.Items.Add(deleteMenuItem);
                    mode_DataGrid.ContextMenu = cm;
                }
            }
        }

        /// <summary><see cref="UIElement.PreviewMouseRightButtonDown"/>事件。</summary>
        private void timeThrough_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same selection rule as the time-mode grid, plus an Add submenu whose three items
            // each carry a ThroughType in Tag and route to addTimePermit_Click.
            var current = through_DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu cm = null;
            cm = new ContextMenu();
            MenuItem menuItem = null;
            MenuItem subMenuItem = null;
            List<TimeIntervalThroughRecord> selectedList = new List<TimeIntervalThroughRecord>();
            if (current != null)
            {
                if (through_DataGrid.SelectedItems.Count == 1 || !through_DataGrid.SelectedItems.Contains(current))
                {
                    selectedList.Add(current as TimeIntervalThroughRecord);
                }
                else
                {
                    foreach (TimeIntervalThroughRecord item in through_DataGrid.SelectedItems)
                    {
                        selectedList.Add(item);
                    }
                }
                if (selectedList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);
                    cm.Items.Add(menuItem);

                    subMenuItem = new MenuItem();
                    subMenuItem.Header = "常开时段";
                    subMenuItem.Tag = ThroughType.NormallyOpen;
                    subMenuItem.Click += new RoutedEventHandler(addTimePermit_Click);
                    menuItem.Items.Add(subMenuItem);

                    subMenuItem = new MenuItem();
                    subMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key634);
                    subMenuItem.Tag = ThroughType.NormallyClose;
                    subMenuItem.Click += new RoutedEventHandler(addTimePermit_Click);
                    menuItem.Items.Add(subMenuItem);

                    subMenuItem = new MenuItem();
                    subMenuItem.Header = "管理卡时段";
                    subMenuItem.Tag = ThroughType.ManagerCard;
                    subMenuItem.Click += new RoutedEventHandler(addTimePermit_Click);
                    menuItem.Items.Add(subMenuItem);

                    // The separator splits the Add submenu from the Delete item that follows.
                    cm.Items.Add(new Separator());

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += new RoutedEventHandler(delegate(object o, RoutedEventArgs ex)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key468), MessageBoxButtons.OKCancel, (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                selectedList.ForEach(c =>
                                {
                                    if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
                                    {
                                        int index = TimeIntervalThroughRecordList.IndexOf(c);
                                        if (index != -1)
                                        {
                                            TimeIntervalThroughRecordList.RemoveAt(index);
                                            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                                        }
                                    }
                                });
                            }
                        });
                    });
                    cm.Items.Add(menuItem);
                    through_DataGrid.ContextMenu = cm;
                }
            }
        }

        #endregion 右键菜单

        #region 按钮

        /// <summary>
        /// Saves the control's state onto the door object through FillParams and reports the result
        /// code; no device section command is sent. If the focused node is not a DK402Door,
        /// FillParams does nothing and no message appears.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            FillParams((resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key293), LanguageManager.GetString(resultCode)));
                    }
                });
        }

        /// <summary>
        /// Resets every editable value in the control: open time 6, alarm time 120, an empty
        /// password, all flags false, empty time lists, eight fixed holidays, holiday mode NoUse
        /// and no weekend days. Nothing is saved or sent until FillParams runs, either through Save
        /// or after a successful device command.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            OpenDoorSecond = 6;
            AlarmSecond = 120;
            CommPassword = string.Empty;
            DoorStateMonitor = false;
            KeyBoard = false;
            PreventSneak = false;
            PreventShadow = false;
            InvalidCardAlarm = false;
            ErrorPwdAlarm = false;
            SaveKeyOpenDoorRecord = false;
            SavePwdOpenDoorRecord = false;

            TimeIntervalModeRecordList.Clear();
            TimeIntervalThroughRecordList.Clear();
            GroupRecordList.Clear();
            HolidayList.Clear();

            // Set directly to Visible because every list was just cleared.
            TimeIntervalModeVisibilty = Visibility.Visible;
            TimeIntervalPermitVisibilty = Visibility.Visible;
            TimeIntervalGroupVisibilty = Visibility.Visible;

            // The eight default dates are fixed month-day pairs built with DateTime.Now.Year, so
            // they carry the year in which the button is pressed.
            List<DateTime> item = new List<DateTime> {
                                                       new DateTime(DateTime.Now.Year, 1, 1) ,
                                                       new DateTime(DateTime.Now.Year, 1, 2) ,
                                                       new DateTime(DateTime.Now.Year, 5, 1) ,
                                                       new DateTime(DateTime.Now.Year, 5, 2) ,
                                                       new DateTime(DateTime.Now.Year, 5, 3) ,
                                                       new DateTime(DateTime.Now.Year, 10, 1) ,
                                                       new DateTime(DateTime.Now.Year, 10, 2) ,
                                                       new DateTime(DateTime.Now.Year, 10, 3) 
                                                   };
            // GetBrush runs before each Add, so the eight holidays take skin colors at indexes 1
            // to 8 when the skin has at least nine entries, and orange otherwise.
            foreach (DateTime it in item)
            {
                HolidayRecord record = new HolidayRecord();
                record.BackgroundBrush = GetBrush();
                record.HolidayTime = it;
                record.DeleteCommand = new DelegateCommand<HolidayRecord>(btnDeleteHoliday_Click);
                HolidayList.Add(record);
            }
            SelectedHolidayMode = HolidayFuncType.NoUse;
            WeekendList.ToList().ForEach(c => c.IsChecked = false);
            // When the flag was true, setting it false after the explicit uncheck also fires the
            // change callback, which unchecks the days again.
            UseWeekendFunc = false;
        }

        #endregion 按钮
        #endregion Event

        #region public Method

        /// <summary>
        /// Writes every value in the control onto the focused DK402Door and saves it with
        /// Cmd0x0005, passing the result code to resultAction when one is given. When the focused
        /// node is not a DK402Door nothing happens, and resultAction is never called.
        /// </summary>
        private void FillParams(Action<YKTResultCode> resultAction = null)
        {
            if (DoorNode != null && DoorNode.ObjectInfo != null && DoorNode.ObjectInfo is DK402Door)
            {
                DK402Door door = DoorNode.ObjectInfo as DK402Door;
                door.OpenDoorSecond = OpenDoorSecond;
                door.AlarmSecond = AlarmSecond;
                door.DoorStateMonitor = DoorStateMonitor;
                door.KeyBoard = KeyBoard;
                door.PreventSneak = PreventSneak;
                door.PreventShadow = PreventShadow;
                door.InvalidCardAlarm = InvalidCardAlarm;
                door.ErrorPwdAlarm = ErrorPwdAlarm;
                door.SaveKeyOpenDoorRecord = SaveKeyOpenDoorRecord;
                door.SavePwdOpenDoorRecord = SavePwdOpenDoorRecord;
                uint newPwd = 0;
                // The password is written only when the text parses as a uint, so clearing the box
                // keeps the stored password.
                if (!string.IsNullOrWhiteSpace(CommPassword) && uint.TryParse(CommPassword, out newPwd))
                {
                    door.CommPassword = newPwd;
                }
                // Each list on the door is cleared and rebuilt from the control, so rows removed
                // here also disappear from the door object.
                door.ModeInerval.Clear();

                foreach (TimeIntervalModeRecord item in TimeIntervalModeRecordList)
                {
                    DK402TimeInterval dk402TimeInterval = new DK402TimeInterval();
                    dk402TimeInterval.GroupID = item.Order;
                    dk402TimeInterval.Mode = (int)item.SelectedOpenDoorMode;
                    dk402TimeInterval.StartTime = item.BeginTime;
                    dk402TimeInterval.EndTime = item.EndTime;
                    door.ModeInerval.Add(dk402TimeInterval);
                }

                door.PermitInterval.Clear();
                foreach (TimeIntervalThroughRecord item in TimeIntervalThroughRecordList)
                {
                    DK402TimeInterval dk402TimeInterval = new DK402TimeInterval();
                    dk402TimeInterval.GroupID = item.Order;
                    dk402TimeInterval.Mode = (int)item.SelectedThroughType;
                    dk402TimeInterval.StartTime = item.BeginTime;
                    dk402TimeInterval.EndTime = item.EndTime;
                    door.PermitInterval.Add(dk402TimeInterval);
                }

                door.DK402GroupInterval.Clear();
                foreach (TimeIntervalGroupRecord item in GroupRecordList)
                {
                    DK402GroupInterval dk402GroupInterval = new DK402GroupInterval();
                    dk402GroupInterval.GroupID = item.GroupID;
                    dk402GroupInterval.CardNo1 = item.CardNo1;
                    dk402GroupInterval.CardNo2 = item.CardNo2;
                    door.DK402GroupInterval.Add(dk402GroupInterval);
                }

                // Only the dates are kept on the door; brushes and commands belong to the
                // control's records alone.
                door.Holidays.Clear();
                foreach (var item in HolidayList)
                {
                    door.Holidays.Add(item.HolidayTime);
                }

                door.UseWeekendFunc = UseWeekendFunc;
                // A fresh list of at most two checked weekday tags, in WeekendList order. Extra
                // checked days are dropped, matching what btnSetWeekendFunc_Click sends.
                door.WeekHoliday = new List<int>();
                foreach (ListBoxItemRecord item in WeekendList)
                {
                    if (item.IsChecked)
                    {
                        if (door.WeekHoliday.Count < 2)
                        {
                            door.WeekHoliday.Add(item.Tag);
                        }
                    }
                }

                door.HolidayFuncMode = (int)SelectedHolidayMode;
                // The whole door object goes in one call; the returned object is ignored, and only
                // the result code reaches resultAction.
                YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode) =>
                {
                    if (resultAction != null)
                    {
                        resultAction(resultCode);
                    }
                }, door);
            }
        }

        /// <summary>
        /// Carries a through-type row to the device: Order becomes Group, the type becomes State,
        /// and the row's TimeSpans become times of day on today's date. Days and milliseconds of
        /// each TimeSpan are dropped, so 08:30:15.5 becomes today at 08:30:15. Needs DoorNode and
        /// its parent to be set.
        /// </summary>
        DK402CommInfo ConvertToThroughCommInfo(TimeIntervalThroughRecord record)
        {
            DK402CommInfo dataItem = new DK402CommInfo();
            dataItem.Device = DoorNode.Parent.ObjectInfo;
            dataItem.SDID = ((DoorNode.ObjectInfo as Door).Tag);
            dataItem.Group = record.Order;
            dataItem.StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.BeginTime.Hours, record.BeginTime.Minutes, record.BeginTime.Seconds);
            dataItem.EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.EndTime.Hours, record.EndTime.Minutes, record.EndTime.Seconds);
            dataItem.State = (int)record.SelectedThroughType;
            return dataItem;
        }

        /// <summary>
        /// Same conversion for time-mode rows, with the open-door mode in OpenDoorMode instead of
        /// State.
        /// </summary>
        DK402CommInfo ConvertToModeCommInfo(TimeIntervalModeRecord record)
        {
            DK402CommInfo dataItem = new DK402CommInfo();
            dataItem.Device = DoorNode.Parent.ObjectInfo;
            dataItem.SDID = ((DoorNode.ObjectInfo as Door).Tag);
            dataItem.Group = record.Order;
            dataItem.StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.BeginTime.Hours, record.BeginTime.Minutes, record.BeginTime.Seconds);
            dataItem.EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.EndTime.Hours, record.EndTime.Minutes, record.EndTime.Seconds);
            dataItem.OpenDoorMode = (int)record.SelectedOpenDoorMode;
            return dataItem;
        }

        /// <summary>
        /// Turns a group row into a command item: GroupID becomes Group, and both card numbers are
        /// copied.
        /// </summary>
        DK402CommInfo ConvertToGroupCommInfo(TimeIntervalGroupRecord record)
        {
            DK402CommInfo dataItem = new DK402CommInfo()
            {
                Device = DoorNode.Parent.ObjectInfo,
                SDID = (DoorNode.ObjectInfo as Door).Tag,
                Group = record.GroupID,
                CardNo1 = record.CardNo1,
                CardNo2 = record.CardNo2,
            };
            return dataItem;
        }

        /// <summary>
        /// Holiday rows carry the date in StartTime and HolidayName in the CardNo1 field. Rows
        /// built only from a date, as in upload_holiday_Click's delete list, leave HolidayName as
        /// constructed.
        /// </summary>
        DK402CommInfo ConvertToHolidayCommInfo(HolidayRecord record)
        {
            DK402CommInfo dataItem = new DK402CommInfo()
           {
               Device = DoorNode.Parent.ObjectInfo,
               SDID = (DoorNode.ObjectInfo as Door).Tag,
               CardNo1 = record.HolidayName,
               StartTime = record.HolidayTime,
           };
            return dataItem;
        }

        /// <summary>
        /// Builds a slot of the given Group and ThroughType whose start and end are the same fixed
        /// midnight timestamp.
        /// </summary>
        DK402CommInfo CreateEmptyInfo(int group, ThroughType type)
        {
            DK402CommInfo model = new DK402CommInfo()
            {
                Device = DoorNode.Parent.ObjectInfo,
                SDID = (DoorNode.ObjectInfo as Door).Tag,
                Group = group,
                StartTime = new DateTime(1990, 1, 1, 0, 0, 0),
                EndTime = new DateTime(1990, 1, 1, 0, 0, 0),
                State = (int)type,
            };

            return model;
        }

        /// <summary>
        /// Picks the holiday color at index HolidayList.Count + 1 among the DK402 skin's values.
        /// The first holiday uses index 1 and needs at least two entries, and index 0 is never
        /// used. A missing skin or a list that is too short falls back to orange. Callers call it
        /// before adding the record.
        /// </summary>
        SolidColorBrush GetBrush()
        {
            Dictionary<string, SkinRecord> skinList;
            if (SkinManagerConfig.Single.SkinManagerDic.TryGetValue(SkinType.DK402, out skinList))
            {
                var colorList = skinList.Values.Select(c => c.Value).ToList();
                if (colorList.Count > HolidayList.Count + 1)
                {
                    // Parses the skin's HTML color string and copies its alpha, red, green and
                    // blue into a WPF color, since the skin value comes through System.Drawing.
                    var color = System.Drawing.ColorTranslator.FromHtml(colorList[HolidayList.Count + 1]);
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
                }
            }

            return new SolidColorBrush(brush.Orange.Color);
        }
        #endregion
    }
}
