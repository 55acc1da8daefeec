/*
 * Backs a WPF panel for configuring one access-control device. Most state sits in dependency
 * properties that the XAML binds to. The constructor fills the enum option lists and builds an
 * empty set of open-door intervals for each time-interval group. It also loads the voice prompts
 * from the shared speech config and attaches upload, download or refresh callbacks to the
 * expanders. Init, when called, reads the device behind the tree's focused node into the bound
 * fields, then parses its parameters and fetches run info, with the clock read chained after it.
 * The device is never cached: DeviceNode and Device query the tree selection on every access.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System.Windows;
using Selnetix.Config;
using Selnetix.Language;
using Selnetix.FC8800.Struct;
using Selnetix.Config.Comm;
using Selnetix.YKT.Comm;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804Control.xaml 的交互逻辑
    /// </summary>
    public partial class BH804Control : IBindingControl
    {
        /// <summary>
        /// Init compares the device password with this value and copies it into Password2 only when
        /// it differs, so a device still on this password never overwrites Password2.
        /// </summary>
        public const string DEFAULT_PWD = "FFFFFFFF";

        /// <summary>
        /// Backing store for ExpanderDic; it stays null until the property is first read.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic;

        #region 属性
        /// <summary>
        /// Always reports BHCommDevice, whatever device type Init later finds behind the focused
        /// node.
        /// </summary>
        public ObjectType TreeType
        {
            get { return ObjectType.BHCommDevice; }
        }

        #region 开门时段
        /// <summary>
        /// Holds one interval list per TimeIntervalGroup value, built in the constructor. Each
        /// group's list comes from its own Create() call, so adding or removing entries in one
        /// group's list leaves the other lists unchanged.
        /// </summary>
        public Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>> OpenDoorTimeIntervalDic { get; set; }
        /// <summary>
        /// Created empty in the constructor; nothing shown here adds entries, so readers must
        /// handle missing keys.
        /// </summary>
        public Dictionary<int, string> OpenDoorTimeIntervalNameDic { get; set; }
        #endregion

        /// <summary>
        /// Maps the numbers 1 to 10 to expanders in a fixed order that does not follow the expander
        /// names. For example, key 1 gives expander10, key 3 gives expander1, key 8 gives expander7
        /// and key 9 gives expander6. Callers that look up by number depend on this exact order.
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                // Built on first read. The expander fields are created by InitializeComponent, so
                // reading this property earlier would store nulls that are never refreshed.
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add(1, expander10);
                    m_ExpanderDic.Add(2, expander11);
                    m_ExpanderDic.Add(3, expander1);
                    m_ExpanderDic.Add(4, expander2);
                    m_ExpanderDic.Add(5, expander3);
                    m_ExpanderDic.Add(6, expander4);
                    m_ExpanderDic.Add(7, expander5);
                    m_ExpanderDic.Add(8, expander7);
                    m_ExpanderDic.Add(9, expander6);
                    m_ExpanderDic.Add(10, expander8);
                }
                return m_ExpanderDic;
            }
        }

        /// <summary>
        /// Like the other wrappers here, this only forwards to GetValue/SetValue, so the value
        /// lives in the dependency property and bindings see every change.
        /// </summary>
        public bool IsInProcessOfLoading
        {
            // GetValue returns object, so this unboxing cast holds only if the property was
            // registered with type bool and a bool default.
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        #region 报表
        #region DevDateTimeProperty
        /// <summary>
        /// Device clock value, paired with SysDateTime for comparison. Init fills these through the
        /// GetTime callback after the run-info read.
        /// </summary>
        public DateTime DevDateTime
        {
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { SetValue(DevDateTimeProperty, value); }
        }
        #endregion

        #region SysDateTimeProperty
        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { SetValue(SysDateTimeProperty, value); }
        }
        #endregion
        #endregion

        #region 功能参数页
        #region SaveRecordModeListProperty
        /// <summary>
        /// Each option list pairs an enum value with its display text for a combo box. The matching
        /// Selected... property holds only the enum value.
        /// </summary>
        public ObservableCollection<KeyValuePair<SaveRecordMode, String>> SaveRecordModeList
        {
            get { return (ObservableCollection<KeyValuePair<SaveRecordMode, String>>)GetValue(SaveRecordModeListProperty); }
            set { SetValue(SaveRecordModeListProperty, value); }
        }
        #endregion

        #region SelectedSaveRecordModeProperty
        /// <summary>
        /// Stores the chosen enum value, not the list pair, so the combo box must bind its selected
        /// value to the Key of each pair.
        /// </summary>
        public SaveRecordMode SelectedSaveRecordMode
        {
            get { return (SaveRecordMode)GetValue(SelectedSaveRecordModeProperty); }
            set { SetValue(SelectedSaveRecordModeProperty, value); }
        }
        #endregion

        #region FireFightingAlarmListProperty
        public ObservableCollection<KeyValuePair<FireFightingAlarmType, String>> FireFightingAlarmList
        {
            get { return (ObservableCollection<KeyValuePair<FireFightingAlarmType, String>>)GetValue(FireFightingAlarmListProperty); }
            set { SetValue(FireFightingAlarmListProperty, value); }
        }
        #endregion

        #region SelectedFireFightingAlarmType
        public FireFightingAlarmType SelectedFireFightingAlarmType
        {
            get { return (FireFightingAlarmType)GetValue(SelectedFireFightingAlarmTypeProperty); }
            set { SetValue(SelectedFireFightingAlarmTypeProperty, value); }
        }
        #endregion

        #region BanditAlarmTypeListProperty
        public ObservableCollection<KeyValuePair<BanditAlarmType, String>> BanditAlarmTypeList
        {
            get { return (ObservableCollection<KeyValuePair<BanditAlarmType, String>>)GetValue(BanditAlarmTypeListProperty); }
            set { SetValue(BanditAlarmTypeListProperty, value); }
        }
        #endregion

        #region SelectedBanditAlarmType
        public BanditAlarmType SelectedBanditAlarmType
        {
            get { return (BanditAlarmType)GetValue(SelectedBanditAlarmTypeProperty); }
            set { SetValue(SelectedBanditAlarmTypeProperty, value); }
        }
        #endregion

        #region DiscardAlarmTypeListProperty
        public ObservableCollection<KeyValuePair<AlarmType, String>> DiscardAlarmTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AlarmType, String>>)GetValue(DiscardAlarmTypeListProperty); }
            set { SetValue(DiscardAlarmTypeListProperty, value); }
        }
        #endregion

        #region SelectedDiscardAlarmType
        public AlarmType SelectedDiscardAlarmType
        {
            get { return (AlarmType)GetValue(SelectedDiscardAlarmTypeProperty); }
            set { SetValue(SelectedDiscardAlarmTypeProperty, value); }
        }
        #endregion

        #region SmogAlarmTypeList
        public ObservableCollection<KeyValuePair<SmogAlarmType, String>> SmogAlarmTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SmogAlarmType, String>>)GetValue(SmogAlarmTypeListProperty); }
            set { SetValue(SmogAlarmTypeListProperty, value); }
        }
        #endregion

        #region SelectedSmogAlarmType
        public SmogAlarmType SelectedSmogAlarmType
        {
            get { return (SmogAlarmType)GetValue(SelectedSmogAlarmTypeProperty); }
            set { SetValue(SelectedSmogAlarmTypeProperty, value); }
        }
        #endregion

        #region FQHModeList
        public ObservableCollection<KeyValuePair<FQHMode, String>> FQHModeList
        {
            get { return (ObservableCollection<KeyValuePair<FQHMode, String>>)GetValue(FQHModeListProperty); }
            set { SetValue(FQHModeListProperty, value); }
        }
        #endregion

        #region SelectedFQHMode
        public FQHMode SelectedFQHMode
        {
            get { return (FQHMode)GetValue(SelectedFQHModeProperty); }
            set { SetValue(SelectedFQHModeProperty, value); }
        }
        #endregion

        #region ReadCardDataValidataModeListProperty
        public ObservableCollection<KeyValuePair<ReadCardDataValidataMode, String>> ReadCardDataValidataModeList
        {
            get { return (ObservableCollection<KeyValuePair<ReadCardDataValidataMode, String>>)GetValue(ReadCardDataValidataModeListProperty); }
            set { SetValue(ReadCardDataValidataModeListProperty, value); }
        }
        #endregion

        #region SelectedReadCardDataValidataMode
        public ReadCardDataValidataMode SelectedReadCardDataValidataMode
        {
            get { return (ReadCardDataValidataMode)GetValue(SelectedReadCardDataValidataModeProperty); }
            set { SetValue(SelectedReadCardDataValidataModeProperty, value); }
        }
        #endregion

        #region ReadCardTimeIntervalSecond
        /// <summary>
        /// Read-card interval as a whole number of seconds, stored boxed as Int32; the cast fails
        /// if a different numeric type is written to the property.
        /// </summary>
        public Int32 ReadCardTimeIntervalSecond
        {
            get { return (Int32)GetValue(ReadCardTimeIntervalSecondProperty); }
            set { SetValue(ReadCardTimeIntervalSecondProperty, value); }
        }
        #endregion

        #region SoundMsgTypeList
        public ObservableCollection<KeyValuePair<SoundMsgType, String>> SoundMsgTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SoundMsgType, String>>)GetValue(SoundMsgTypeListProperty); }
            set { SetValue(SoundMsgTypeListProperty, value); }
        }
        #endregion

        #region SelectedSoundMsgType
        /// <summary>
        /// Backed by SoundMsgTypeProperty rather than a Selected...-named property, unlike the
        /// other selection wrappers. Search for that name when changing its registration.
        /// </summary>
        public SoundMsgType SelectedSoundMsgType
        {
            get { return (SoundMsgType)GetValue(SoundMsgTypeProperty); }
            set { SetValue(SoundMsgTypeProperty, value); }
        }
        #endregion

        #region BFAlarmState
        /// <summary>
        /// Boolean flag stored next to BFTypeList and SelectedBFType, which hold the matching type
        /// choices.
        /// </summary>
        public Boolean BFAlarmState
        {
            get { return (Boolean)GetValue(BFAlarmStateProperty); }
            set { SetValue(BFAlarmStateProperty, value); }
        }
        #endregion

        #region BFTypeList
        public ObservableCollection<KeyValuePair<BFType, String>> BFTypeList
        {
            get { return (ObservableCollection<KeyValuePair<BFType, String>>)GetValue(BFTypeListProperty); }
            set { SetValue(BFTypeListProperty, value); }
        }
        #endregion

        #region SelectedBFType
        public BFType SelectedBFType
        {
            get { return (BFType)GetValue(SelectedBFTypeProperty); }
            set { SetValue(SelectedBFTypeProperty, value); }
        }
        #endregion

        #region SN
        /// <summary>
        /// Set by Init from the focused BHCommDevice each time Init runs.
        /// </summary>
        public String SN
        {
            get { return (string)GetValue(SNProperty); }
            set { SetValue(SNProperty, value); }
        }
        #endregion

        #region IP
        /// <summary>
        /// Init writes the same device IP here and into IP2, so the two start equal but can then be
        /// edited apart.
        /// </summary>
        public String IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        #endregion

        #region RunDays
        /// <summary>
        /// Counters and readings in this group are plain dependency properties with no range checks
        /// here; whatever run-info read fills them decides their values.
        /// </summary>
        public Int32 RunDays
        {
            get { return (int)GetValue(RunDaysProperty); }
            set { SetValue(RunDaysProperty, value); }
        }
        #endregion


        #region FormatCount
        public Int32 FormatCount
        {
            get { return (int)GetValue(FormatCountProperty); }
            set { SetValue(FormatCountProperty, value); }
        }
        #endregion

        #region DogResetCount
        public Int32 DogResetCount
        {
            get { return (int)GetValue(DogResetCountProperty); }
            set { SetValue(DogResetCountProperty, value); }
        }
        #endregion

        #region UPSState
        public String UPSState
        {
            get { return (string)GetValue(UPSStateProperty); }
            set { SetValue(UPSStateProperty, value); }
        }
        #endregion

        #region Temperature
        /// <summary>
        /// Stored as Double; assigning an integer through SetValue directly, bypassing this
        /// wrapper, would break the cast in the getter.
        /// </summary>
        public Double DeviceTemperature
        {
            get { return (Double)GetValue(DeviceTemperatureProperty); }
            set { SetValue(DeviceTemperatureProperty, value); }
        }
        #endregion

        #region PowerUpTime
        public DateTime PowerUpTime
        {
            get { return (DateTime)GetValue(PowerUpTimeProperty); }
            set { SetValue(PowerUpTimeProperty, value); }
        }
        #endregion

        #region InputVoltage
        public Double InputVoltage
        {
            get { return (Double)GetValue(InputVoltageProperty); }
            set { SetValue(InputVoltageProperty, value); }
        }
        #endregion

        #region UseMainBoardBuzzer
        /// <summary>
        /// Feature switches in this group are plain bools bound to check boxes; nothing in this
        /// class ties one switch to another.
        /// </summary>
        public bool UseMainBoardBuzzer
        {
            get { return (bool)GetValue(UseMainBoardBuzzerProperty); }
            set { SetValue(UseMainBoardBuzzerProperty, value); }
        }
        #endregion

        #region UseCardBecomeDueRemind
        public bool UseCardBecomeDueRemind
        {
            get { return (bool)GetValue(UseCardBecomeDueRemindProperty); }
            set { SetValue(UseCardBecomeDueRemindProperty, value); }
        }
        #endregion

        #region UseMonitor
        public bool UseMonitor
        {
            get { return (bool)GetValue(UseMonitorProperty); }
            set { SetValue(UseMonitorProperty, value); }
        }
        #endregion

        #region UseBlackListAlarm
        public bool UseBlackListAlarm
        {
            get { return (bool)GetValue(UseBlackListAlarmProperty); }
            set { SetValue(UseBlackListAlarmProperty, value); }
        }
        #endregion

        #region UseAntiDetection
        public bool UseAntiDetection
        {
            get { return (bool)GetValue(UseAntiDetectionProperty); }
            set { SetValue(UseAntiDetectionProperty, value); }
        }
        #endregion

        #region UseChecked485
        public bool UseChecked485
        {
            get { return (bool)GetValue(UseChecked485Property); }
            set { SetValue(UseChecked485Property, value); }
        }
        #endregion

        #region UseFireFightingAlarm
        public bool UseFireFightingAlarm
        {
            get { return (bool)GetValue(UseFireFightingAlarmProperty); }
            set { SetValue(UseFireFightingAlarmProperty, value); }
        }
        #endregion

        #region UseSmogAlarm
        public bool UseSmogAlarm
        {
            get { return (bool)GetValue(UseSmogAlarmProperty); }
            set { SetValue(UseSmogAlarmProperty, value); }
        }
        #endregion

        #region UseBanditAlarm
        public bool UseBanditAlarm
        {
            get { return (bool)GetValue(UseBanditAlarmProperty); }
            set { SetValue(UseBanditAlarmProperty, value); }
        }
        #endregion

        #region TimeIntervalGroupList
        /// <summary>
        /// Filled from the same enum that keys OpenDoorTimeIntervalDic, so each entry's Key can
        /// index that dictionary directly.
        /// </summary>
        public ObservableCollection<KeyValuePair<TimeIntervalGroup, String>> TimeIntervalGroupList
        {
            get { return (ObservableCollection<KeyValuePair<TimeIntervalGroup, String>>)GetValue(TimeIntervalGroupListProperty); }
            set { SetValue(TimeIntervalGroupListProperty, value); }
        }
        #endregion

        #region SelectedTimeIntervalGroup
        /// <summary>
        /// Current group selection; its value is a TimeIntervalGroup and can be used as a key into
        /// OpenDoorTimeIntervalDic.
        /// </summary>
        public TimeIntervalGroup SelectedTimeIntervalGroup
        {
            get { return (TimeIntervalGroup)GetValue(SelectedTimeIntervalGroupProperty); }
            set { SetValue(SelectedTimeIntervalGroupProperty, value); }
        }
        #endregion

        /// <summary>
        /// A second, independent group selection with its own dependency property; changing it does
        /// not change SelectedTimeIntervalGroup.
        /// </summary>
        public TimeIntervalGroup SelectedTimeIntervalGroup2
        {
            get { return (TimeIntervalGroup)GetValue(SelectedTimeIntervalGroup2Property); }
            set { SetValue(SelectedTimeIntervalGroup2Property, value); }
        }

        #region OpenDoorTimeIntervalList
        /// <summary>
        /// Bound interval collection; it is separate from the lists held in OpenDoorTimeIntervalDic
        /// and is not filled by the constructor.
        /// </summary>
        public ObservableCollection<TimeIntervalBH804RecordV2> OpenDoorTimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(OpenDoorTimeIntervalListProperty); }
            set { SetValue(OpenDoorTimeIntervalListProperty, value); }
        }
        #endregion

        #region HolidayList
        /// <summary>
        /// Starts empty in the constructor, so until holidays are loaded the bound grid shows no
        /// rows.
        /// </summary>
        public ObservableCollection<HolidayRecordV2> HolidayList
        {
            get { return (ObservableCollection<HolidayRecordV2>)GetValue(HolidayListProperty); }
            set { SetValue(HolidayListProperty, value); }
        }
        #endregion

        #region KeyboardList
        /// <summary>
        /// Seeded from SwitchRecord.CreateEmptyList() with its default arguments.
        /// </summary>
        public ObservableCollection<SwitchRecord> KeyboardList
        {
            get { return (ObservableCollection<SwitchRecord>)GetValue(KeyboardListProperty); }
            set { SetValue(KeyboardListProperty, value); }
        }
        #endregion

        #region InterlockList
        /// <summary>
        /// Seeded with a localized caption and a count of 4, unlike KeyboardList, which uses the
        /// defaults.
        /// </summary>
        public ObservableCollection<SwitchRecord> InterlockList
        {
            get { return (ObservableCollection<SwitchRecord>)GetValue(InterlockListProperty); }
            set { SetValue(InterlockListProperty, value); }
        }
        #endregion

        #region 存储限制信息
        #region TotalCountLimit
        /// <summary>
        /// Storage limits are unsigned, so a binding that pushes a negative value fails conversion
        /// instead of storing it.
        /// </summary>
        public UInt32 TotalCountLimit
        {
            get { return (UInt32)GetValue(TotalCountLimitProperty); }
            set { SetValue(TotalCountLimitProperty, value); }
        }
        #endregion

        #region DoorLimit1
        /// <summary>
        /// One limit and one personnel count per door, numbered 1 to 4, each with its own
        /// dependency property.
        /// </summary>
        public UInt32 DoorLimit1
        {
            get { return (UInt32)GetValue(DoorLimit1Property); }
            set { SetValue(DoorLimit1Property, value); }
        }
        #endregion

        #region DoorLimit2
        public UInt32 DoorLimit2
        {
            get { return (UInt32)GetValue(DoorLimit2Property); }
            set { SetValue(DoorLimit2Property, value); }
        }
        #endregion

        #region DoorLimit3
        public UInt32 DoorLimit3
        {
            get { return (UInt32)GetValue(DoorLimit3Property); }
            set { SetValue(DoorLimit3Property, value); }
        }
        #endregion

        #region DoorLimit4
        public UInt32 DoorLimit4
        {
            get { return (UInt32)GetValue(DoorLimit4Property); }
            set { SetValue(DoorLimit4Property, value); }
        }
        #endregion

        #region DoorPersonnel1
        public UInt32 DoorPersonnel1
        {
            get { return (UInt32)GetValue(DoorPersonnel1Property); }
            set { SetValue(DoorPersonnel1Property, value); }
        }
        #endregion

        #region DoorPersonnel2
        public UInt32 DoorPersonnel2
        {
            get { return (UInt32)GetValue(DoorPersonnel2Property); }
            set { SetValue(DoorPersonnel2Property, value); }
        }
        #endregion

        #region DoorPersonnel3
        public UInt32 DoorPersonnel3
        {
            get { return (UInt32)GetValue(DoorPersonnel3Property); }
            set { SetValue(DoorPersonnel3Property, value); }
        }
        #endregion

        #region DoorPersonnel4
        public UInt32 DoorPersonnel4
        {
            get { return (UInt32)GetValue(DoorPersonnel4Property); }
            set { SetValue(DoorPersonnel4Property, value); }
        }
        #endregion
        #endregion

        public Boolean UseMainEngine
        {
            get { return (Boolean)GetValue(UseMainEngineProperty); }
            set { SetValue(UseMainEngineProperty, value); }
        }

        /// <summary>
        /// Enter and leave times are whole seconds stored as Int32.
        /// </summary>
        public Int32 EnterSecond
        {
            get { return (Int32)GetValue(EnterSecondProperty); }
            set { SetValue(EnterSecondProperty, value); }
        }

        public Int32 LeaveSecond
        {
            get { return (Int32)GetValue(LeaveSecondProperty); }
            set { SetValue(LeaveSecondProperty, value); }
        }

        /// <summary>
        /// Both passwords are stored as UInt32 numbers, not strings, so any leading zeros typed in
        /// the UI are lost.
        /// </summary>
        public UInt32 BFPwd
        {
            get { return (UInt32)GetValue(BFPwdProperty); }
            set { SetValue(BFPwdProperty, value); }
        }

        public UInt32 CFPwd
        {
            get { return (UInt32)GetValue(CFPwdProperty); }
            set { SetValue(CFPwdProperty, value); }
        }

        /// <summary>
        /// Alarm duration in whole seconds, stored as Int32 like the enter and leave times.
        /// </summary>
        public Int32 AlarmSecond
        {
            get { return (Int32)GetValue(AlarmSecondProperty); }
            set { SetValue(AlarmSecondProperty, value); }
        }
        #endregion

        #region 自定义提示音页
        #region UseSoundMsg
        /// <summary>
        /// Switches the custom prompt on or off; the begin and end times below are stored
        /// separately and are not checked against each other here.
        /// </summary>
        public Boolean UseSoundMsg
        {
            get { return (Boolean)GetValue(UseSoundMsgProperty); }
            set { SetValue(UseSoundMsgProperty, value); }
        }
        #endregion

        #region SoundMsgBeginTime
        /// <summary>
        /// Full DateTime values; the class itself puts no limit on their date part.
        /// </summary>
        public DateTime SoundMsgBeginTime
        {
            get { return (DateTime)GetValue(SoundMsgBeginTimeProperty); }
            set { SetValue(SoundMsgBeginTimeProperty, value); }
        }
        #endregion

        #region SoundMsgEndTime
        public DateTime SoundMsgEndTime
        {
            get { return (DateTime)GetValue(SoundMsgEndTimeProperty); }
            set { SetValue(SoundMsgEndTimeProperty, value); }
        }
        #endregion

        #region SoundRecordList
        /// <summary>
        /// Seeded in the constructor from the shared speech-sound config.
        /// </summary>
        public ObservableCollection<SoundRecord> SoundRecordList
        {
            get { return (ObservableCollection<SoundRecord>)GetValue(SoundRecordListProperty); }
            set { SetValue(SoundRecordListProperty, value); }
        }
        #endregion
        #endregion
        #endregion

        #region 构造函数
        /// <summary>
        /// The constructor needs no device: it prepares empty or default-filled collections and
        /// wires the UI, and device data arrives later through Init.
        /// </summary>
        public BH804Control()
        {
            // Must run first. It creates the expanders that the callbacks below are assigned to
            // and that ExpanderDic stores.
            InitializeComponent();

            {
                #region 开门时段
                OpenDoorTimeIntervalDic = new Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>>();
                OpenDoorTimeIntervalNameDic = new Dictionary<int, string>();
                // Enum.GetValues returns one entry per enum name. If two names shared a value, Add
                // would throw on the duplicate key.
                foreach (TimeIntervalGroup g in Enum.GetValues(typeof(TimeIntervalGroup)))
                {
                    OpenDoorTimeIntervalDic.Add(g, TimeIntervalBH804RecordV2.Create().ToList());
                }
                #endregion

                #region 功能参数页
                // Fill<T> returns an ObservableCollection of enum value and text pairs, ready to
                // bind.
                SaveRecordModeList = CommHelper.Fill<SaveRecordMode>();
                FireFightingAlarmList = CommHelper.Fill<FireFightingAlarmType>();
                BanditAlarmTypeList = CommHelper.Fill<BanditAlarmType>();
                DiscardAlarmTypeList = CommHelper.Fill<AlarmType>();
                SmogAlarmTypeList = CommHelper.Fill<SmogAlarmType>();
                FQHModeList = CommHelper.Fill<FQHMode>();
                SoundMsgTypeList = CommHelper.Fill<SoundMsgType>();
                BFTypeList = CommHelper.Fill<BFType>();
                TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();
                ReadCardDataValidataModeList = CommHelper.Fill<ReadCardDataValidataMode>();
                HolidayList = new ObservableCollection<HolidayRecordV2>();
                KeyboardList = new ObservableCollection<SwitchRecord>(SwitchRecord.CreateEmptyList());
                InterlockList = new ObservableCollection<SwitchRecord>(SwitchRecord.CreateEmptyList(LanguageManager.GetString(CommKey.Comm_Key1706), 4));
                #endregion

                #region 密码表
                // The password table starts empty; it is filled only through the expander7
                // callbacks.
                PasswordList = new ObservableCollection<PasswordInfo>();
                #endregion

                #region 音频文件
                SoundRecordList = new ObservableCollection<SoundRecord>();
                // When the config list is null or empty, the loop is skipped and SoundRecordList
                // stays empty.
                List<SpeechSoundsInfo> list = Selnetix.Config.Comm.SpeechSoundsConfig.Single.SoundsInfoList;
                if (list != null && list.Count > 0)
                {
                    foreach (SpeechSoundsInfo si in list)
                    {
                        // Each config entry becomes a new SoundRecord added in config order.
                        SoundRecordList.Add(SoundRecord.ConvertTo(si));
                    }                    
                }
                #endregion
                {
                    // expander1 only refreshes, and expander10 and expander11 get no callbacks
                    // here. Every other wired expander gets both an upload and a download action.
                    expander1.RefreshAction = DownloadDevRunInfoRefreshAction;
                    expander2.UploadAction = UploadFuncParamsAction;
                    expander2.DownloadAction = DownloadFuncParamsAction;
                    expander3.UploadAction = UploadAlarmParamsAction;
                    expander3.DownloadAction = DownloadAlarmParamsAction;
                    expander4.UploadAction = UploadOpenDoorTimeIntervalParamsAction;
                    expander4.DownloadAction = DownloadOpenDoorTimeIntervalParamsAction;
                    expander5.UploadAction = UploadHolidayParamsAction;
                    expander5.DownloadAction = DownloadHolidayParamsAction;
                    expander6.UploadAction = UploadOtherParamsAction;
                    expander6.DownloadAction = DownloadOtherParamsAction;
                    expander7.UploadAction = UploadPasswordTableAction;
                    expander7.DownloadAction = DownloadPasswordTableAction;
                    // For expander8 the download action is assigned before the upload action, the
                    // reverse of the other expanders; each assignment is independent.
                    expander8.DownloadAction = DownloadSoundAction;
                    expander8.UploadAction = UploadSoundAction;

                    // The shared DeviceFunctionConfig singleton holds a reference to this control
                    // through the handler for as long as the subscription remains.
                    this.Loaded += BH804Control_Loaded;
                    DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
                }
            }
        }
        #endregion

        #region IBindingControl 成员
        /// <summary>
        /// Steps run in this order: FunctionConfig first; then, when a node is focused, copy the
        /// device fields, parse parameters, and read run info with GetTime chained after it. With
        /// no focused node, only FunctionConfig runs.
        /// </summary>
        public void Init()
        {
            FunctionConfig();
            if (DeviceNode != null)
            {
                // When the focused object is not a BHCommDevice, dev is null. The field copying is
                // skipped, but dev is still passed to ParseParams below.
                BHCommDevice dev = DeviceNode.ObjectInfo as BHCommDevice;

                if (dev != null)
                {
                    SN = dev.SN;
                    IP = dev.IP;
                    // The address and listen port go into the second connection fields as well as
                    // IP.
                    IP2 = dev.IP;
                    Port2 = dev.TcpListenPort;
                    // Example: a device with password "FFFFFFFF" leaves Password2 with whatever
                    // value it held before. Any other password replaces it.
                    if (dev.Password != DEFAULT_PWD)
                    {
                        Password2 = dev.Password;
                    }
                    // BH-specific parameters are shown only for the BHCommDevice, BH804 and BH801
                    // object types and are collapsed for all others.
                    if (dev.ObjectType == ObjectType.BHCommDevice || dev.ObjectType == ObjectType.BH804 || dev.ObjectType == ObjectType.BH801)
                    {
                        BHParameterVisibility = Visibility.Visible;
                    }
                    else
                    {
                        BHParameterVisibility = Visibility.Collapsed;
                    }
                }

                // Receives dev even when it is null, so ParseParams decides how a non-BH object is
                // handled.
                ParseParams(dev);
                // GetTime is passed as the callback, so the clock is read after the run-info
                // request rather than in parallel; false is passed as the second argument.
                GetDeviceRunInfo(() =>
                {
                    GetTime();
                }, false);
            }
        }

        /// <summary>
        /// Does nothing, so leaving the panel keeps the ConfigChanged and Loaded subscriptions and
        /// all loaded values.
        /// </summary>
        public void Exit()
        {
        }
        #endregion

        #region Property
        #region DeviceNode
        /// <summary>
        /// Re-reads the tree's focus on every access, so two reads can return different nodes if
        /// the selection changes in between.
        /// </summary>
        public BaseViewNode DeviceNode
        {
            get { return DeviceTreeHelper.Single.TreeView.FocusNode; }
        }
        #endregion

        #region Device
        /// <summary>
        /// Casts to MJNetDevice, while Init casts the same object to BHCommDevice. It returns null
        /// when nothing is focused or the object is not an MJNetDevice.
        /// </summary>
        public MJNetDevice Device
        {
            get
            {
                if (DeviceNode != null)
                {
                    return DeviceNode.ObjectInfo as MJNetDevice;
                }
                return null;
            }
        }
        #endregion
        #endregion
    }
}
