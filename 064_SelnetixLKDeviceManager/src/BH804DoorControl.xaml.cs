/*
 * Edits one BHCommDoor taken from the focused node of the device tree by copying its settings into
 * dependency properties and list records that the XAML binds to. ParseParams moves the door's
 * values into the form, and FillParams copies the form back onto a door before handing that door
 * to YKTCmdHelper.Cmd0x0005. Each expander gets an upload and a download action. An upload builds
 * a door clone filled from the form and passes it to a Cmd0x8040016 variant, either for the
 * focused door or through the batch dialog, depending on Mode. A download fetches a door with a
 * Cmd0x8040017 variant and runs it through ParseParams and then FillParams. FunctionConfig shows
 * or hides expanders from the shared DeviceFunctionConfig and runs again whenever that config
 * changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.Search;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;

using BasePersonnelInfo = Selnetix.YKT.Windows.BasePeronnelInfo;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// BH804DoorControl.xaml 的交互逻辑
    /// </summary>
    public partial class BH804DoorControl : UserControl, IBindingControl
    {
        #region Field
        /// <summary>
        /// Cache for ExpanderDic, filled on first access and kept for the life of the control.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic;
        #endregion

        #region constructor
        /// <summary>
        /// Fills every choice list before the expanders are wired, so the combo boxes already have
        /// items when Init later sets the selected values. It also subscribes to the shared
        /// config's change event, so expander visibility follows later config edits without another
        /// Init call.
        /// </summary>
        public BH804DoorControl()
        {
            InitializeComponent();
            // Each Fill<T> call yields an observable collection of KeyValuePair<T, string>
            // entries, which is the type the matching *List property is declared with.
            ReadCardTypeList = CommHelper.Fill<ReadCardType>();
            RelayOutputTypeList = CommHelper.Fill<RelayOutputType>();
            OpenDoorModeList = CommHelper.Fill<OpenDoorMode>();
            NormallyOpenModeList = CommHelper.Fill<NormallyOpenMode>();
            CheckModeList = CommHelper.Fill<CheckMode>();
            AlarmModeList = CommHelper.Fill<AlarmMode>();
            RelayOutputTypeV2List = CommHelper.Fill<RelayOutputTypeV2>();
            FirstCardMode1List = CommHelper.Fill<FirstCardMode1>();
            FirstCardMode2List = CommHelper.Fill<FirstCardMode2>();
            BrushCardModeList = CommHelper.Fill<BrushCardMode>();
            FQHCheckList = CommHelper.Fill<FQHCheck>();
            OpenDoorValidModeList = CommHelper.Fill<OpenDoorValidMode>();
            GroupTypeList = CommHelper.Fill<GroupType>();
            SubordinateTypeList = CommHelper.Fill<SubordinateType>();
            TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();

            // Each expander gets a matching pair of handlers. Each handler receives the expander's
            // callback and calls it once on each path through the confirmation and command flow.
            expander1.UploadAction = UploadDeviceParamsAction;
            expander1.DownloadAction = DownloadDeviceParamsAction;
            expander2.UploadAction = UploadReadCardValidaAction;
            expander2.DownloadAction = DownloadReadCardValidaAction;
            expander3.UploadAction = UploadDoorWorkTypeAction;
            expander3.DownloadAction = DownloadDoorWorkTypeAction;

            expander5.UploadAction = UploadInterlockDoorAction;
            expander5.DownloadAction = DownloadInterlockDoorAction;
            expander6.UploadAction = UploadOutDoorSwitchAction;
            expander6.DownloadAction = DownloadOutDoorSwitchAction;

            expander7.UploadAction = UploadDoorSemsorAction;
            expander7.DownloadAction = DownloadDoorSemsorAction;

            expander8.UploadAction = UploadOtherParamsAction;
            expander8.DownloadAction = DownloadOtherParamsAction;

            // DeviceFunctionConfig.Single is a shared instance, so a change made anywhere raises
            // Single_ConfigChanged here and re-runs FunctionConfig.
            DeviceFunctionConfig.Single.ConfigChanged += new EventHandler(Single_ConfigChanged);
        }
        #endregion

        #region Public Function
        /// <summary>
        /// Used both to pick this door type's entry in the function config and as the type handed
        /// to BatchDeviceParamsDialog.
        /// </summary>
        public ObjectType TreeType => ObjectType.BHCommDoor;
        /// <summary>
        /// Applies expander visibility first and then loads the focused door into the form. If the
        /// focused node holds no BHCommDoor, the as-cast yields null and ParseParams returns at
        /// once, so the bound lists keep whatever they held before (null on the first call).
        /// </summary>
        public void Init()
        {
            FunctionConfig();
            if (DoorNode != null)
            {
                BHCommDoor tmpChangedDoor = DoorNode.ObjectInfo as BHCommDoor;
                ParseParams(tmpChangedDoor);
            }
        }
        
        public void Exit()
        {
        }

        /// <summary>
        /// Read from the tree on every access rather than stored. Door and Device therefore always
        /// reflect the node that is focused at the moment they are read, including inside command
        /// callbacks that run later.
        /// </summary>
        public BaseViewNode DoorNode => DeviceTreeHelper.Single.TreeView.FocusNode;
        /// <summary>
        /// Null when nothing is focused or the focused node's object is not a BHCommDoor.
        /// </summary>
        public BHCommDoor Door
        {
            get
            {
                if (DoorNode != null)
                {
                    return DoorNode.ObjectInfo as BHCommDoor;
                }
                return null;
            }
        }

        /// <summary>
        /// The device is the object of the focused door's parent node. It is null when the node has
        /// no parent, the parent has no object, or that object is not an MJNetDevice.
        /// </summary>
        public MJNetDevice Device
        {
            get
            {
                if (DoorNode != null && DoorNode.Parent != null && DoorNode.Parent.ObjectInfo != null)
                {
                    return DoorNode.Parent.ObjectInfo as MJNetDevice;
                }
                return null;
            }
        }
        public DeviceStruct DeviceInfo { get; private set; }

        /// <summary>
        /// Maps the int value of each BLFunctionIndex that this control supports to the expander
        /// that shows it. FunctionConfig looks up each config tag in this map, and tags with no
        /// entry are ignored.
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    // The keys are the BLFunctionIndex values cast to int, because
                    // FuncItemInfo.Tag is compared as an int in FunctionConfig.
                    m_ExpanderDic.Add((int)BLFunctionIndex.DeviceParams, expander1);
                    m_ExpanderDic.Add((int)BLFunctionIndex.ReadCardAccreditValida, expander2);
                    m_ExpanderDic.Add((int)BLFunctionIndex.DoorWorkType, expander3);
                    m_ExpanderDic.Add((int)BLFunctionIndex.DoorLinkage, expander5);
                    m_ExpanderDic.Add((int)BLFunctionIndex.OutDoorSwitch, expander6);
                    m_ExpanderDic.Add((int)BLFunctionIndex.DoorSemsor, expander7);
                    m_ExpanderDic.Add((int)BLFunctionIndex.Other, expander8);
                }
                return m_ExpanderDic;
            }
        }
        #endregion

        #region 读卡类型
        /// <summary>
        /// Every *List property in this control follows the same pattern: a null default until the
        /// constructor assigns the Fill&lt;T&gt; result, with a matching Selected* property holding
        /// the chosen enum value.
        /// </summary>
        public static readonly DependencyProperty ReadCardTypeListProperty =
            DependencyProperty.Register("ReadCardTypeList", typeof(ObservableCollection<KeyValuePair<ReadCardType, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<ReadCardType, string>> ReadCardTypeList
        {
            get { return (ObservableCollection<KeyValuePair<ReadCardType, string>>)GetValue(ReadCardTypeListProperty); }
            set { SetValue(ReadCardTypeListProperty, value); }
        }

        /// <summary>
        /// The registered default is the value the form shows before ParseParams runs.
        /// btnDefault_Click resets to this same value.
        /// </summary>
        public static readonly DependencyProperty SelectedReadCardTypeProperty =
            DependencyProperty.Register("SelectedReadCardType", typeof(ReadCardType), typeof(BH804DoorControl), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public ReadCardType SelectedReadCardType
        {
            get { return (ReadCardType)GetValue(SelectedReadCardTypeProperty); }
            set { SetValue(SelectedReadCardTypeProperty, value); }
        }
        #endregion

        #region 继电器输出类型
        public static readonly DependencyProperty RelayOutputTypeListProperty =
            DependencyProperty.Register("RelayOutputTypeList", typeof(ObservableCollection<KeyValuePair<RelayOutputType, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<RelayOutputType, string>> RelayOutputTypeList
        {
            get { return (ObservableCollection<KeyValuePair<RelayOutputType, string>>)GetValue(RelayOutputTypeListProperty); }
            set { SetValue(RelayOutputTypeListProperty, value); }
        }

        public static readonly DependencyProperty SelectedRelayOutputTypeProperty =
            DependencyProperty.Register("SelectedRelayOutputType", typeof(RelayOutputType), typeof(BH804DoorControl), new PropertyMetadata(RelayOutputType.NoOutput));
        public RelayOutputType SelectedRelayOutputType
        {
            get { return (RelayOutputType)GetValue(SelectedRelayOutputTypeProperty); }
            set { SetValue(SelectedRelayOutputTypeProperty, value); }
        }
        #endregion
        #region 开门持续时间
        /// <summary>
        /// Copied unchanged to door.OpenDoorSecond by FillParams and read back by ParseParams.
        /// btnDefault_Click sets it to 3.
        /// </summary>
        public static readonly DependencyProperty OpenDoorSecondProperty =
            DependencyProperty.Register("OpenDoorSecond", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint OpenDoorSecond
        {
            get { return (uint)GetValue(OpenDoorSecondProperty); }
            set { SetValue(OpenDoorSecondProperty, value); }
        }
        #endregion

        #region 启用非法卡刷卡报警
        public static readonly DependencyProperty UseIllegalCardReadAlarmProperty =
            DependencyProperty.Register("UseIllegalCardReadAlarm", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseIllegalCardReadAlarm
        {
            get { return (bool)GetValue(UseIllegalCardReadAlarmProperty); }
            set { SetValue(UseIllegalCardReadAlarmProperty, value); }
        }

        public static readonly DependencyProperty UseFQHProperty =
           DependencyProperty.Register("UseFQH", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseFQH
        {
            get { return (bool)GetValue(UseFQHProperty); }
            set { SetValue(UseFQHProperty, value); }
        }

        public static readonly DependencyProperty UseSoundMsgProperty =
           DependencyProperty.Register("UseSoundMsg", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseSoundMsg
        {
            get { return (bool)GetValue(UseSoundMsgProperty); }
            set { SetValue(UseSoundMsgProperty, value); }
        }
        public static readonly DependencyProperty UseTogetherReadCardOpenDoorProperty =
           DependencyProperty.Register("UseTogetherReadCardOpenDoor", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseTogetherReadCardOpenDoor
        {
            get { return (bool)GetValue(UseTogetherReadCardOpenDoorProperty); }
            set { SetValue(UseTogetherReadCardOpenDoorProperty, value); }
        }

        public static readonly DependencyProperty UseKeyboardManagerProperty =
           DependencyProperty.Register("UseKeyboardManager", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseKeyboardManager
        {
            get { return (bool)GetValue(UseKeyboardManagerProperty); }
            set { SetValue(UseKeyboardManagerProperty, value); }
        }
        #endregion

        #region 读卡有效授权时段
        /// <summary>
        /// Holds one TimeIntervalBH804Record per weekday, each with ordered items. ParseParams
        /// replaces the whole collection with a fresh empty list and then fills matching items, and
        /// ConvertTo flattens it back for the door.
        /// </summary>
        public static readonly DependencyProperty ReadCardValidataListProperty =
            DependencyProperty.Register("ReadCardValidataList", typeof(ObservableCollection<TimeIntervalBH804Record>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804Record> ReadCardValidataList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)GetValue(ReadCardValidataListProperty); }
            set { SetValue(ReadCardValidataListProperty, value); }
        }
        #endregion

        #region 门工作方式
        public static readonly DependencyProperty UseDoorWorkModeProperty =
            DependencyProperty.Register("UseDoorWorkMode", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseDoorWorkMode
        {
            get { return (bool)GetValue(UseDoorWorkModeProperty); }
            set { SetValue(UseDoorWorkModeProperty, value); }
        }

        public static readonly DependencyProperty OpenDoorModeListProperty =
            DependencyProperty.Register("OpenDoorModeList", typeof(ObservableCollection<KeyValuePair<OpenDoorMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<OpenDoorMode, string>> OpenDoorModeList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoorMode, string>>)GetValue(OpenDoorModeListProperty); }
            set { SetValue(OpenDoorModeListProperty, value); }
        }

        /// <summary>
        /// Leaving MutilCard mode forces the valid mode back to Enabled, since that setting only
        /// applies to MutilCard. This is skipped in the designer, where the control has no real
        /// state.
        /// </summary>
        public static readonly DependencyProperty SelectedOpenDoorModeProperty =
            DependencyProperty.Register("SelectedOpenDoorMode", typeof(OpenDoorMode), typeof(BH804DoorControl), new PropertyMetadata(OpenDoorMode.Normal, (obj, e) =>
            {
                BH804DoorControl tmpControl = obj as BH804DoorControl;
                var tmpValue = (OpenDoorMode)e.NewValue;
                // WPF calls this only when the value actually changes. ParseParams assigns
                // SelectedOpenDoorMode before SelectedOpenDoorValidMode, so a valid mode stored on
                // the door still wins over the Enabled value forced here.
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(tmpControl) && tmpValue != OpenDoorMode.MutilCard)
                {
                    tmpControl.SelectedOpenDoorValidMode = OpenDoorValidMode.Enabled;
                }
            }));
        public OpenDoorMode SelectedOpenDoorMode
        {
            get { return (OpenDoorMode)GetValue(SelectedOpenDoorModeProperty); }
            set { SetValue(SelectedOpenDoorModeProperty, value); }
        }

        public static readonly DependencyProperty NormallyOpenModeListProperty =
            DependencyProperty.Register("NormallyOpenModeList", typeof(ObservableCollection<KeyValuePair<NormallyOpenMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<NormallyOpenMode, string>> NormallyOpenModeList
        {
            get { return (ObservableCollection<KeyValuePair<NormallyOpenMode, string>>)GetValue(NormallyOpenModeListProperty); }
            set { SetValue(NormallyOpenModeListProperty, value); }
        }

        public static readonly DependencyProperty SelectedNormallyOpenModeProperty =
            DependencyProperty.Register("SelectedNormallyOpenMode", typeof(NormallyOpenMode), typeof(BH804DoorControl), new PropertyMetadata(NormallyOpenMode.Mode1));
        public NormallyOpenMode SelectedNormallyOpenMode
        {
            get { return (NormallyOpenMode)GetValue(SelectedNormallyOpenModeProperty); }
            set { SetValue(SelectedNormallyOpenModeProperty, value); }
        }


        /// <summary>
        /// This list and the three other TimeIntervalBH804RecordV2 lists are built by
        /// TimeIntervalBH804RecordV2.Create in ParseParams and flattened by ConvertToForUpload,
        /// which only emits entries when a list has exactly 8 records.
        /// </summary>
        public static readonly DependencyProperty DoorWorkModeListProperty =
            DependencyProperty.Register("DoorWorkModeList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804RecordV2> DoorWorkModeList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(DoorWorkModeListProperty); }
            set { SetValue(DoorWorkModeListProperty, value); }
        }
        #endregion

        #region 定时常关门
        public static readonly DependencyProperty UseTimingLockedDoorProperty =
            DependencyProperty.Register("UseTimingLockedDoor", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseTimingLockedDoor
        {
            get { return (bool)GetValue(UseTimingLockedDoorProperty); }
            set { SetValue(UseTimingLockedDoorProperty, value); }
        }

        public static readonly DependencyProperty TimingLockedDoorListProperty =
            DependencyProperty.Register("TimingLockedDoorList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804RecordV2> TimingLockedDoorList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(TimingLockedDoorListProperty); }
            set { SetValue(TimingLockedDoorListProperty, value); }
        }
        #endregion

        #region 输出门磁开关信号
        public static readonly DependencyProperty UseOutputDoorSwitchProperty =
            DependencyProperty.Register("UseOutputDoorSwitch", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseOutputDoorSwitch
        {
            get { return (bool)GetValue(UseOutputDoorSwitchProperty); }
            set { SetValue(UseOutputDoorSwitchProperty, value); }
        }

        public static readonly DependencyProperty UseNormallyOpenProperty =
            DependencyProperty.Register("UseNormallyOpen", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseNormallyOpen
        {
            get { return (bool)GetValue(UseNormallyOpenProperty); }
            set { SetValue(UseNormallyOpenProperty, value); }
        }

        public static readonly DependencyProperty OutputDoorSwitchListProperty =
            DependencyProperty.Register("OutputDoorSwitchList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804RecordV2> OutputDoorSwitchList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(OutputDoorSwitchListProperty); }
            set { SetValue(OutputDoorSwitchListProperty, value); }
        }
        #endregion

        #region 门磁传感器报警
        public static readonly DependencyProperty UseDoorSensorAlarmProperty =
            DependencyProperty.Register("UseDoorSensorAlarm", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseDoorSensorAlarm
        {
            get { return (bool)GetValue(UseDoorSensorAlarmProperty); }
            set { SetValue(UseDoorSensorAlarmProperty, value); }
        }

        public static readonly DependencyProperty DoorSensorAlarmListProperty =
            DependencyProperty.Register("DoorSensorAlarmList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804RecordV2> DoorSensorAlarmList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(DoorSensorAlarmListProperty); }
            set { SetValue(DoorSensorAlarmListProperty, value); }
        }
        #endregion

        #region 多卡组合开门
        /// <summary>
        /// Filled by ParseParams with ten empty groups, whose items are personnel entries.
        /// ConvertTo(List&lt;MultiCardGroupRecord&gt;) turns the groups that hold parseable card
        /// numbers into door.MutilCardOpenDoorInfoList.
        /// </summary>
        public static readonly DependencyProperty MutiCardGroupListProperty =
            DependencyProperty.Register("MutiCardGroupList", typeof(ObservableCollection<MultiCardGroupRecord>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<MultiCardGroupRecord> MutiCardGroupList
        {
            get { return (ObservableCollection<MultiCardGroupRecord>)GetValue(MutiCardGroupListProperty); }
            set { SetValue(MutiCardGroupListProperty, value); }
        }

        /// <summary>
        /// Built by ParseParams as five A groups followed by five B groups in one collection.
        /// ConvertToV2 carries each group's GroupType into door.MutilCardOpenDoorInfoByABList.
        /// </summary>
        public static readonly DependencyProperty ABMutiCardGroupListProperty =
           DependencyProperty.Register("ABMutiCardGroupList", typeof(ObservableCollection<MultiCardGroupRecord>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<MultiCardGroupRecord> ABMutiCardGroupList
        {
            get { return (ObservableCollection<MultiCardGroupRecord>)GetValue(ABMutiCardGroupListProperty); }
            set { SetValue(ABMutiCardGroupListProperty, value); }
        }
        #endregion

        #region 刷卡开门
        public static readonly DependencyProperty UseRepeatCardIntervalProperty =
            DependencyProperty.Register("UseRepeatCardInterval", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseRepeatCardInterval
        {
            get { return (bool)GetValue(UseRepeatCardIntervalProperty); }
            set { SetValue(UseRepeatCardIntervalProperty, value); }
        }

        public static readonly DependencyProperty CheckModeListProperty =
            DependencyProperty.Register("CheckModeList", typeof(ObservableCollection<KeyValuePair<CheckMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<CheckMode, string>> CheckModeList
        {
            get { return (ObservableCollection<KeyValuePair<CheckMode, string>>)GetValue(CheckModeListProperty); }
            set { SetValue(CheckModeListProperty, value); }
        }
        public static readonly DependencyProperty SelectedCheckModeProperty =
            DependencyProperty.Register("SelectedCheckMode", typeof(CheckMode), typeof(BH804DoorControl), new PropertyMetadata(CheckMode.Mode1));
        public CheckMode SelectedCheckMode
        {
            get { return (CheckMode)GetValue(SelectedCheckModeProperty); }
            set { SetValue(SelectedCheckModeProperty, value); }
        }

        public static readonly DependencyProperty UseDuressAlarmPasswordProperty =
            DependencyProperty.Register("UseDuressAlarmPassword", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseDuressAlarmPassword
        {
            get { return (bool)GetValue(UseDuressAlarmPasswordProperty); }
            set { SetValue(UseDuressAlarmPasswordProperty, value); }
        }
        /// <summary>
        /// A plain uint copied to and from door.DuressPasswrod without any range check here.
        /// </summary>
        public static readonly DependencyProperty DuressPasswrodProperty =
            DependencyProperty.Register("DuressPasswrod", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint DuressPasswrod
        {
            get { return (uint)GetValue(DuressPasswrodProperty); }
            set { SetValue(DuressPasswrodProperty, value); }
        }

        public static readonly DependencyProperty AlarmModeListProperty =
            DependencyProperty.Register("AlarmModeList", typeof(ObservableCollection<KeyValuePair<AlarmMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<AlarmMode, string>> AlarmModeList
        {
            get { return (ObservableCollection<KeyValuePair<AlarmMode, string>>)GetValue(AlarmModeListProperty); }
            set { SetValue(AlarmModeListProperty, value); }
        }
        public static readonly DependencyProperty SelectedAlarmModeProperty =
            DependencyProperty.Register("SelectedAlarmMode", typeof(AlarmMode), typeof(BH804DoorControl), new PropertyMetadata(AlarmMode.Mode1));
        public AlarmMode SelectedAlarmMode
        {
            get { return (AlarmMode)GetValue(SelectedAlarmModeProperty); }
            set { SetValue(SelectedAlarmModeProperty, value); }
        }

        public static readonly DependencyProperty UseOpenDoorTimeoutProperty =
            DependencyProperty.Register("UseOpenDoorTimeout", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseOpenDoorTimeout
        {
            get { return (bool)GetValue(UseOpenDoorTimeoutProperty); }
            set { SetValue(UseOpenDoorTimeoutProperty, value); }
        }
        public static readonly DependencyProperty TimeoutSecondProperty =
            DependencyProperty.Register("TimeoutSecond", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint TimeoutSecond
        {
            get { return (uint)GetValue(TimeoutSecondProperty); }
            set { SetValue(TimeoutSecondProperty, value); }
        }

        public static readonly DependencyProperty RelayOutputTypeV2ListProperty =
            DependencyProperty.Register("RelayOutputTypeV2List", typeof(ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>> RelayOutputTypeV2List
        {
            get { return (ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>>)GetValue(RelayOutputTypeV2ListProperty); }
            set { SetValue(RelayOutputTypeV2ListProperty, value); }
        }

        public static readonly DependencyProperty SelectedRelayOutputTypeV2Property =
            DependencyProperty.Register("SelectedRelayOutputTypeV2", typeof(RelayOutputTypeV2), typeof(BH804DoorControl), new PropertyMetadata(RelayOutputTypeV2.NoOutput));
        public RelayOutputTypeV2 SelectedRelayOutputTypeV2
        {
            get { return (RelayOutputTypeV2)GetValue(SelectedRelayOutputTypeV2Property); }
            set { SetValue(SelectedRelayOutputTypeV2Property, value); }
        }


        public static readonly DependencyProperty UseFullCardDoorProperty =
            DependencyProperty.Register("UseFullCardDoor", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseFullCardDoor
        {
            get { return (bool)GetValue(UseFullCardDoorProperty); }
            set { SetValue(UseFullCardDoorProperty, value); }
        }
        public static readonly DependencyProperty UseAutoRegisterProperty =
            DependencyProperty.Register("UseAutoRegister", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseAutoRegister
        {
            get { return (bool)GetValue(UseAutoRegisterProperty); }
            set { SetValue(UseAutoRegisterProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalGroupListProperty =
            DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<TimeIntervalGroup, string>> TimeIntervalGroupList
        {
            get { return (ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>)GetValue(TimeIntervalGroupListProperty); }
            set { SetValue(TimeIntervalGroupListProperty, value); }
        }
        public static readonly DependencyProperty SelectedAutoRegisterOrderProperty =
            DependencyProperty.Register("SelectedAutoRegisterOrder", typeof(TimeIntervalGroup), typeof(BH804DoorControl), new PropertyMetadata(TimeIntervalGroup.Group1));
        public TimeIntervalGroup SelectedAutoRegisterOrder
        {
            get { return (TimeIntervalGroup)GetValue(SelectedAutoRegisterOrderProperty); }
            set { SetValue(SelectedAutoRegisterOrderProperty, value); }
        }

        public static readonly DependencyProperty ManagerPasswordProperty =
            DependencyProperty.Register("ManagerPassword", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint ManagerPassword
        {
            get { return (uint)GetValue(ManagerPasswordProperty); }
            set { SetValue(ManagerPasswordProperty, value); }
        }

        public static readonly DependencyProperty FirstCardMode1ListProperty =
            DependencyProperty.Register("FirstCardMode1List", typeof(ObservableCollection<KeyValuePair<FirstCardMode1, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<FirstCardMode1, string>> FirstCardMode1List
        {
            get { return (ObservableCollection<KeyValuePair<FirstCardMode1, string>>)GetValue(FirstCardMode1ListProperty); }
            set { SetValue(FirstCardMode1ListProperty, value); }
        }
        public static readonly DependencyProperty SelectedFirstCardMode1Property =
            DependencyProperty.Register("SelectedFirstCardMode1", typeof(FirstCardMode1), typeof(BH804DoorControl), new PropertyMetadata(FirstCardMode1.Mode1));
        public FirstCardMode1 SelectedFirstCardMode1
        {
            get { return (FirstCardMode1)GetValue(SelectedFirstCardMode1Property); }
            set { SetValue(SelectedFirstCardMode1Property, value); }
        }

        public static readonly DependencyProperty FirstCardMode2ListProperty =
            DependencyProperty.Register("FirstCardMode2List", typeof(ObservableCollection<KeyValuePair<FirstCardMode2, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<FirstCardMode2, string>> FirstCardMode2List
        {
            get { return (ObservableCollection<KeyValuePair<FirstCardMode2, string>>)GetValue(FirstCardMode2ListProperty); }
            set { SetValue(FirstCardMode2ListProperty, value); }
        }
        public static readonly DependencyProperty SelectedFirstCardMode2Property =
            DependencyProperty.Register("SelectedFirstCardMode2", typeof(FirstCardMode2), typeof(BH804DoorControl), new PropertyMetadata(FirstCardMode2.Mode1));
        public FirstCardMode2 SelectedFirstCardMode2
        {
            get { return (FirstCardMode2)GetValue(SelectedFirstCardMode2Property); }
            set { SetValue(SelectedFirstCardMode2Property, value); }
        }

        public static readonly DependencyProperty BrushCardModeListProperty =
            DependencyProperty.Register("BrushCardModeList", typeof(ObservableCollection<KeyValuePair<BrushCardMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<BrushCardMode, string>> BrushCardModeList
        {
            get { return (ObservableCollection<KeyValuePair<BrushCardMode, string>>)GetValue(BrushCardModeListProperty); }
            set { SetValue(BrushCardModeListProperty, value); }
        }
        public static readonly DependencyProperty SelectedBrushCardModeProperty =
            DependencyProperty.Register("SelectedBrushCardMode", typeof(BrushCardMode), typeof(BH804DoorControl), new PropertyMetadata(BrushCardMode.Wait));
        public BrushCardMode SelectedBrushCardMode
        {
            get { return (BrushCardMode)GetValue(SelectedBrushCardModeProperty); }
            set { SetValue(SelectedBrushCardModeProperty, value); }
        }

        public static readonly DependencyProperty FQHCheckListProperty =
           DependencyProperty.Register("FQHCheckList", typeof(ObservableCollection<KeyValuePair<FQHCheck, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<FQHCheck, string>> FQHCheckList
        {
            get { return (ObservableCollection<KeyValuePair<FQHCheck, string>>)GetValue(FQHCheckListProperty); }
            set { SetValue(FQHCheckListProperty, value); }
        }
        public static readonly DependencyProperty SelectedFQHCheckProperty =
            DependencyProperty.Register("SelectedFQHCheck", typeof(FQHCheck), typeof(BH804DoorControl), new PropertyMetadata(FQHCheck.Yes));
        public FQHCheck SelectedFQHCheck
        {
            get { return (FQHCheck)GetValue(SelectedFQHCheckProperty); }
            set { SetValue(SelectedFQHCheckProperty, value); }
        }


        public static readonly DependencyProperty OpenDoorValidModeListProperty =
            DependencyProperty.Register("OpenDoorValidModeList", typeof(ObservableCollection<KeyValuePair<OpenDoorValidMode, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<OpenDoorValidMode, string>> OpenDoorValidModeList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoorValidMode, string>>)GetValue(OpenDoorValidModeListProperty); }
            set { SetValue(OpenDoorValidModeListProperty, value); }
        }
        /// <summary>
        /// Default before any door is loaded. Changing SelectedOpenDoorMode to any mode other than
        /// MutilCard overwrites it with Enabled.
        /// </summary>
        public static readonly DependencyProperty SelectedOpenDoorValidModeProperty =
            DependencyProperty.Register("SelectedOpenDoorValidMode", typeof(OpenDoorValidMode), typeof(BH804DoorControl), new PropertyMetadata(OpenDoorValidMode.AAndBValid));
        public OpenDoorValidMode SelectedOpenDoorValidMode
        {
            get { return (OpenDoorValidMode)GetValue(SelectedOpenDoorValidModeProperty); }
            set { SetValue(SelectedOpenDoorValidModeProperty, value); }
        }
        //BrushCardCountToA BrushCardCountToB BrushCardCountToAssemble
        public static readonly DependencyProperty BrushCardCountToAProperty =
            DependencyProperty.Register("BrushCardCountToA", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint BrushCardCountToA
        {
            get { return (uint)GetValue(BrushCardCountToAProperty); }
            set { SetValue(BrushCardCountToAProperty, value); }
        }

        public static readonly DependencyProperty BrushCardCountToBProperty =
            DependencyProperty.Register("BrushCardCountToB", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint BrushCardCountToB
        {
            get { return (uint)GetValue(BrushCardCountToBProperty); }
            set { SetValue(BrushCardCountToBProperty, value); }
        }

        /// <summary>
        /// Defaults to 1 while the A and B counts default to 0. In CountValid mode FillParams and
        /// ParseParams move this value through the door's BrushCardCountToA field.
        /// </summary>
        public static readonly DependencyProperty BrushCardCountToAssembleProperty =
            DependencyProperty.Register("BrushCardCountToAssemble", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(1U));
        public uint BrushCardCountToAssemble
        {
            get { return (uint)GetValue(BrushCardCountToAssembleProperty); }
            set { SetValue(BrushCardCountToAssembleProperty, value); }
        }
        #endregion

        #region 隔着中间间隔
        public static readonly DependencyProperty GroupTypeListProperty =
            DependencyProperty.Register("GroupTypeList", typeof(ObservableCollection<KeyValuePair<GroupType, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<GroupType, string>> GroupTypeList
        {
            get { return (ObservableCollection<KeyValuePair<GroupType, string>>)GetValue(GroupTypeListProperty); }
            set { SetValue(GroupTypeListProperty, value); }
        }
        public static readonly DependencyProperty SelectedGroupTypeProperty =
            DependencyProperty.Register("SelectedGroupType", typeof(GroupType), typeof(BH804DoorControl), new PropertyMetadata(GroupType.GroupA));
        public GroupType SelectedGroupType
        {
            get { return (GroupType)GetValue(SelectedGroupTypeProperty); }
            set { SetValue(SelectedGroupTypeProperty, value); }
        }
        //GroupNumber
        public static readonly DependencyProperty MyPropertyProperty =
            DependencyProperty.Register("MyProperty", typeof(int), typeof(BH804DoorControl), new PropertyMetadata(0));
        /// <summary>
        /// Backed by the property registered under the name MyProperty. FillParams and ParseParams
        /// copy it to and from door.GroupNumber.
        /// </summary>
        public int GroupNumber
        {
            get { return (int)GetValue(MyPropertyProperty); }
            set { SetValue(MyPropertyProperty, value); }
        }


        public static readonly DependencyProperty UseAreaFQHFunctionProperty =
            DependencyProperty.Register("UseAreaFQHFunction", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseAreaFQHFunction
        {
            get { return (bool)GetValue(UseAreaFQHFunctionProperty); }
            set { SetValue(UseAreaFQHFunctionProperty, value); }
        }

        public static readonly DependencyProperty SubordinateTypeListProperty =
            DependencyProperty.Register("SubordinateTypeList", typeof(ObservableCollection<KeyValuePair<SubordinateType, string>>), typeof(BH804DoorControl), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<SubordinateType, string>> SubordinateTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SubordinateType, string>>)GetValue(SubordinateTypeListProperty); }
            set { SetValue(SubordinateTypeListProperty, value); }
        }
        public static readonly DependencyProperty SelectedSubordinateTypeProperty =
            DependencyProperty.Register("SelectedSubordinateType", typeof(SubordinateType), typeof(BH804DoorControl), new PropertyMetadata(SubordinateType.Main));
        public SubordinateType SelectedSubordinateType
        {
            get { return (SubordinateType)GetValue(SelectedSubordinateTypeProperty); }
            set { SetValue(SelectedSubordinateTypeProperty, value); }
        }
        //MainSN
        public static readonly DependencyProperty MainSNProperty =
            DependencyProperty.Register("MainSN", typeof(string), typeof(BH804DoorControl), new PropertyMetadata(string.Empty));
        public string MainSN
        {
            get { return (string)GetValue(MainSNProperty); }
            set { SetValue(MainSNProperty, value); }
        }
        //MainIP
        public static readonly DependencyProperty MainIPProperty =
            DependencyProperty.Register("MainIP", typeof(string), typeof(BH804DoorControl), new PropertyMetadata(string.Empty));
        public string MainIP
        {
            get { return (string)GetValue(MainIPProperty); }
            set { SetValue(MainIPProperty, value); }
        }
        //MainPort
        public static readonly DependencyProperty MainPortProperty =
            DependencyProperty.Register("MainPort", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint MainPort
        {
            get { return (uint)GetValue(MainPortProperty); }
            set { SetValue(MainPortProperty, value); }
        }




        public static readonly DependencyProperty UseAreaInterlockingProperty =
            DependencyProperty.Register("UseAreaInterlocking", typeof(bool), typeof(BH804DoorControl), new PropertyMetadata(false));
        public bool UseAreaInterlocking
        {
            get { return (bool)GetValue(UseAreaInterlockingProperty); }
            set { SetValue(UseAreaInterlockingProperty, value); }
        }
        public static readonly DependencyProperty SelectedSubordinateType2Property =
            DependencyProperty.Register("SelectedSubordinateType2", typeof(SubordinateType), typeof(BH804DoorControl), new PropertyMetadata(SubordinateType.Main));
        public SubordinateType SelectedSubordinateType2
        {
            get { return (SubordinateType)GetValue(SelectedSubordinateType2Property); }
            set { SetValue(SelectedSubordinateType2Property, value); }
        }
        //MainSN
        public static readonly DependencyProperty MainSN2Property =
            DependencyProperty.Register("MainSN2", typeof(string), typeof(BH804DoorControl), new PropertyMetadata(string.Empty));
        public string MainSN2
        {
            get { return (string)GetValue(MainSN2Property); }
            set { SetValue(MainSN2Property, value); }
        }
        //MainIP
        public static readonly DependencyProperty MainIP2Property =
            DependencyProperty.Register("MainIP2", typeof(string), typeof(BH804DoorControl), new PropertyMetadata(string.Empty));
        public string MainIP2
        {
            get { return (string)GetValue(MainIP2Property); }
            set { SetValue(MainIP2Property, value); }
        }
        //MainPort
        public static readonly DependencyProperty MainPort2Property =
            DependencyProperty.Register("MainPort2", typeof(uint), typeof(BH804DoorControl), new PropertyMetadata(0U));
        public uint MainPort2
        {
            get { return (uint)GetValue(MainPort2Property); }
            set { SetValue(MainPort2Property, value); }
        }
        #endregion

        /// <summary>
        /// Binds two-way by default and starts as Batches. Every upload handler and
        /// btnSetting_Click treat Normal as the batch-dialog path and any other value as the single
        /// focused-door path.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
          DependencyProperty.Register("Mode", typeof(TreeMode), typeof(BH804DoorControl), new FrameworkPropertyMetadata(TreeMode.Batches, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        #region private function
        #region 单门设置
        /// <summary>
        /// Writes the form straight onto the door object held by the focused tree node, not onto a
        /// clone. The node's object therefore carries the new values even when the Cmd0x0005 result
        /// code reports a failure.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (DoorNode != null && DoorNode.ObjectInfo != null && DoorNode.ObjectInfo is BHCommDoor)
            {
                BHCommDoor tmpChangedDoor = DoorNode.ObjectInfo as BHCommDoor;
                // The callback only turns the Cmd0x0005 result code into a success or failure
                // message; it does not roll back the values already written to the door.
                FillParams(tmpChangedDoor, true, resultCode =>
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
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        /// <summary>
        /// Resets only the form. Nothing is sent or stored until a save or upload runs. Settings it
        /// does not touch, such as UseDoorWorkMode, TimingLockedDoorList and DoorWorkModeList, keep
        /// their current values.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            SelectedReadCardType = ReadCardType.Wiegand26Byte3;
            SelectedRelayOutputType = RelayOutputType.NoOutput;
            // Setting Normal also runs the SelectedOpenDoorMode change callback. If the previous
            // mode was something else, SelectedOpenDoorValidMode becomes Enabled as a side effect.
            SelectedOpenDoorMode = OpenDoorMode.Normal;
            SelectedNormallyOpenMode = NormallyOpenMode.Mode2;
            OpenDoorSecond = 3;
            UseFQH = false;
            UseRepeatCardInterval = false;
            UseOpenDoorTimeout = false;
            UseIllegalCardReadAlarm = false;
            UseDuressAlarmPassword = false;
            UseOutputDoorSwitch = true;
            UseNormallyOpen = false;
            UseDoorSensorAlarm = false;
            UseSoundMsg = true;

            // Clear removes the group records themselves, not just their card entries. FillParams
            // then produces an empty multi-card list until ParseParams rebuilds the ten groups.
            MutiCardGroupList?.Clear();
            // The ?? fallback lets the reset run before ParseParams has created the lists, when
            // they are still null, by looping over an empty sequence instead.
            foreach (TimeIntervalBH804Record tmpRecord in ReadCardValidataList ?? Enumerable.Empty<TimeIntervalBH804Record>())
            {
                foreach (var tmpItem in tmpRecord.Items)
                {
                    // Each item is cast to ValidataTimeIntervalRecord so that its Mode can be set.
                    // The begin and end times are set through the base item type.
                    var tmpValidataInfo = tmpItem as ValidataTimeIntervalRecord;
                    tmpValidataInfo.Mode = ReadCardValidataMode.ReadCardAndPwd;
                    tmpItem.BeginTime = TimeSpan.Zero;
                    tmpItem.EndTime = TimeSpan.Zero;
                }
                // After all items are zeroed, the first item of each weekday record is
                // additionally reset by its own Reset method.
                tmpRecord.Items[0].Reset();
            }
            // Zeroes the start and end times of every item in every record, then resets each
            // record's first item, mirroring the read-card loop above.
            foreach (TimeIntervalBH804RecordV2 tmpRecord in OutputDoorSwitchList ?? Enumerable.Empty<TimeIntervalBH804RecordV2>())
            {
                foreach (ItemTimeRecord tmpItem in tmpRecord.Items)
                {
                    tmpItem.StartTime = TimeSpan.Zero;
                    tmpItem.EndTime = TimeSpan.Zero;
                }
                tmpRecord.Items[0].Reset();
            }
            foreach (TimeIntervalBH804RecordV2 tmpRecord in DoorSensorAlarmList ?? Enumerable.Empty<TimeIntervalBH804RecordV2>())
            {
                foreach (var tmpItem in tmpRecord.Items)
                {
                    tmpItem.StartTime = TimeSpan.Zero;
                    tmpItem.EndTime = TimeSpan.Zero;
                }
                tmpRecord.Items[0].Reset();
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key302));
        }

        private void btnAllDownload_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key361), MessageBoxButtons.OKCancel, dialogResult =>
            {
            });
        }
        #endregion

        #region 功能配置
        /// <summary>
        /// Re-applies expander visibility whenever the shared config raises ConfigChanged.
        /// </summary>
        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            FunctionConfig();
        }

        /// <summary>
        /// Scans the shared function list for the entry whose DoorTypeID equals this control's
        /// TreeType. It uses that entry's items to show checked expanders and collapse unchecked
        /// ones.
        /// </summary>
        private void FunctionConfig()
        {
            var tmpFunctionInfo = DeviceFunctionConfig.Single.FuncList;

            foreach (var funcInfo in tmpFunctionInfo)
            {
                // Only the first entry with a matching DoorTypeID is applied, because the loop
                // breaks after handling it. If no entry matches, every expander keeps its current
                // visibility.
                if (funcInfo.DoorTypeID == (int)TreeType)
                {
                    var tmpDeviceFuncItem = funcInfo.DoorFuncItems.ToList();
                    tmpDeviceFuncItem.ForEach(delegate (FuncItemInfo c)
                    {
                        if (ExpanderDic.ContainsKey(c.Tag))
                        {
                            // Items whose Tag has no expander in ExpanderDic are skipped.
                            // Expanders with no item in the entry are left as they are.
                            ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                        }
                    });
                    break;
                }
            }
        }
        #endregion

        #region 上传、下载功能
        /// <summary>
        /// Uploads the device-parameter group. processAction wraps one door's upload and reports a
        /// single YKTResultCode. The code after it either runs processAction for the focused door
        /// after a confirmation or hands it to the batch dialog.
        /// </summary>
        private void UploadDeviceParamsAction(Action callback)
        {
            // The same delegate serves both the single-door path and the batch dialog, which
            // supplies its own device and door for each target.
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                // The clone carries the current form values. Copying ID, Tag and Childs from the
                // passed door makes it stand for that target, so in batch mode the same settings
                // reach every selected door under each door's own identity.
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                // Uses the overload whose callback also gets a result object, because this
                // command's success is judged per sub-item below.
                YKTCmdHelper.Cmd0x8040016(8405014, device, tmpDoor, (resultCode, resultObj) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        if (resultObj != null)
                        {
                            // resultObj is expected to map sub-item keys to result codes. Only the
                            // codes are inspected and the keys are ignored.
                            Dictionary<int, YKTResultCode> result = resultObj as Dictionary<int, YKTResultCode>;
                            // The controller answers with one result code per sub-item. Any single
                            // error turns the whole upload into ParamsError.
                            int tmpCount = result.Values.Count(c => YKTResultCodeHelper.IsError(c));
                            // For example, a map holding three OK codes gives a count of 0 and
                            // reports OK, while a map with one error code among them gives a count
                            // of 1 and reports ParamsError.
                            if (tmpCount == 0)
                            {
                                resultAction.Invoke(YKTResultCode.OK);
                            }
                            else
                            {
                                resultAction.Invoke(YKTResultCode.ParamsError);
                            }
                        }
                        else
                        {
                            resultAction.Invoke(YKTResultCode.ParamsError);
                        }
                    }
                    else
                    {
                        // On a failed command this branch shows a message and then passes the
                        // code to resultAction.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key362), LanguageManager.GetString(resultCode)));
                        resultAction.Invoke(resultCode);
                    }
                });
            });

            // When Mode is anything other than Normal, the focused door is uploaded after a
            // confirmation. When Mode is Normal, the batch dialog is opened with processAction.
            if (Mode != TreeMode.Normal)
            {
                // The confirmation callback runs the upload only on OK. Every other dialog result
                // just calls callback and stops.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key363), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // Device and Door are read from the focused node when the dialog closes,
                        // not when the handler started. If focus moved in between, the new focus
                        // is used.
                        if (Device != null && Door != null)
                        {
                            // This clone becomes the door argument of processAction, which clones
                            // the focused door again and copies only ID, Tag and Childs from this
                            // one.
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                // callback is called before the result message appears, so the
                                // caller regains control even while the message dialog is still
                                // open.
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key364)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key365)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                // On the batch path callback is called before the dialog opens. Results of the
                // batch run reach only the dialog through processAction and are not reported back
                // here.
                callback();
                // ShowDialog blocks until the batch dialog closes. The dialog decides which
                // devices and doors processAction runs for.
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the device-parameter group for the focused door after a confirmation, then
        /// loads the returned door into the form.
        /// </summary>
        private void DownloadDeviceParamsAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key367), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        // Passes the focused door itself, not a clone. The returned resultObj is a
                        // separate door object that ParseParams and FillParams then work on.
                        YKTCmdHelper.Cmd0x8040017(8405015, Device, Door, (resultCode, resultObj) =>
                        {
                            // callback runs first in every outcome of the command, before any
                            // message is shown.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    // ParseParams loads the downloaded values into the form, then
                                    // FillParams writes the form back onto the downloaded door and
                                    // passes it to Cmd0x0005. Swapping the two would overwrite the
                                    // downloaded values with the old form state.
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key368)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key369)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key370), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        // With no focused door or parent device the command is not issued. The
                        // user only gets the same message that every handler here uses for this
                        // case.
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 读卡授权时段
        /// <summary>
        /// Uploads the read-card validity periods. It follows the device-parameter upload flow, but
        /// the command result is passed through unchanged, with no per-item folding.
        /// </summary>
        private void UploadReadCardValidaAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                // The single-argument callback overload gives only a result code, which is
                // forwarded as is to resultAction.
                YKTCmdHelper.Cmd0x8040016(8405016, device, tmpDoor, resultCode => { resultAction.Invoke(resultCode); });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key371), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key372)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key373), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the read-card validity periods with the same confirm, fetch, ParseParams,
        /// FillParams sequence as the device-parameter download.
        /// </summary>
        private void DownloadReadCardValidaAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key374), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405017, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key375)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key376)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key377), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 门磁设备工作方式
        /// <summary>
        /// Uploads the door work mode. The command issued depends on SelectedOpenDoorMode, which is
        /// read from this control each time processAction runs, so every batch target follows the
        /// form's mode rather than the target door's own value.
        /// </summary>
        private void UploadDoorWorkTypeAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor newDoor = GetCloneDoor();
                newDoor.ID = door.ID;
                newDoor.Tag = door.Tag;
                newDoor.Childs = door.Childs;
                
                // The command depends on the open-door mode. FirstCard sends 8405035 first and
                // sends 8405018 only if that succeeds. MutilCard uses its own command. Every
                // other mode sends 8405018 alone.
                switch (this.SelectedOpenDoorMode)
                {
                    // FirstCard chains two commands on the same clone. If the first fails, its
                    // code is reported and the second is never issued.
                    case OpenDoorMode.FirstCard:
                        YKTCmdHelper.Cmd0x8040016(8405035, device, newDoor, resultCode =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                YKTCmdHelper.Cmd0x8040016(8405018, device, newDoor, resultCode2 =>
                                {
                                    // FillParams runs again on the clone after the second command
                                    // returns, writing the form values onto it and passing it to
                                    // Cmd0x0005 with no result callback.
                                    FillParams(newDoor);
                                    resultAction.Invoke(resultCode2);
                                });
                            }
                            else
                            {
                                resultAction.Invoke(resultCode);
                            }
                        });
                        break;
                    case OpenDoorMode.MutilCard:
                        // MutilCard uses a dedicated helper that takes no numeric code. On success
                        // the clone is refilled from the form the same way as in the other
                        // branches.
                        YKTCmdHelper.Cmd0x804002C(device, newDoor, resultCode => {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                FillParams(newDoor);
                            }
                            resultAction.Invoke(resultCode);
                        });
                        break;
                    default:
                        YKTCmdHelper.Cmd0x8040016(8405018, device, newDoor, resultCode =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                FillParams(newDoor);
                            }
                            resultAction.Invoke(resultCode);
                        });
                        break;
                }
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key378), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key379)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key380), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the door work mode with Cmd0x804002D, which takes no numeric code, and then
        /// loads the result with ParseParams and FillParams like the other downloads.
        /// </summary>
        private void DownloadDoorWorkTypeAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key381), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x804002D(Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key382)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key383)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key384), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 门磁联动
        /// <summary>
        /// Uploads the door-linkage settings with code 8405020, following the same confirm-or-batch
        /// flow and passing the command result through unchanged.
        /// </summary>
        private void UploadInterlockDoorAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                //上传互锁门逻辑
                YKTCmdHelper.Cmd0x8040016(8405020, device, tmpDoor, resultCode => { resultAction.Invoke(resultCode); });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key385), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key386)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key387), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the door-linkage settings with code 8405021 and loads the returned door into
        /// the form, then back onto that door.
        /// </summary>
        private void DownloadInterlockDoorAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key388), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405021, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key389)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key390)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key391), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 门外开关
        /// <summary>
        /// Uploads the outside-switch settings with code 8405022. The result code is forwarded
        /// unchanged to the single-door message or to the batch dialog.
        /// </summary>
        private void UploadOutDoorSwitchAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                var tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                YKTCmdHelper.Cmd0x8040016(8405022, device, tmpDoor, resultCode => { resultAction.Invoke(resultCode); });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key392), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key393)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key394), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the outside-switch settings with code 8405023 through the shared confirm,
        /// fetch, parse and fill sequence.
        /// </summary>
        private void DownloadOutDoorSwitchAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key395), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405023, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key396)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key397)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key398), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 门磁感应
        /// <summary>
        /// Uploads the door-sensor settings with code 8405024 using the same clone-and-retarget
        /// delegate as the other groups.
        /// </summary>
        private void UploadDoorSemsorAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                YKTCmdHelper.Cmd0x8040016(8405024, device, tmpDoor, resultCode => { resultAction.Invoke(resultCode); });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key399), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key400)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key401), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the door-sensor settings with code 8405025 and refreshes the form from the
        /// returned door.
        /// </summary>
        private void DownloadDoorSemsorAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key402), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405025, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key403)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key404)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key405), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 多卡组合开门
        /// <summary>
        /// Uploads the multi-card open-door settings with code 8405026. The delegate clones the
        /// form state and retargets the clone like every other upload here.
        /// </summary>
        private void UploadMutilCardOpenDoorAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                YKTCmdHelper.Cmd0x8040016(8405026, device, tmpDoor, resultCode => { resultAction.Invoke(resultCode); });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key406), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key407)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key408), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the multi-card open-door settings with code 8405027. After ParseParams, the
        /// multi-card groups are rebuilt from the returned card numbers.
        /// </summary>
        private void DownloadMutilCardOpenDoorAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key409), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405027, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key410)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key411)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key412), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        #region 其他参数
        /// <summary>
        /// Uploads the remaining door parameters with code 8405028. processAction reduces the
        /// command result and its per-item codes to either OK or ParamsError.
        /// </summary>
        private void UploadOtherParamsAction(Action callback)
        {
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor tmpDoor = GetCloneDoor();
                tmpDoor.ID = door.ID;
                tmpDoor.Tag = door.Tag;
                tmpDoor.Childs = door.Childs;
                // Per-item results are folded as in the device-parameter upload. A failed command
                // is reported as ParamsError instead of its own code.
                YKTCmdHelper.Cmd0x8040016(8405028, device, tmpDoor, (resultCode, resultObj) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        if (resultObj != null)
                        {
                            Dictionary<int, YKTResultCode> result = resultObj as Dictionary<int, YKTResultCode>;
                            // For example, a map of four codes with two errors gives a count of 2,
                            // which becomes ParamsError. An all-OK map gives 0, which becomes OK.
                            int tmpCount = result.Values.Count(c => YKTResultCodeHelper.IsError(c));
                            if (tmpCount == 0)
                            {
                                resultAction.Invoke(YKTResultCode.OK);
                            }
                            else
                            {
                                resultAction.Invoke(YKTResultCode.ParamsError);
                            }
                        }
                        else
                        {
                            resultAction.Invoke(YKTResultCode.ParamsError);
                        }
                    }
                    else
                    {
                        // Unlike the device-parameter upload, a failed command shows no message at
                        // this level. Only the ParamsError code goes back to the caller.
                        resultAction.Invoke(YKTResultCode.ParamsError);
                    }
                });
            });

            if (Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key413), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        if (Device != null && Door != null)
                        {
                            var tmpDoor = GetCloneDoor();
                            processAction(Device, tmpDoor, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key414)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key415)));
                                }
                            });
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                        }
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Downloads the remaining door parameters with code 8405029 and loads them into the form
        /// like the other downloads.
        /// </summary>
        private void DownloadOtherParamsAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key416), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (Device != null && Door != null)
                    {
                        YKTCmdHelper.Cmd0x8040017(8405029, Device, Door, (resultCode, resultObj) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    ParseParams(resultObj);
                                    FillParams(resultObj);
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key417)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key418)));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key419), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    }
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion

        /// <summary>
        /// One handler serves all setting buttons. The button's Tag (1–7) selects the command ID,
        /// and any other Tag reports ParamsError without sending anything.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Built fresh on each click. It reads the clicked button from sender when it runs, so
            // in batch mode every target door gets the command chosen by that button.
            Action<MJNetDevice, Door, Action<YKTResultCode>> processAction = new Action<MJNetDevice, Door, Action<YKTResultCode>>((device, door, resultAction) =>
            {
                BHCommDoor newDoor = GetCloneDoor();
                newDoor.ID = door.ID;
                newDoor.Tag = door.Tag;
                newDoor.Childs = door.Childs;
                int tmpCmdID = 0;
                int tmpCurrentNode = 0;
                // Convert.ToInt32 returns 0 for a null Tag, which falls to the default case. For
                // example, a Tag of "3" selects 8405032 and a Tag of "5" selects 8405035.
                tmpCurrentNode = Convert.ToInt32((sender as PathButton).Tag);
                switch (tmpCurrentNode)
                {
                    case 1:
                        tmpCmdID = 8405030;
                        break;
                    case 2:
                        tmpCmdID = 8405031;
                        break;
                    case 3:
                        tmpCmdID = 8405032;
                        break;
                    case 4:
                        tmpCmdID = 8405033;
                        break;
                    case 5:
                        tmpCmdID = 8405035;
                        break;
                    case 6:
                        tmpCmdID = 8405036;
                        break;
                    case 7:
                        tmpCmdID = 8405037;
                        break;
                    default:
                        break;
                }
                // Only a mapped Tag issues a command. On success the clone is refilled from the
                // form and passed to Cmd0x0005 before the code is reported.
                if (tmpCmdID != 0)
                {
                    YKTCmdHelper.Cmd0x8040016(tmpCmdID, device, newDoor, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(newDoor);
                        }
                        resultAction(resultCode);
                    });
                }
                else
                {
                    resultAction(YKTResultCode.ParamsError);
                }

            });

            // Unlike the expander uploads, the single-door path shows no confirmation and issues
            // the command as soon as the button is clicked.
            if (Mode != TreeMode.Normal)
            {
                // GetCloneDoor returns null when no BHCommDoor is focused, and that case is the
                // only check made before the command.
                var tmpDoor = GetCloneDoor();
                if (tmpDoor == null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key366));
                    return;
                }
                // Device is passed as read at this moment from the focused node's parent. The
                // handler has no callback to release, so only the result message follows.
                processAction(Device, tmpDoor, resultCode =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
						MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                    }
                    else
                    {
						MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                    }
                });
            }
            else
            {
                // The batch dialog drives processAction for each door it selects and collects the
                // results itself.
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog();
            }
        }
        #endregion

        #region 更换设备时设置界面参数
        /// <summary>
        /// Copies every form value onto door, then converts the bound lists into the door's stored
        /// list fields, and finally hands the door to Cmd0x0005. resultAction, when given, receives
        /// the code from that call. A null door returns at once and resultAction is never called.
        /// </summary>
        private void FillParams(BHCommDoor door, bool saveToDataBase = true, Action<YKTResultCode> resultAction = null)
        {
            if (door == null)
            {
                return;
            }

            //读卡类型
            door.ReadCardType = (int)this.SelectedReadCardType;
            //继电器输出类型
            door.RelayOutputType = (int)this.SelectedRelayOutputType;
            //开门持续时间
            door.OpenDoorSecond = this.OpenDoorSecond;
            //启动非法刷卡报警
            door.UseIllegalCardReadAlarm = this.UseIllegalCardReadAlarm;
            //防潜回
            door.UseFQH = this.UseFQH;
            door.UseSoundMsg = UseSoundMsg;
            door.UseTogetherReadCardOpenDoor = UseTogetherReadCardOpenDoor;
            door.UseKeyboardManager = UseKeyboardManager;
            //门工作方式
            door.UseDoorWorkMode = this.UseDoorWorkMode;
            // Enum selections are stored on the door as their int values. ParseParams casts them
            // back, so an int the enum does not define still round-trips unchanged.
            door.OpenDoorMode = (int)this.SelectedOpenDoorMode;
            door.NormallyOpenMode = (int)this.SelectedNormallyOpenMode;
            //定时常关门
            door.UseTimingLockedDoor = this.UseTimingLockedDoor;
            //门磁开关信号
            door.UseOutputDoorSwitch = this.UseOutputDoorSwitch;
            door.UseNormallyOpen = this.UseNormallyOpen;
            //门磁传感器报警
            door.UseDoorSensorAlarm = this.UseDoorSensorAlarm;
            //刷卡开门
            door.UseRepeatCardInterval = this.UseRepeatCardInterval;
            door.CheckMode = (int)this.SelectedCheckMode;
            door.UseDuressAlarmPassword = this.UseDuressAlarmPassword;
            door.DuressPasswrod = this.DuressPasswrod;
            door.DuressAlarmMode = (int)this.SelectedAlarmMode;
            door.UseOpenDoorTimeout = this.UseOpenDoorTimeout;
            door.TimeoutSecond = TimeoutSecond;
            door.RelayOutputTypeV2 = (int)SelectedRelayOutputTypeV2;
            door.UseFullCardDoor = this.UseFullCardDoor;
            //自动注册
            door.UseAutoRegister = this.UseAutoRegister;
            door.UseAutoRegisterOrder = (int)this.SelectedAutoRegisterOrder;
            door.ManagerPassword = this.ManagerPassword;
            door.FirstCardMode1 = (int)this.SelectedFirstCardMode1;
            door.FirstCardMode2 = (int)this.SelectedFirstCardMode2;
            door.BrushCardMode = (int)this.SelectedBrushCardMode;
            door.FQHCheck = (int)this.SelectedFQHCheck;
            // The valid mode is written before the count fields below, which depend on whether it
            // is CountValid.
            door.OpenDoorValidMode = (int)this.SelectedOpenDoorValidMode;
            // In CountValid mode the A count field carries the assemble count. The separate
            // BrushCardCountToA value is not used then.
            if (this.SelectedOpenDoorValidMode == OpenDoorValidMode.CountValid)
            {
                door.BrushCardCountToA = this.BrushCardCountToAssemble;
            }
            else
            {
                door.BrushCardCountToA = this.BrushCardCountToA;
            }
            door.BrushCardCountToB = this.BrushCardCountToB;
            door.GroupType = (int)this.SelectedGroupType;
            door.GroupNumber = this.GroupNumber;
            


            // The lists are read through ToList, so they must already have been created by
            // ParseParams. The read-card list is converted with zero-length periods dropped, and
            // the four V2 lists go through ConvertToForUpload.
            if (saveToDataBase)
            {
                door.ReadCardValidataTimeList = ConvertTo(ReadCardValidataList.ToList(), true);//读卡有效授权时间
                door.DoorWorkModeTimeList = ConvertToForUpload(DoorWorkModeList.ToList());//门工作方式
                door.TimingLockedDoorTimeList = ConvertToForUpload(TimingLockedDoorList.ToList());//定时常关门
                door.OutputDoorSwitchTimeList = ConvertToForUpload(OutputDoorSwitchList.ToList());//输出门磁开关信号
                door.DoorSensorAlarmTimeList = ConvertToForUpload(DoorSensorAlarmList.ToList());//门磁传感器报警

                // Multi-card groups become one entry per group with at least one parseable card
                // number. The A/B groups additionally keep their GroupType.
                door.MutilCardOpenDoorInfoList = ConvertTo(MutiCardGroupList.ToList());//多卡组合开门
                door.MutilCardOpenDoorInfoByABList = ConvertToV2(ABMutiCardGroupList.ToList());//多卡组合开门
            }
            else
            {
                door.ReadCardValidataTimeList = ConvertTo(ReadCardValidataList.ToList(), true);//读卡有效授权时间
                door.DoorWorkModeTimeList = ConvertToForUpload(DoorWorkModeList.ToList());//门工作方式
                door.TimingLockedDoorTimeList = ConvertToForUpload(TimingLockedDoorList.ToList());//定时常关门
                door.OutputDoorSwitchTimeList = ConvertToForUpload(OutputDoorSwitchList.ToList());//输出门磁开关信号
                door.DoorSensorAlarmTimeList = ConvertToForUpload(DoorSensorAlarmList.ToList());//门磁传感器报警

                door.MutilCardOpenDoorInfoList = ConvertTo(MutiCardGroupList.ToList());//多卡组合开门
                door.MutilCardOpenDoorInfoByABList = ConvertToV2(ABMutiCardGroupList.ToList());//多卡组合开门
            }
            // The door is passed as the last argument, after the callback. The callback ignores
            // the returned object and forwards only the result code.
            YKTCmdHelper.Cmd0x0005(new Action<BaseObject, YKTResultCode>((newObject, resultCode) =>
            {
                if (resultAction != null)
                {
                    resultAction(resultCode);
                }
            }), door);
        }

        /// <summary>
        /// Rebuilds every bound list as a fresh empty structure, then copies the door's scalar
        /// settings into the dependency properties, and finally fills the matching list items from
        /// the door's stored lists. A null door returns before anything changes.
        /// </summary>
        private void ParseParams(BHCommDoor door)
        {
            if (door == null)
            {
                return;
            }
            //初始化列表默认值
            ReadCardValidataList = TimeIntervalBH804Record.CreateValidataEmptyList();//读卡有效授权时间
            DoorWorkModeList = TimeIntervalBH804RecordV2.Create();//门工作方式
            TimingLockedDoorList = TimeIntervalBH804RecordV2.Create();//定时常关门
            OutputDoorSwitchList = TimeIntervalBH804RecordV2.Create();//输出门磁开关信号
            DoorSensorAlarmList = TimeIntervalBH804RecordV2.Create();//门磁传感器报警
            // Replacing the collections rather than clearing them gives bindings a new object and
            // drops any items left from the previous door.
            MutiCardGroupList = MultiCardGroupRecord.CreateEmptyList(10, LanguageManager.GetString(CommKey.Comm_Key1008), "组");//多卡组合开门
            // A and B each get five empty groups. Only the B call passes GroupType.GroupB, and A's
            // groups take the type CreateEmptyList gives when none is passed.
            List<MultiCardGroupRecord> A = MultiCardGroupRecord.CreateEmptyList(5, "A", "组").ToList();//A门刷卡
            List<MultiCardGroupRecord> B = MultiCardGroupRecord.CreateEmptyList(5, "B", "组", GroupType.GroupB).ToList();//B门刷卡
            // The combined list keeps all A groups first and then all B groups, which is the order
            // ConvertToV2 later walks.
            A.AddRange(B);
            ABMutiCardGroupList = new ObservableCollection<MultiCardGroupRecord>(A);

            // Copies stored periods into the prepared records by matching Order to a record and
            // then Week to an item. These are the same two fields that ConvertToForUpload writes.
            // Stored entries with no matching record or item are skipped without error.
            Action<List<BLTimeIntervalInfo>, ObservableCollection<TimeIntervalBH804RecordV2>> Parse = new Action<List<BLTimeIntervalInfo>, ObservableCollection<TimeIntervalBH804RecordV2>>((source, target) =>
            {
                foreach (var item in source)
                {
                    var tmpInfo = target.ToList().Find(c => c.Order == item.Order);
                    if (tmpInfo != null)
                    {
                        ItemTimeRecord tmpRecord = tmpInfo.Items.ToList().Find(c => c.Week == item.Week);
                        if (tmpRecord != null)
                        {
                            tmpRecord.StartTime = item.StartTime;
                            tmpRecord.EndTime = item.EndTime;
                        }
                    }
                }
            });
            // The scalar copies run after the lists are rebuilt. Any property callback that fires
            // here therefore sees the new collections.
            SelectedReadCardType = (ReadCardType)door.ReadCardType;
            SelectedRelayOutputType = (RelayOutputType)door.RelayOutputType;
            OpenDoorSecond = door.OpenDoorSecond;
            UseIllegalCardReadAlarm = door.UseIllegalCardReadAlarm;
            UseFQH = door.UseFQH;
            UseSoundMsg = door.UseSoundMsg;
            UseTogetherReadCardOpenDoor = door.UseTogetherReadCardOpenDoor;
            UseKeyboardManager = door.UseKeyboardManager;
            UseDoorWorkMode = door.UseDoorWorkMode;
            // Setting this may force SelectedOpenDoorValidMode to Enabled through its change
            // callback. The assignment further down then restores the door's own valid mode.
            SelectedOpenDoorMode = (OpenDoorMode)door.OpenDoorMode;
            SelectedNormallyOpenMode = (NormallyOpenMode)door.NormallyOpenMode;
            UseTimingLockedDoor = door.UseTimingLockedDoor;
            UseOutputDoorSwitch = door.UseOutputDoorSwitch;
            UseNormallyOpen = door.UseNormallyOpen;
            UseDoorSensorAlarm = door.UseDoorSensorAlarm;
            UseRepeatCardInterval = door.UseRepeatCardInterval;
            SelectedCheckMode = (CheckMode)door.CheckMode;
            UseDuressAlarmPassword = door.UseDuressAlarmPassword;
            DuressPasswrod = door.DuressPasswrod;
            SelectedAlarmMode = (AlarmMode)door.DuressAlarmMode;
            UseOpenDoorTimeout = door.UseOpenDoorTimeout;
            TimeoutSecond = door.TimeoutSecond;
            
            SelectedRelayOutputTypeV2 = (RelayOutputTypeV2)door.RelayOutputTypeV2;
            UseFullCardDoor = door.UseFullCardDoor;
            //自动注册
            UseAutoRegister = door.UseAutoRegister;
            SelectedAutoRegisterOrder = (TimeIntervalGroup)door.UseAutoRegisterOrder;
            ManagerPassword = door.ManagerPassword;
            SelectedFirstCardMode1 = (FirstCardMode1)door.FirstCardMode1;
            SelectedFirstCardMode2 = (FirstCardMode2)door.FirstCardMode2;
            SelectedBrushCardMode = (BrushCardMode)door.BrushCardMode;
            SelectedFQHCheck = (FQHCheck)door.FQHCheck;
            SelectedOpenDoorValidMode = (OpenDoorValidMode)door.OpenDoorValidMode;
            // In CountValid mode the A count field carries the assemble count, as FillParams sends it.
            if (SelectedOpenDoorValidMode == OpenDoorValidMode.CountValid)
            {
                BrushCardCountToAssemble = door.BrushCardCountToA;
            }
            else
            {
                BrushCardCountToA = door.BrushCardCountToA;
            }
            BrushCardCountToB = door.BrushCardCountToB;
            SelectedGroupType = (GroupType)door.GroupType;
            GroupNumber = door.GroupNumber;

            // Each stored entry is matched to a weekday record by Week and then to an item by
            // Order. Entries whose item is missing or is not a ValidataTimeIntervalRecord are
            // skipped.
            foreach (var item in door.ReadCardValidataTimeList)
            {
                var tmpRecord = ReadCardValidataList.ToList().Find(c => c.DayWeek == item.Week) ;
                var findObj = tmpRecord.Items.ToList().Find(c=>c.Order == item.Order);
                if(findObj!=null && findObj is ValidataTimeIntervalRecord)
                {
                    var tmpValiqataRecord = findObj as ValidataTimeIntervalRecord;
                    tmpValiqataRecord.BeginTime = item.StartTime;
                    tmpValiqataRecord.EndTime = item.EndTime;
                    // The stored int Mode is cast back to ReadCardValidataMode, the reverse of the
                    // int cast in ConvertTo.
                    tmpValiqataRecord.Mode = (ReadCardValidataMode)item.Mode;
                }
                
            }

            // The four time lists share the Parse helper because they all use the
            // TimeIntervalBH804RecordV2 layout.
            Parse(door.DoorWorkModeTimeList, DoorWorkModeList);
            Parse(door.TimingLockedDoorTimeList, TimingLockedDoorList);
            Parse(door.OutputDoorSwitchTimeList, OutputDoorSwitchList);
            Parse(door.DoorSensorAlarmTimeList, DoorSensorAlarmList);
            // Each stored group is matched by GroupNum to one of the ten empty groups created
            // above. Its mode and card entries are then added, and groups with no match are
            // dropped.
            foreach (var item in door.MutilCardOpenDoorInfoList)
            {
                var findObj = MutiCardGroupList.ToList().Find(c => c.GroupNum == item.GroupNum);
                if (findObj != null)
                {
                    findObj.SelectedMode = (MutilCardMode)item.Mode;
                    item.CardNoList.ForEach(c => {
                        // A card number of 0 is skipped. For example, a stored list [0, 1001] adds
                        // a single entry for card 1001.
                        if (c != 0)
                        {
                            // The card number is looked up in the personnel tree. A bound person
                            // fills the full entry, otherwise the entry carries only the card
                            // number as text.
                            var tmpNode = PersonnelTreeHelper.Single.GetBindingPersonnel(c.ToString());
                            BasePersonnelInfo tmpInfo = new BasePersonnelInfo();
                            if(tmpNode != null && tmpNode.ObjectInfo!=null)
                            {
                                tmpInfo.Init(tmpNode.ObjectInfo as Personnel);
                            }
                            else
                            {
                                tmpInfo.CardNo = c.ToString();
                            }
                            findObj.Items.Add(tmpInfo);
                        }
                        
                    }); 
                }
            }

            foreach (var item in door.MutilCardOpenDoorInfoByABList)
            {
                // Matching needs both GroupNum and GroupType, because the A and B halves are built
                // by identical CreateEmptyList calls and GroupNum alone may repeat between them.
                var findObj = ABMutiCardGroupList.ToList().Find(c => c.GroupNum == item.GroupNum && (int)c.GroupType == item.GroupType);
                if (findObj != null)
                {
                    item.CardNoList.ForEach(c => {
                        if (c != 0)
                        {
                            var tmpNode = PersonnelTreeHelper.Single.GetBindingPersonnel(c.ToString());
                            BasePersonnelInfo tmpInfo = new BasePersonnelInfo();
                            if (tmpNode != null && tmpNode.ObjectInfo != null)
                            {
                                tmpInfo.Init(tmpNode.ObjectInfo as Personnel);
                            }
                            else
                            {
                                tmpInfo.CardNo = c.ToString();
                            }
                            findObj.Items.Add(tmpInfo);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Returns a clone of the focused door with the current form values written on it, or null
        /// when no BHCommDoor is focused. Each call also runs FillParams, so the Cmd0x0005 step
        /// runs once per clone.
        /// </summary>
        private BHCommDoor GetCloneDoor()
        {
            BHCommDoor tmpDoor = null;
            if (Door != null)
            {
                tmpDoor = BaseObject.Clone<BHCommDoor>(Door);
                // saveToDataBase is false and no resultAction is given, so nothing observes the
                // Cmd0x0005 result for the clone.
                FillParams(tmpDoor, false);
            }
            return tmpDoor;
        }

        #region 转换
        /// <summary>
        /// Flattens the weekday records into one list in record order. A null input list yields an
        /// empty list rather than null.
        /// </summary>
        private List<ReadCardValidataTimeIntervalInfo> ConvertTo(List<TimeIntervalBH804Record> recordList, bool saveToDataBase = true)
        {
            List<ReadCardValidataTimeIntervalInfo> infoList = new List<ReadCardValidataTimeIntervalInfo>();
            if (recordList != null)
            {
                recordList.ForEach(c => infoList.AddRange(ConvertTo(c, saveToDataBase)));
            }
            return infoList;
        }

        /// <summary>
        /// Turns one weekday record's items into entries that carry the item's Order, the record's
        /// DayWeek and the item's Mode. When saveToDataBase is true, items whose start and end are
        /// both midnight are dropped.
        /// </summary>
        private List<ReadCardValidataTimeIntervalInfo> ConvertTo(TimeIntervalBH804Record record, bool saveToDataBase = true)
        {
            TimeSpan tmpMinTime = new TimeSpan(0, 0, 0);
            List<ReadCardValidataTimeIntervalInfo> infoList = new List<ReadCardValidataTimeIntervalInfo>();

            foreach (var item in record.Items)
            {
                ReadCardValidataTimeIntervalInfo tmpInfo = new ReadCardValidataTimeIntervalInfo();
                ValidataTimeIntervalRecord tmpRecord = item as ValidataTimeIntervalRecord;
                tmpInfo.StartTime = item.BeginTime;
                tmpInfo.EndTime = item.EndTime;
                if (saveToDataBase)
                {
                    // For example, 00:00–00:00 is dropped, while 00:00–08:00 and 08:00–00:00 are
                    // both kept, because only one of the two times needs to be nonzero.
                    if (tmpInfo.StartTime != tmpMinTime || tmpInfo.EndTime != tmpMinTime)
                    {
                        tmpInfo.Order = item.Order;
                        tmpInfo.Week = record.DayWeek;
                        tmpInfo.Mode = (int)tmpRecord.Mode;
                        infoList.Add(tmpInfo);
                    }
                }
                else
                {
                    tmpInfo.Order = item.Order;
                    tmpInfo.Week = record.DayWeek;
                    tmpInfo.Mode = (int)tmpRecord.Mode;
                    infoList.Add(tmpInfo);
                }


            }
            return infoList;
        }

        /// <summary>
        /// Flattens V2 records through the single-record overload. A null list gives an empty
        /// result.
        /// </summary>
        private List<BLTimeIntervalInfo> ConvertToV2(List<TimeIntervalBH804RecordV2> recordList, bool saveToDataBase = true)
        {
            List<BLTimeIntervalInfo> tmpList = new List<BLTimeIntervalInfo>();
            if (recordList != null)
            {
                recordList.ForEach(c => tmpList.AddRange(ConvertToV2(c, saveToDataBase)));
            }
            return tmpList;
        }

        /// <summary>
        /// Each item becomes an entry that takes Order from the record and Week from the item. With
        /// saveToDataBase true, an all-zero period is left out, as in the read-card conversion.
        /// </summary>
        private List<BLTimeIntervalInfo> ConvertToV2(TimeIntervalBH804RecordV2 record, bool saveToDataBase = true)
        {
            TimeSpan tmpMinTime = new TimeSpan(0, 0, 0);
            List<BLTimeIntervalInfo> infoList = new List<BLTimeIntervalInfo>();
            foreach (var item in record.Items)
            {
                BLTimeIntervalInfo info = new BLTimeIntervalInfo();
                info.StartTime = item.StartTime;
                info.EndTime = item.EndTime;
                info.Order = record.Order;
                info.Week = item.Week;
                if (saveToDataBase)
                {
                    if (info.StartTime != tmpMinTime || info.EndTime != tmpMinTime)
                    {
                        infoList.Add(info);
                    }
                }
                else
                {
                    infoList.Add(info);
                }
            }
            return infoList;
        }

        /// <summary>
        /// Emits the eight records item by item across records: item 0 of records 1 to 8, then item
        /// 1 of records 1 to 8, and so on, for 56 entries in all. Unlike ConvertToV2, zero periods
        /// are kept.
        /// </summary>
        private List<BLTimeIntervalInfo> ConvertToForUpload(List<TimeIntervalBH804RecordV2> timeInfoList)
        {
            //计算映射关系
            //0,7,14,21,28,35,42,1,8,15,22,29,36,43,2,9,16......点击保存的时候
            List<BLTimeIntervalInfo> intervalList = new List<BLTimeIntervalInfo>();
            // Any list that is null or not exactly 8 records long produces an empty result. Each
            // record must hold at least seven items.
            if (timeInfoList != null && timeInfoList.Count == 8)
            {
                int k = 0;

                //每组时间有7个，向上传递的时候，上层会按Order-1/Week-1结构进行存储，所以需要进行转换
                for (int j = 0; j < timeInfoList.Count; j++)
                {
                    // k picks the item position shared by all records in the current pass, and j
                    // walks the records.
                    var tmp = timeInfoList[j].Items[k];
                    BLTimeIntervalInfo info = new BLTimeIntervalInfo();
                    info.Week = tmp.Week;
                    // Order is the record's position plus one, so the fifth record gives Order 5.
                    // Week comes from the item itself.
                    info.Order = j + 1;
                    info.StartTime = tmp.StartTime;
                    info.EndTime = tmp.EndTime;
                    intervalList.Add(info);

                    // After the eighth record j is set to -1, which the loop's j++ turns into 0,
                    // and k moves to the next item position.
                    if (j == (timeInfoList.Count - 1))
                    {
                        j = -1;
                        k += 1;
                    }
                    // Once k reaches 7, all seven positions of all eight records are emitted (8 ×
                    // 7 = 56 entries) and the loop stops.
                    if (k == 7)
                    {
                        break;
                    }
                }
            }
            return intervalList;
        }

        /// <summary>
        /// Returns entries only when at least one group holds items. Each group is then converted
        /// on its own, and groups whose conversion returns null are left out.
        /// </summary>
        private List<BLMutilCardOpenDoorInfo> ConvertTo(List<MultiCardGroupRecord> recordList)
        {
            List<BLMutilCardOpenDoorInfo> infoList = new List<BLMutilCardOpenDoorInfo>();
            if (recordList != null)
            {
                var tmpList = recordList.FindAll(c => c.Items.Count > 0);
                if (tmpList != null && tmpList.Count > 0)
                {
                    // This walks the whole input list, not just the filtered one. Empty groups
                    // still drop out because their conversion returns null.
                    recordList.ForEach(c =>
                    {
                        var info = ConvertTo(c);
                        if (info != null)
                        {
                            infoList.Add(info);
                        }
                    });
                }
            }
            return infoList;
        }

        /// <summary>
        /// Same selection rule as the ConvertTo overload for multi-card groups, but it produces A/B
        /// entries that also carry GroupType.
        /// </summary>
        private List<BLMutilCardOpenDoorInfoByAB> ConvertToV2(List<MultiCardGroupRecord> recordList)
        {
            List<BLMutilCardOpenDoorInfoByAB> infoList = new List<BLMutilCardOpenDoorInfoByAB>();
            if (recordList != null)
            {
                var tmpList = recordList.FindAll(c => c.Items.Count > 0);
                if (tmpList != null && tmpList.Count > 0)
                {
                    recordList.ForEach(c =>
                    {
                        var info = ConvertToV2(c);
                        if (info != null)
                        {
                            infoList.Add(info);
                        }
                    });
                }
            }
            return infoList;
        }

        /// <summary>
        /// Collects the group's card numbers as uint values. Text that does not parse as a uint is
        /// skipped, and duplicates collapse through the HashSet.
        /// </summary>
        private BLMutilCardOpenDoorInfo ConvertTo(MultiCardGroupRecord record)
        {
            HashSet<uint> cardNoList = new HashSet<uint>();
            BLMutilCardOpenDoorInfo info = new BLMutilCardOpenDoorInfo();
            record.Items.ToList().ForEach(delegate (BasePersonnelInfo c) {
                uint tmpCardNo;
                // For example, items with card numbers "12", "12" and "x" yield one card number,
                // 12.
                if (uint.TryParse(c.CardNo, out tmpCardNo))
                {
                    cardNoList.Add(tmpCardNo);
                }
            });
            // A group with no parseable card number returns null and adds no entry, even when it
            // has items.
            if (cardNoList.Count > 0)
            {
                info.GroupNum = record.GroupNum;
                info.Mode = (int)record.SelectedMode;
                info.CardNoList = cardNoList.ToList<uint>();
                return info;
            }
            return null;
        }

        /// <summary>
        /// Same card-number collection as ConvertTo(MultiCardGroupRecord), but the result records
        /// GroupType in place of the multi-card mode.
        /// </summary>
        private BLMutilCardOpenDoorInfoByAB ConvertToV2(MultiCardGroupRecord record)
        {
            HashSet<uint> cardNoList = new HashSet<uint>();
            BLMutilCardOpenDoorInfoByAB info = new BLMutilCardOpenDoorInfoByAB();
            record.Items.ToList().ForEach(delegate (BasePersonnelInfo c) {
                uint tmpCardNo;
                if (uint.TryParse(c.CardNo, out tmpCardNo))
                {
                    cardNoList.Add(tmpCardNo);
                }
            });
            if (cardNoList.Count > 0)
            {
                // GroupType is stored as its int value, which ParseParams compares against the A/B
                // group's cast GroupType when matching entries.
                info.GroupType = (int)record.GroupType;
                info.GroupNum = record.GroupNum;
                info.CardNoList = cardNoList.ToList<uint>();
                return info;
            }
            return null;
        }

        #endregion
        #endregion
    }
}
