/*
 * A WPF user control that shows and edits the settings and runtime state of the device node
 * focused in the shared device tree. Nearly every value the view binds to is a dependency property
 * on this control. The constructor fills the option lists from enums and creates one record list
 * per time-interval group. It also hooks callbacks onto the expanders and subscribes to the Loaded
 * event and the DeviceFunctionConfig.Single ConfigChanged event. After a node is focused, Init
 * copies the node's identity and connection fields into those properties and calls ParseParams. It
 * then chains GetDeviceRunInfo, GetTime and GetDeviceStateAndOpenDoorTime through nested
 * callbacks, so each step starts only when the previous one calls back. When IsInProcessOfLoading
 * drops back to false, the shared function config is saved if one of the tracked expanders is
 * open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Config;
using Selnetix.Config.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using CommHelper = Selnetix.YKT.Windows.CommHelper;


namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// 默认密码
        /// </summary>
        public const string DEFAULT_PWD = "FFFFFFFF";

        /// <summary>
        /// The order of steps matters: the collections must exist before they are filled, and the
        /// named expanders must exist before their actions are assigned further down.
        /// </summary>
        public CU5816AControl()
        {
            // Creates the XAML-named elements such as expander3, expander5 and expander8; the
            // expander action assignments below would hit null fields if this ran later.
            InitializeComponent();
            FireFightingAlarmList = new ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>>();
            // Filled just below with exactly one entry per TimeIntervalGroup value, so a lookup by
            // any defined group finds a list.
            OpenDoorTimeIntervalDic = new Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>>();
            // Starts empty; the constructor adds no entries to it.
            OpenDoorTimeIntervalNameDic = new Dictionary<int, string>();
            OpenDoorModeList = new ObservableCollection<KeyValuePair<OpenDoorMode, string>>();
            DoorItems = new ObservableCollection<CU5816ADoor>();
            // Builds the choices for a time selector: 0.5 first, then whole numbers 1 through 50,
            // then 65535, giving 1 + 50 + 1 = 52 entries in ascending order.
            TimeList = new ObservableCollection<double>();
            TimeList.Add(0.5);
            // The bound is inclusive, so the loop adds 50 values, from 1 up to and including 50.
            for (int i = 1; i <= 50; i++)
            {
                // The int loop counter is widened to double implicitly, so the list holds 1.0, 2.0
                // and so on next to the 0.5 entry.
                TimeList.Add(i);
            }
            TimeList.Add(65535);
            // The default of 2 is one of the TimeList entries added above, so a selector bound to
            // both starts on an existing item.
            SelectedTime = 2;
            // Enum.GetValues yields every defined value of TimeIntervalGroup. If two names shared
            // one numeric value, that value would appear twice and Dictionary.Add would throw
            // ArgumentException on the second one.
            foreach (TimeIntervalGroup item in Enum.GetValues(typeof(TimeIntervalGroup)))
            {
                // Create() is called again on each pass and ToList builds a new List, so each
                // group owns its own List instance. Adding or removing records for one group
                // leaves the other groups' lists unchanged.
                OpenDoorTimeIntervalDic.Add(item, TimeIntervalBH804RecordV2.Create().ToList());
            }
            // Unlike the lists filled through CommHelper.Fill, this one is built by hand: each
            // OpenDoorMode value is paired with the text LanguageManager.GetString returns for it.
            foreach (OpenDoorMode item in Enum.GetValues(typeof(OpenDoorMode)))
            {
                OpenDoorModeList.Add(new KeyValuePair<OpenDoorMode, string>(item, LanguageManager.GetString(item)));
            }
            // Starts the open-door mode selection on Normal rather than on the enum's default
            // value.
            SelectedOpenDoorMode = OpenDoorMode.Normal;
            // From here on, each option list comes from CommHelper.Fill for one enum type and is
            // stored in the matching list property, which the view binds its selectors to.
            FireFightingAlarmList = CommHelper.Fill<FireFightingAlarmType64>();
            SaveRecordModeList = CommHelper.Fill<SaveRecordMode>();
            BanditAlarmTypeList = CommHelper.Fill<BanditAlarmType>();
            DiscardAlarmTypeList = CommHelper.Fill<AlarmType>();
            SoundMsgTypeList = CommHelper.Fill<SoundMsgType>();
            TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();
            ReadCardDataValidataModeList = CommHelper.Fill<ReadCardDataValidataMode>();
            ReadCardTypeList = CommHelper.Fill<ReadCardType>();
            RelayOutputTypeList = CommHelper.Fill<RelayOutputType>();
            NormallyOpenModeList = CommHelper.Fill<NormallyOpenMode>();
            CheckModeList = CommHelper.Fill<CheckMode>();
            AlarmModeList = CommHelper.Fill<AlarmMode>();
            RelayOutputTypeV2List = CommHelper.Fill<RelayOutputTypeV2>();
            FirstCardMode1List = CommHelper.Fill<FirstCardMode1>();
            FirstCardMode2List = CommHelper.Fill<FirstCardMode2>();
            GroupTypeList = CommHelper.Fill<GroupType>();
            // Holiday, password and sound lists start empty; the keyboard list starts with the
            // records from SwitchRecord.CreateEmptyList instead of being empty.
            HolidayList = new ObservableCollection<HolidayRecordV2>();
            KeyboardList = new ObservableCollection<SwitchRecord>(SwitchRecord.CreateEmptyList());
            PasswordList = new ObservableCollection<PasswordInfo>();
            SoundRecordList = new ObservableCollection<SoundRecord>();
            // Sound entries come from the shared SpeechSoundsConfig.Single. When its list is null
            // or has no items, SoundRecordList stays empty. Otherwise each SpeechSoundsInfo is
            // converted by SoundRecord.ConvertTo and added in the same order.
            var lst = SpeechSoundsConfig.Single.SoundsInfoList;
            if (lst != null && lst.Count > 0)
            {
                foreach (SpeechSoundsInfo item in lst)
                {
                    SoundRecordList.Add(SoundRecord.ConvertTo(item));
                }
            }

            // Hooks the control's handlers onto the expanders: a refresh action on expander3, a
            // download action on expander5, and both upload and download actions on expander8.
            // Each is a single delegate property, so assigning it again elsewhere would replace
            // these handlers.
            expander3.RefreshAction = DownloadDevRunInfoRefreshAction;
            expander5.DownloadAction = DownloadFuncParamsAction;
            expander8.UploadAction = UploadOpenDoorTimeIntervalParamsAction;
            expander8.DownloadAction = DownloadOpenDoorTimeIntervalParamsAction;
            // Each of these lists comes from its own Create() call, so they are separate
            // collections from one another and from the per-group lists in
            // OpenDoorTimeIntervalDic.
            ReadCardValidataList = TimeIntervalBH804Record.CreateValidataEmptyList();
            DoorWorkModeList = TimeIntervalBH804RecordV2.Create();
            TimingLockedDoorList = TimeIntervalBH804RecordV2.Create();
            OutputDoorSwitchList = TimeIntervalBH804RecordV2.Create();
            DoorSensorAlarmList = TimeIntervalBH804RecordV2.Create();
            // WPF can raise Loaded more than once, for example when the control is taken out of
            // the visual tree and added again, so the handler may run repeatedly.
            this.Loaded += BH804Control_Loaded;
            // Subscribes to an event on a process-wide singleton. The singleton's event keeps a
            // reference to this control for as long as the subscription exists.
            DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
        }
        /// <summary>
        /// Reports ObjectType.CU5816A as this control's tree type.
        /// </summary>
        public ObjectType TreeType => ObjectType.CU5816A;
        /// <summary>
        /// This is the only property here registered with an active change callback,
        /// OnIsInProcessOfLoadingPropertyChanged, which decides whether to save the function
        /// config.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register(
            "IsInProcessOfLoading", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool), OnIsInProcessOfLoadingPropertyChanged));

        public static readonly DependencyProperty DevDateTimeProperty = DependencyProperty.Register(
            "DevDateTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty SysDateTimeProperty = DependencyProperty.Register(
            "SysDateTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty SaveRecordModeListProperty = DependencyProperty.Register(
            "SaveRecordModeList", typeof(ObservableCollection<KeyValuePair<SaveRecordMode, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<SaveRecordMode, string>>)));

        public static readonly DependencyProperty SelectedSaveRecordModeProperty = DependencyProperty.Register(
            "SelectedSaveRecordMode", typeof(SaveRecordMode), typeof(CU5816AControl), new PropertyMetadata(default(SaveRecordMode)));

        public static readonly DependencyProperty FireFightingAlarmListProperty = DependencyProperty.Register(
            "FireFightingAlarmList", typeof(ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>>)));

        public static readonly DependencyProperty SelectedFireFightingAlarmTypeProperty = DependencyProperty.Register(
            "SelectedFireFightingAlarmType", typeof(FireFightingAlarmType64), typeof(CU5816AControl), new PropertyMetadata(default(FireFightingAlarmType64)));

        public static readonly DependencyProperty BanditAlarmTypeListProperty = DependencyProperty.Register(
            "BanditAlarmTypeList", typeof(ObservableCollection<KeyValuePair<BanditAlarmType, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<BanditAlarmType, string>>)));

        public static readonly DependencyProperty SelectedBanditAlarmTypeProperty = DependencyProperty.Register(
            "SelectedBanditAlarmType", typeof(BanditAlarmType), typeof(CU5816AControl), new PropertyMetadata(default(BanditAlarmType)));

        public static readonly DependencyProperty DiscardAlarmTypeListProperty = DependencyProperty.Register(
            "DiscardAlarmTypeList", typeof(ObservableCollection<KeyValuePair<AlarmType, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<AlarmType, string>>)));

        public static readonly DependencyProperty SelectedDiscardAlarmTypeProperty = DependencyProperty.Register(
            "SelectedDiscardAlarmType", typeof(AlarmType), typeof(CU5816AControl), new PropertyMetadata(default(AlarmType)));

        public static readonly DependencyProperty ReadCardDataValidataModeListProperty = DependencyProperty.Register(
            "ReadCardDataValidataModeList", typeof(ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>)));

        public static readonly DependencyProperty SelectedReadCardDataValidataModeProperty = DependencyProperty.Register(
            "SelectedReadCardDataValidataMode", typeof(ReadCardDataValidataMode), typeof(CU5816AControl), new PropertyMetadata(default(ReadCardDataValidataMode)));

        public static readonly DependencyProperty ReadCardTimeIntervalSecondProperty = DependencyProperty.Register(
            "ReadCardTimeIntervalSecond", typeof(int), typeof(CU5816AControl), new PropertyMetadata(default(int)));

        public static readonly DependencyProperty SoundMsgTypeListProperty = DependencyProperty.Register(
            "SoundMsgTypeList", typeof(ObservableCollection<KeyValuePair<SoundMsgType, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<SoundMsgType, string>>)));

        /// <summary>
        /// The field is named SoundMsgTypeProperty, but the registered name is
        /// "SelectedSoundMsgType". Bindings use the registered name, which matches the
        /// SelectedSoundMsgType wrapper below.
        /// </summary>
        public static readonly DependencyProperty SoundMsgTypeProperty = DependencyProperty.Register(
            "SelectedSoundMsgType", typeof(SoundMsgType), typeof(CU5816AControl), new PropertyMetadata(default(SoundMsgType)));

        public static readonly DependencyProperty SNProperty = DependencyProperty.Register(
            "SN", typeof(string), typeof(CU5816AControl), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
            "IP", typeof(string), typeof(CU5816AControl), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty RunDaysProperty = DependencyProperty.Register(
            "RunDays", typeof(int), typeof(CU5816AControl), new PropertyMetadata(default(int)));

        public static readonly DependencyProperty FormatCountProperty = DependencyProperty.Register(
            "FormatCount", typeof(int), typeof(CU5816AControl), new PropertyMetadata(default(int)));

        public static readonly DependencyProperty DogResetCountProperty = DependencyProperty.Register(
            "DogResetCount", typeof(int), typeof(CU5816AControl), new PropertyMetadata(default(int)));

        public static readonly DependencyProperty UPSStateProperty = DependencyProperty.Register(
            "UPSState", typeof(string), typeof(CU5816AControl), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty DeviceTemperatureProperty = DependencyProperty.Register(
            "DeviceTemperature", typeof(double), typeof(CU5816AControl), new PropertyMetadata(default(double)));

        public static readonly DependencyProperty PowerUpTimeProperty = DependencyProperty.Register(
            "PowerUpTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty InputVoltageProperty = DependencyProperty.Register(
            "InputVoltage", typeof(double), typeof(CU5816AControl), new PropertyMetadata(default(double)));

        public static readonly DependencyProperty UseMainBoardBuzzerProperty = DependencyProperty.Register(
            "UseMainBoardBuzzer", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseCardBecomeDueRemindProperty = DependencyProperty.Register(
            "UseCardBecomeDueRemind", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseMonitorProperty = DependencyProperty.Register(
            "UseMonitor", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseFireFightingAlarmProperty = DependencyProperty.Register(
            "UseFireFightingAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Its change callback runs only when the whole collection is replaced through SetValue,
        /// not when items are added to or removed from the existing collection.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalGroupListProperty = DependencyProperty.Register(
            "TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), new PropertyChangedCallback(OnTimeIntervalGroupListPropertyChanged)));

        public static readonly DependencyProperty SelectedTimeIntervalGroupProperty = DependencyProperty.Register(
            "SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(CU5816AControl), new PropertyMetadata(default(TimeIntervalGroup)));

        public static readonly DependencyProperty SelectedTimeIntervalGroup2Property = DependencyProperty.Register(
            "SelectedTimeIntervalGroup2", typeof(TimeIntervalGroup), typeof(CU5816AControl), new PropertyMetadata(default(TimeIntervalGroup)));

        public static readonly DependencyProperty OpenDoorTimeIntervalListProperty = DependencyProperty.Register(
            "OpenDoorTimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<TimeIntervalBH804RecordV2>)));

        public static readonly DependencyProperty HolidayListProperty = DependencyProperty.Register(
            "HolidayList", typeof(ObservableCollection<HolidayRecordV2>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<HolidayRecordV2>)));

        public static readonly DependencyProperty KeyboardListProperty = DependencyProperty.Register(
            "KeyboardList", typeof(ObservableCollection<SwitchRecord>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<SwitchRecord>)));

        public static readonly DependencyProperty UseSoundMsgProperty = DependencyProperty.Register(
            "UseSoundMsg", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty SoundMsgBeginTimeProperty = DependencyProperty.Register(
            "SoundMsgBeginTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty SoundMsgEndTimeProperty = DependencyProperty.Register(
            "SoundMsgEndTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty SoundRecordListProperty = DependencyProperty.Register(
            "SoundRecordList", typeof(ObservableCollection<SoundRecord>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<SoundRecord>)));

        public static readonly DependencyProperty PasswordListProperty = DependencyProperty.Register(
            "PasswordList", typeof(ObservableCollection<PasswordInfo>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<PasswordInfo>)));

        public static readonly DependencyProperty IP2Property = DependencyProperty.Register(
            "IP2", typeof(string), typeof(CU5816AControl), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty Port2Property = DependencyProperty.Register(
            "Port2", typeof(int), typeof(CU5816AControl), new PropertyMetadata(default(int)));

        /// <summary>
        /// The default value here is DEFAULT_PWD rather than null. Init overwrites it only when the
        /// device's password differs from DEFAULT_PWD.
        /// </summary>
        public static readonly DependencyProperty Password2Property = DependencyProperty.Register(
            "Password2", typeof(string), typeof(CU5816AControl), new PropertyMetadata(DEFAULT_PWD));

        public static readonly DependencyProperty UseBLPasswordProperty = DependencyProperty.Register(
            "UseBLPassword", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode", typeof(TreeMode), typeof(CU5816AControl), new PropertyMetadata(default(TreeMode)));

        public static readonly DependencyProperty TimeIntervalNameProperty = DependencyProperty.Register(
            "TimeIntervalName", typeof(string), typeof(CU5816AControl), new PropertyMetadata(default(string)));

        /// <summary>
        /// default(Visibility) is Visibility.Visible, so the BH parameter section shows until Init
        /// collapses it for other device types.
        /// </summary>
        public static readonly DependencyProperty BHParameterVisibilityProperty = DependencyProperty.Register(
            "BHParameterVisibility", typeof(Visibility), typeof(CU5816AControl), new PropertyMetadata(default(Visibility)));

        public static readonly DependencyProperty ReadCardTypeListProperty = DependencyProperty.Register(
            "ReadCardTypeList", typeof(ObservableCollection<KeyValuePair<ReadCardType, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<ReadCardType, string>>)));

        public static readonly DependencyProperty SelectedReadCardTypeProperty = DependencyProperty.Register(
            "SelectedReadCardType", typeof(ReadCardType), typeof(CU5816AControl), new PropertyMetadata(default(ReadCardType)));

        public static readonly DependencyProperty RelayOutputTypeListProperty = DependencyProperty.Register(
            "RelayOutputTypeList", typeof(ObservableCollection<KeyValuePair<RelayOutputType, string>>), typeof(CU5816AControl), new PropertyMetadata(default(ObservableCollection<KeyValuePair<RelayOutputType, string>>)));

        public static readonly DependencyProperty SelectedRelayOutputTypeProperty = DependencyProperty.Register(
            "SelectedRelayOutputType", typeof(RelayOutputType), typeof(CU5816AControl), new PropertyMetadata(default(RelayOutputType)));

        /// <summary>
        /// Registered as uint, so a binding cannot store a negative number of seconds; a negative
        /// value fails conversion instead.
        /// </summary>
        public static readonly DependencyProperty OpenDoorSecondProperty = DependencyProperty.Register(
            "OpenDoorSecond", typeof(uint), typeof(CU5816AControl), new PropertyMetadata(default(uint)));

        public static readonly DependencyProperty UseIllegalCardReadAlarmProperty = DependencyProperty.Register(
            "UseIllegalCardReadAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseKeyboardManagerProperty = DependencyProperty.Register(
            "UseKeyboardManager", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseKeyboardPwdProperty = DependencyProperty.Register(
            "UseKeyboardPwd", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(default(bool)));



        /// <summary>
        /// Reads the tree's current focus node on every access rather than caching it, so the
        /// result changes as soon as the user focuses another node. If TreeView is null, the access
        /// throws NullReferenceException.
        /// </summary>
        public CustomControl.BaseViewNode DeviceNode => DeviceTreeHelper.Single.TreeView.FocusNode;

        public MJNetDevice Device
        {
            get
            {
                // Returns null when no node is focused or when the node's ObjectInfo is not an
                // MJNetDevice.
                return DeviceNode?.ObjectInfo as MJNetDevice;
            }
        }
        /// <summary>
        /// Keyed by time-interval group; the constructor gives every group an entry.
        /// </summary>
        public Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>> OpenDoorTimeIntervalDic { get; set; }
        public Dictionary<int, string> OpenDoorTimeIntervalNameDic { get; set; }
        /// <summary>
        /// Backing field for ExpanderDic; it stays null until the property is first read.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic;
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                // Built on first read only; every later read returns the same dictionary. The keys
                // 3, 4, 6 and 7 map to expander1, expander2, expander4 and expander5, and the save
                // check in OnIsInProcessOfLoadingPropertyChanged looks only at these four.
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add(3, expander1);
                    m_ExpanderDic.Add(4, expander2);
                    m_ExpanderDic.Add(6, expander4);
                    m_ExpanderDic.Add(7, expander5);
                }
                return m_ExpanderDic;
            }
        }
        #region property
        /// <summary>
        /// 是否正在加载，加载过程UI不刷新
        /// </summary>
        public bool IsInProcessOfLoading
        {
            // Like every dependency-property wrapper here, this can only be used from the
            // control's dispatcher thread; calling GetValue or SetValue from another thread throws
            // InvalidOperationException.
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// 设备时间
        /// </summary>
        public DateTime DevDateTime
        {
            // Paired with SysDateTime so the view can show the device clock and the computer clock
            // side by side.
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { SetValue(DevDateTimeProperty, value); }
        }
        /// <summary>
        /// 系统时间
        /// </summary>
        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { SetValue(SysDateTimeProperty, value); }
        }

        /// <summary>
        /// 刷卡记录保存方式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<SaveRecordMode, string>> SaveRecordModeList
        {
            get { return (ObservableCollection<KeyValuePair<SaveRecordMode, string>>)GetValue(SaveRecordModeListProperty); }
            set { SetValue(SaveRecordModeListProperty, value); }
        }

        public SaveRecordMode SelectedSaveRecordMode
        {
            // Until something sets it, this returns default(SaveRecordMode), the enum's zero
            // value, which may not be an item in SaveRecordModeList.
            get { return (SaveRecordMode)GetValue(SelectedSaveRecordModeProperty); }
            set { SetValue(SelectedSaveRecordModeProperty, value); }
        }

        /// <summary>
        /// 消防气体报警类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>> FireFightingAlarmList
        {
            get { return (ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>>)GetValue(FireFightingAlarmListProperty); }
            set { SetValue(FireFightingAlarmListProperty, value); }
        }
        /// <summary>
        /// 消防气体报警类型
        /// </summary>
        public FireFightingAlarmType64 SelectedFireFightingAlarmType
        {
            get
            {
                return (FireFightingAlarmType64)GetValue(SelectedFireFightingAlarmTypeProperty);
            }
            set { SetValue(SelectedFireFightingAlarmTypeProperty, value); }
        }

        /// <summary>
        /// 各类报警器的布防撤防列表
        /// </summary>
        public ObservableCollection<KeyValuePair<BanditAlarmType, string>> BanditAlarmTypeList
        {
            get { return (ObservableCollection<KeyValuePair<BanditAlarmType, string>>)GetValue(BanditAlarmTypeListProperty); }
            set { SetValue(BanditAlarmTypeListProperty, value); }
        }
        /// <summary>
        /// 各类报警器的布防撤防
        /// </summary>
        public BanditAlarmType SelectedBanditAlarmType
        {
            get
            {
                return (BanditAlarmType)GetValue(SelectedBanditAlarmTypeProperty);
            }
            set { SetValue(SelectedBanditAlarmTypeProperty, value); }
        }

        /// <summary>
        /// 各类报警器的布防撤防列表
        /// </summary>
        public ObservableCollection<KeyValuePair<AlarmType, string>> DiscardAlarmTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AlarmType, string>>)GetValue(DiscardAlarmTypeListProperty); }
            set { SetValue(DiscardAlarmTypeListProperty, value); }
        }
        /// <summary>
        /// 各类报警器的布防撤防
        /// </summary>
        public AlarmType SelectedDiscardAlarmType
        {
            get
            {
                return (AlarmType)GetValue(SelectedDiscardAlarmTypeProperty);
            }
            set { SetValue(SelectedDiscardAlarmTypeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>> ReadCardDataValidataModeList
        {
            get { return (ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>)GetValue(ReadCardDataValidataModeListProperty); }
            set { SetValue(ReadCardDataValidataModeListProperty, value); }
        }

        public ReadCardDataValidataMode SelectedReadCardDataValidataMode
        {
            get { return (ReadCardDataValidataMode)GetValue(SelectedReadCardDataValidataModeProperty); }
            set { SetValue(SelectedReadCardDataValidataModeProperty, value); }
        }

        /// <summary>
        /// Plain int with a default of 0; nothing in the property limits its range.
        /// </summary>
        public int ReadCardTimeIntervalSecond
        {
            get { return (int)GetValue(ReadCardTimeIntervalSecondProperty); }
            set { SetValue(ReadCardTimeIntervalSecondProperty, value); }
        }

        /// <summary>
        /// 声音输出类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<SoundMsgType, string>> SoundMsgTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SoundMsgType, string>>)GetValue(SoundMsgTypeListProperty); }
            set { SetValue(SoundMsgTypeListProperty, value); }
        }

        /// <summary>
        /// 声音输出类型
        /// </summary>
        public SoundMsgType SelectedSoundMsgType
        {
            // Goes through SoundMsgTypeProperty, whose registered name is "SelectedSoundMsgType",
            // the same as this wrapper's name.
            get { return (SoundMsgType)GetValue(SoundMsgTypeProperty); }
            set { SetValue(SoundMsgTypeProperty, value); }
        }

        public string SN
        {
            get { return (string)GetValue(SNProperty); }
            set { SetValue(SNProperty, value); }
        }

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        /// <summary>
        /// 已运行天数
        /// </summary>
        public int RunDays
        {
            get { return (int)GetValue(RunDaysProperty); }
            set { SetValue(RunDaysProperty, value); }
        }

        /// <summary>
        /// 上次上电至今格式化次数
        /// </summary>
        public int FormatCount
        {
            get { return (int)GetValue(FormatCountProperty); }
            set { SetValue(FormatCountProperty, value); }
        }

        /// <summary>
        /// 软件的自动复位次数
        /// </summary>
        public int DogResetCount
        {
            get { return (int)GetValue(DogResetCountProperty); }
            set { SetValue(DogResetCountProperty, value); }
        }

        /// <summary>
        /// 停电蓄电池
        /// </summary>
        public string UPSState
        {
            get { return (string)GetValue(UPSStateProperty); }
            set { SetValue(UPSStateProperty, value); }
        }

        /// <summary>
        /// 温度
        /// </summary>
        public double DeviceTemperature
        {
            get { return (double)GetValue(DeviceTemperatureProperty); }
            set { SetValue(DeviceTemperatureProperty, value); }
        }

        /// <summary>
        /// 设备本次上电时间
        /// </summary>
        public DateTime PowerUpTime
        {
            get { return (DateTime)GetValue(PowerUpTimeProperty); }
            set { SetValue(PowerUpTimeProperty, value); }
        }

        /// <summary>
        /// 输入电压
        /// </summary>
        public double InputVoltage
        {
            get { return (double)GetValue(InputVoltageProperty); }
            set { SetValue(InputVoltageProperty, value); }
        }

        public bool UseMainBoardBuzzer
        {
            get { return (bool)GetValue(UseMainBoardBuzzerProperty); }
            set { SetValue(UseMainBoardBuzzerProperty, value); }
        }

        public bool UseCardBecomeDueRemind
        {
            get { return (bool)GetValue(UseCardBecomeDueRemindProperty); }
            set { SetValue(UseCardBecomeDueRemindProperty, value); }
        }

        public bool UseMonitor
        {
            get { return (bool)GetValue(UseMonitorProperty); }
            set { SetValue(UseMonitorProperty, value); }
        }

        public bool UseFireFightingAlarm
        {
            get { return (bool)GetValue(UseFireFightingAlarmProperty); }
            set { SetValue(UseFireFightingAlarmProperty, value); }
        }

        /// <summary>
        /// 时间段组类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<TimeIntervalGroup, string>> TimeIntervalGroupList
        {
            get { return (ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>)GetValue(TimeIntervalGroupListProperty); }
            set { SetValue(TimeIntervalGroupListProperty, value); }
        }

        /// <summary>
        /// SelectedTimeIntervalGroup and SelectedTimeIntervalGroup2 are separate properties, so the
        /// two selections can point at different groups.
        /// </summary>
        public TimeIntervalGroup SelectedTimeIntervalGroup
        {
            get { return (TimeIntervalGroup)GetValue(SelectedTimeIntervalGroupProperty); }
            set { SetValue(SelectedTimeIntervalGroupProperty, value); }
        }

        public TimeIntervalGroup SelectedTimeIntervalGroup2
        {
            get { return (TimeIntervalGroup)GetValue(SelectedTimeIntervalGroup2Property); }
            set { SetValue(SelectedTimeIntervalGroup2Property, value); }
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> OpenDoorTimeIntervalList
        {
            // The constructor does not assign this property, so it is null on a new control. The
            // per-group record lists are kept in OpenDoorTimeIntervalDic.
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(OpenDoorTimeIntervalListProperty); }
            set { SetValue(OpenDoorTimeIntervalListProperty, value); }
        }

        /// <summary>
        /// 节假日列表
        /// </summary>
        public ObservableCollection<HolidayRecordV2> HolidayList
        {
            get { return (ObservableCollection<HolidayRecordV2>)GetValue(HolidayListProperty); }
            set { SetValue(HolidayListProperty, value); }
        }


        /// <summary>
        /// 按键列表
        /// </summary>
        public ObservableCollection<SwitchRecord> KeyboardList
        {
            get { return (ObservableCollection<SwitchRecord>)GetValue(KeyboardListProperty); }
            set { SetValue(KeyboardListProperty, value); }
        }

        public bool UseSoundMsg
        {
            get { return (bool)GetValue(UseSoundMsgProperty); }
            set { SetValue(UseSoundMsgProperty, value); }
        }

        public DateTime SoundMsgBeginTime
        {
            get { return (DateTime)GetValue(SoundMsgBeginTimeProperty); }
            set { SetValue(SoundMsgBeginTimeProperty, value); }
        }

        public DateTime SoundMsgEndTime
        {
            get { return (DateTime)GetValue(SoundMsgEndTimeProperty); }
            set { SetValue(SoundMsgEndTimeProperty, value); }
        }

        /// <summary>
        /// 声音列表
        /// </summary>
        public ObservableCollection<SoundRecord> SoundRecordList
        {
            get { return (ObservableCollection<SoundRecord>)GetValue(SoundRecordListProperty); }
            set { SetValue(SoundRecordListProperty, value); }
        }

        /// <summary>
        /// 管理密码列表
        /// </summary>
        public ObservableCollection<PasswordInfo> PasswordList
        {
            get { return (ObservableCollection<PasswordInfo>)GetValue(PasswordListProperty); }
            set { SetValue(PasswordListProperty, value); }
        }

        public string IP2
        {
            // Init copies the device's IP into both IP and IP2, so they start out equal for each
            // device loaded.
            get { return (string)GetValue(IP2Property); }
            set { SetValue(IP2Property, value); }
        }

        public int Port2
        {
            // Init fills this from the device's TcpListenPort.
            get { return (int)GetValue(Port2Property); }
            set { SetValue(Port2Property, value); }
        }
        /// <summary>
        /// 开门密码
        /// </summary>
        public string Password2
        {
            // Holds DEFAULT_PWD from registration until Init finds a device whose password is not
            // DEFAULT_PWD.
            get { return (string)GetValue(Password2Property); }
            set { SetValue(Password2Property, value); }
        }

        /// <summary>
        /// 设备使用开门密码
        /// </summary>
        public bool UseBLPassword
        {
            get { return (bool)GetValue(UseBLPasswordProperty); }
            set { SetValue(UseBLPasswordProperty, value); }
        }
        /// <summary>
        /// 用户管理模式
        /// </summary>
        public TreeMode Mode
        {
            // Defaults to TreeMode's zero value, since the constructor does not set it.
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// 时间段名称
        /// </summary>
        public string TimeIntervalName
        {
            get { return (string)GetValue(TimeIntervalNameProperty); }
            set { SetValue(TimeIntervalNameProperty, value); }
        }
        public Visibility BHParameterVisibility
        {
            // The setter is the only place this value comes from; Init sets it to Visible or
            // Collapsed based on the device's ObjectType.
            get { return (Visibility)GetValue(BHParameterVisibilityProperty); }
            set { SetValue(BHParameterVisibilityProperty, value); }

        }
        public ObservableCollection<KeyValuePair<ReadCardType, string>> ReadCardTypeList
        {
            get { return (ObservableCollection<KeyValuePair<ReadCardType, string>>)GetValue(ReadCardTypeListProperty); }
            set { SetValue(ReadCardTypeListProperty, value); }
        }

        public ReadCardType SelectedReadCardType
        {
            get { return (ReadCardType)GetValue(SelectedReadCardTypeProperty); }
            set { SetValue(SelectedReadCardTypeProperty, value); }
        }

        /// <summary>
        /// 继电器输出类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<RelayOutputType, string>> RelayOutputTypeList
        {
            get { return (ObservableCollection<KeyValuePair<RelayOutputType, string>>)GetValue(RelayOutputTypeListProperty); }
            set { SetValue(RelayOutputTypeListProperty, value); }
        }

        /// <summary>
        /// 继电器输出类型
        /// </summary>
        public RelayOutputType SelectedRelayOutputType
        {
            get { return (RelayOutputType)GetValue(SelectedRelayOutputTypeProperty); }
            set { SetValue(SelectedRelayOutputTypeProperty, value); }
        }

        /// <summary>
        /// 开门时长
        /// </summary>
        public uint OpenDoorSecond
        {
            get { return (uint)GetValue(OpenDoorSecondProperty); }
            set { SetValue(OpenDoorSecondProperty, value); }
        }

        public bool UseIllegalCardReadAlarm
        {
            get { return (bool)GetValue(UseIllegalCardReadAlarmProperty); }
            set { SetValue(UseIllegalCardReadAlarmProperty, value); }
        }
        /// <summary>
        /// 远程开门键盘使能
        /// </summary>
        public bool UseKeyboardManager
        {
            get { return (bool)GetValue(UseKeyboardManagerProperty); }
            set { SetValue(UseKeyboardManagerProperty, value); }
        }
        /// <summary>
        /// 显示界面上的远程开门密码或启用远程开门密码
        /// </summary>
        public bool UseKeyboardPwd
        {
            get { return (bool)GetValue(UseKeyboardPwdProperty); }
            set { SetValue(UseKeyboardPwdProperty, value); }
        }
        #endregion
        #region callback
        /// <summary>
        /// WPF raises this only when the value actually changes, so setting false while it is
        /// already false does nothing. For example, if the flag goes from true to false while
        /// expander2 is open, DeviceFunctionConfig.Single.SaveConfig runs. If all four tracked
        /// expanders are closed, or the flag goes to true, nothing is saved.
        /// </summary>
        private static void OnIsInProcessOfLoadingPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the property is registered with CU5816AControl as its owner
            // type.
            CU5816AControl ctl = (CU5816AControl)obj;
            if ((bool)e.NewValue == false)
            {
                // Reading ExpanderDic builds the dictionary here if nothing has read it yet, so
                // this check never sees a null map.
                if (ctl.ExpanderDic.Values.Any(o => o.IsExpanded))
                {
                    DeviceFunctionConfig.Single.SaveConfig();
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs FunctionConfig first on every call. It returns right after that when no tree node
        /// is focused, so none of the device fields are touched and no device requests start.
        /// </summary>
        public void Init()
        {
            FunctionConfig();
            if (DeviceNode != null)
            {
                // The as-cast gives null when the focused node's ObjectInfo is not a CU5816A. SN,
                // IP, IP2, Port2, Password2 and BHParameterVisibility then keep their previous
                // values.
                var data = DeviceNode.ObjectInfo as CU5816A;
                if (data != null)
                {
                    SN = data.SN;
                    IP = data.IP;
                    IP2 = data.IP;
                    Port2 = data.TcpListenPort;
                    // When the device still uses DEFAULT_PWD, Password2 is left as it is:
                    // DEFAULT_PWD on a new control, or whatever was last assigned.
                    if (data.Password != DEFAULT_PWD)
                    {
                        Password2 = data.Password;
                    }
                    // Parameters for the BHCommDevice, BH804 and BH801 types are shown only for
                    // those types.
                    if (data.ObjectType == ObjectType.BHCommDevice || data.ObjectType == ObjectType.BH804 || data.ObjectType == ObjectType.BH801)
                    {
                        BHParameterVisibility = Visibility.Visible;
                    }
                    else
                    {
                        BHParameterVisibility = Visibility.Collapsed;
                    }
                }
                // Called even when the cast above failed, so ParseParams receives null for a
                // focused node that is not a CU5816A.
                ParseParams(data);
                // The nested callbacks set the order of calls: GetDeviceRunInfo runs first and is
                // handed this action; when it invokes the action, GetTime runs, and GetTime's
                // callback in turn starts GetDeviceStateAndOpenDoorTime. None of the three starts
                // before the one ahead of it calls back.
                Action action = new Action(() =>
                {
                    GetTime(() =>
                    {
                        GetDeviceStateAndOpenDoorTime();
                    });
                });
                // Only this first request is started directly; the other two run if and when the
                // callbacks fire.
                GetDeviceRunInfo(action);
            }
        }
        /// <summary>
        /// Has an empty body: the values Init set and the subscriptions made in the constructor all
        /// stay in place after it returns.
        /// </summary>
        public void Exit()
        {

        }
        /// <summary>
        /// Registered on TimeIntervalGroupListProperty; WPF calls it each time a different
        /// collection instance is assigned to TimeIntervalGroupList.
        /// </summary>
        private static void OnTimeIntervalGroupListPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Change callback shared by both first-card selections; like the time-interval group
        /// callback above, it does nothing.
        /// </summary>
        private static void OnSelectedFirstCardMode1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }

    
}
