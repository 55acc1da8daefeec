/*
 * Registers the WPF dependency properties that CU5816AControl's bindings read and write. It covers
 * device status readouts, on/off switches for features, option lists paired with a Selected value,
 * and collections of time-interval, holiday, keyboard, sound, password and door records. Option
 * lists hold enum keys with display strings and default to null, so a bound selector shows nothing
 * until an instance assigns a collection. TimeIntervalName is the only property with a change
 * callback. That callback writes the name into OpenDoorTimeIntervalNameDic under the current
 * SelectedTimeIntervalGroup, so the group must be selected before its name is edited. Mode is the
 * only property that binds two-way by default. The DEBUGMSG symbol defined here applies to this
 * source file alone, and C# requires a #define to come before the using directives.
 */
#define DEBUGMSG
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocols.MJCU5816A.Fast;
using Selnetix.YKT.Languages;
using Selnetix.PublicWindow;
using Selnetix.Language;
using Selnetix.YKT.Protocols.FC8800;
using Selnetix.FC8800.Struct;


namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Defaults to false, so a freshly created control is not treated as loading until code
        /// sets this flag.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// DateTime.Now is read once, when the static field initializers run. The default is
        /// therefore a fixed moment shared by every instance, not the current time whenever the
        /// property is read.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty =
        DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// As with DevDateTime, the default is the time the type was initialised. Keeping
        /// DevDateTime and SysDateTime as separate values lets the device clock and the PC clock
        /// differ.
        /// </summary>
        public static readonly DependencyProperty SysDateTimeProperty =
            DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Option lists follow one pattern: an ObservableCollection of enum value and display text,
        /// paired with a Selected property of the same enum type. The null default means each
        /// instance must supply its own collection; a non-null default collection would be a single
        /// object shared by all controls.
        /// </summary>
        public static readonly DependencyProperty SaveRecordModeListProperty =
    DependencyProperty.Register("SaveRecordModeList", typeof(ObservableCollection<KeyValuePair<SaveRecordMode, string>>),
    typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// The default must be a boxed value of exactly the registered type, here SaveRecordMode. A
        /// value of another type makes the registration throw when the type initialises.
        /// </summary>
        public static readonly DependencyProperty SelectedSaveRecordModeProperty =
            DependencyProperty.Register("SelectedSaveRecordMode", typeof(SaveRecordMode), typeof(CU5816AControl), new PropertyMetadata(SaveRecordMode.磁盘满停止记录));

        /// <summary>
        /// Keys are FireFightingAlarmType64 values, matching the type of
        /// SelectedFireFightingAlarmType below.
        /// </summary>
        public static readonly DependencyProperty FireFightingAlarmListProperty =
    DependencyProperty.Register("FireFightingAlarmList", typeof(ObservableCollection<KeyValuePair<FireFightingAlarmType64, string>>),
    typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedFireFightingAlarmTypeProperty =
            DependencyProperty.Register("SelectedFireFightingAlarmType", typeof(FireFightingAlarmType64), typeof(CU5816AControl), new PropertyMetadata(FireFightingAlarmType64.火情联动报警开门));

        /// <summary>
        /// Pairs with SelectedBanditAlarmType; the list's keys and the selected value share the
        /// BanditAlarmType enum.
        /// </summary>
        public static readonly DependencyProperty BanditAlarmTypeListProperty =
    DependencyProperty.Register("BanditAlarmTypeList", typeof(ObservableCollection<KeyValuePair<BanditAlarmType, string>>),
    typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedBanditAlarmTypeProperty =
            DependencyProperty.Register("SelectedBanditAlarmType", typeof(BanditAlarmType), typeof(CU5816AControl), new PropertyMetadata(BanditAlarmType.开门超时报警_9s));

        /// <summary>
        /// Pairs with SelectedDiscardAlarmType; both use the AlarmType enum.
        /// </summary>
        public static readonly DependencyProperty DiscardAlarmTypeListProperty =
DependencyProperty.Register("DiscardAlarmTypeList", typeof(ObservableCollection<KeyValuePair<AlarmType, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedDiscardAlarmTypeProperty =
DependencyProperty.Register("SelectedDiscardAlarmType", typeof(AlarmType), typeof(CU5816AControl), new PropertyMetadata(AlarmType.刷卡开门));

        /// <summary>
        /// Pairs with SelectedReadCardDataValidataMode. The registered names keep their spelling,
        /// and bindings must use the same string.
        /// </summary>
        public static readonly DependencyProperty ReadCardDataValidataModeListProperty =
DependencyProperty.Register("ReadCardDataValidataModeList", typeof(ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedReadCardDataValidataModeProperty =
DependencyProperty.Register("SelectedReadCardDataValidataMode", typeof(ReadCardDataValidataMode), typeof(CU5816AControl), new PropertyMetadata(ReadCardDataValidataMode.有效时单元检查和区域检查));

        /// <summary>
        /// Default 10 is a boxed int. SetValue with a value of another numeric type, such as a long
        /// or uint, throws, because dependency properties require the exact registered type.
        /// </summary>
        public static readonly DependencyProperty ReadCardTimeIntervalSecondProperty =
    DependencyProperty.Register("ReadCardTimeIntervalSecond", typeof(int), typeof(CU5816AControl), new PropertyMetadata(10));

        /// <summary>
        /// Pairs with the property registered as SelectedSoundMsgType just below.
        /// </summary>
        public static readonly DependencyProperty SoundMsgTypeListProperty =
DependencyProperty.Register("SoundMsgTypeList", typeof(ObservableCollection<KeyValuePair<SoundMsgType, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// The field is SoundMsgTypeProperty but the registered name is SelectedSoundMsgType. XAML
        /// bindings resolve the registered string, while code calling GetValue or SetValue must use
        /// this field.
        /// </summary>
        public static readonly DependencyProperty SoundMsgTypeProperty =
            DependencyProperty.Register("SelectedSoundMsgType", typeof(SoundMsgType), typeof(CU5816AControl), new PropertyMetadata(SoundMsgType.革新式));

        /// <summary>
        /// SN, IP, RunDays, FormatCount, DogResetCount, UPSState, DeviceTemperature, PowerUpTime
        /// and InputVoltage hold device status. They start empty or zero until values are written
        /// into them.
        /// </summary>
        public static readonly DependencyProperty SNProperty =
        DependencyProperty.Register("SN", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IPProperty =
        DependencyProperty.Register("IP", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RunDaysProperty =
        DependencyProperty.Register("RunDays", typeof(int), typeof(CU5816AControl), new PropertyMetadata(0));
        public static readonly DependencyProperty FormatCountProperty =
        DependencyProperty.Register("FormatCount", typeof(int), typeof(CU5816AControl), new PropertyMetadata(0));
        public static readonly DependencyProperty DogResetCountProperty =
        DependencyProperty.Register("DogResetCount", typeof(int), typeof(CU5816AControl), new PropertyMetadata(0));
        public static readonly DependencyProperty UPSStateProperty =
        DependencyProperty.Register("UPSState", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));
        /// <summary>
        /// The 0D literal makes the default a boxed double. A plain 0 would box an int and the
        /// registration would fail its type check.
        /// </summary>
        public static readonly DependencyProperty DeviceTemperatureProperty =
        DependencyProperty.Register("DeviceTemperature", typeof(double), typeof(CU5816AControl), new PropertyMetadata(0D));
        /// <summary>
        /// DateTime.MinValue stands for a power-up time that has not been filled in. It is distinct
        /// from a real timestamp, since no real reading is that early.
        /// </summary>
        public static readonly DependencyProperty PowerUpTimeProperty =
        DependencyProperty.Register("PowerUpTime", typeof(DateTime), typeof(CU5816AControl), new PropertyMetadata(DateTime.MinValue));
        /// <summary>
        /// Uses 0D for the same type-matching reason as DeviceTemperature.
        /// </summary>
        public static readonly DependencyProperty InputVoltageProperty =
DependencyProperty.Register("InputVoltage", typeof(double), typeof(CU5816AControl), new PropertyMetadata(0D));

        /// <summary>
        /// This is the only Use flag here that defaults to true, so the main-board buzzer starts
        /// enabled.
        /// </summary>
        public static readonly DependencyProperty UseMainBoardBuzzerProperty =
        DependencyProperty.Register("UseMainBoardBuzzer", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(true));

        public static readonly DependencyProperty UseCardBecomeDueRemindProperty =
        DependencyProperty.Register("UseCardBecomeDueRemind", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UseMonitorProperty =
DependencyProperty.Register("UseMonitor", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UseFireFightingAlarmProperty =
DependencyProperty.Register("UseFireFightingAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// The keys of this list are TimeIntervalGroup values, which both SelectedTimeIntervalGroup
        /// and SelectedTimeIntervalGroup2 use.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalGroupListProperty =
DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// The TimeIntervalName callback reads this value, cast to int, as its dictionary key.
        /// Changing the group alone does not touch OpenDoorTimeIntervalNameDic.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeIntervalGroupProperty =
            DependencyProperty.Register("SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(CU5816AControl), new PropertyMetadata(TimeIntervalGroup.时间段组1));

        /// <summary>
        /// This is a second, independent selection from the same TimeIntervalGroup enum with the
        /// same default. The TimeIntervalName callback does not read it.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeIntervalGroup2Property =
            DependencyProperty.Register("SelectedTimeIntervalGroup2", typeof(TimeIntervalGroup), typeof(CU5816AControl), new PropertyMetadata(TimeIntervalGroup.时间段组1));

        /// <summary>
        /// Holds TimeIntervalBH804RecordV2 entries, the same record type used by DoorWorkModeList,
        /// TimingLockedDoorList, OutputDoorSwitchList and DoorSensorAlarmList.
        /// </summary>
        public static readonly DependencyProperty OpenDoorTimeIntervalListProperty =
            DependencyProperty.Register("OpenDoorTimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty HolidayListProperty =
            DependencyProperty.Register("HolidayList", typeof(ObservableCollection<HolidayRecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty KeyboardListProperty =
            DependencyProperty.Register("KeyboardList", typeof(ObservableCollection<SwitchRecord>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseSoundMsgProperty =
            DependencyProperty.Register("UseSoundMsg", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// The default is today at the current hour with minutes and seconds zeroed, computed once
        /// at type initialisation. For example, initialisation at 14:37 gives 14:00 on that day.
        /// </summary>
        public static readonly DependencyProperty SoundMsgBeginTimeProperty =
            DependencyProperty.Register("SoundMsgBeginTime", typeof(DateTime), typeof(CU5816AControl),
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0)));

        /// <summary>
        /// This is the same truncated hour plus one day, so the default sound window spans 24
        /// hours. For the 14:37 example it ends at 14:00 the next day.
        /// </summary>
        public static readonly DependencyProperty SoundMsgEndTimeProperty =
            DependencyProperty.Register("SoundMsgEndTime", typeof(DateTime), typeof(CU5816AControl),
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddDays(1)));

        public static readonly DependencyProperty SoundRecordListProperty =
            DependencyProperty.Register("SoundRecordList", typeof(ObservableCollection<SoundRecord>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty PasswordListProperty =
            DependencyProperty.Register("PasswordList", typeof(ObservableCollection<PasswordInfo>), typeof(CU5816AControl), new PropertyMetadata(null));


        /// <summary>
        /// IP2, Port2 and Password2 are a second set of address, port and password values, separate
        /// from IP. Port2 defaults to 0 and the strings default to empty.
        /// </summary>
        public static readonly DependencyProperty IP2Property =
            DependencyProperty.Register("IP2", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty Port2Property =
            DependencyProperty.Register("Port2", typeof(int), typeof(CU5816AControl), new PropertyMetadata(0));

        public static readonly DependencyProperty Password2Property =
            DependencyProperty.Register("Password2", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty UseBLPasswordProperty =
            DependencyProperty.Register("UseBLPassword", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));


        /// <summary>
        /// FrameworkPropertyMetadata with BindsTwoWayByDefault makes any binding without an
        /// explicit Mode push changes back to its source. PropertyMetadata offers no such option.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
DependencyProperty.Register("Mode", typeof(TreeMode), typeof(CU5816AControl), new FrameworkPropertyMetadata(TreeMode.Default,
    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// WPF runs this callback only when the new value differs from the old one. Setting the
        /// same name twice therefore updates the dictionary only once.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalNameProperty =
        DependencyProperty.Register("TimeIntervalName", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty, (o, e) =>
        {
            // The property is registered on CU5816AControl, so o is that control or a subclass of
            // it, and the cast yields the instance whose value changed.
            var control = o as CU5816AControl;
            // If OpenDoorTimeIntervalNameDic has not been assigned, the new name is kept only in
            // the property and is not recorded against any group.
            if (control.OpenDoorTimeIntervalNameDic != null)
            {
                // The key is the selected group's enum value cast to int, so each group has at
                // most one name entry.
                if (control.OpenDoorTimeIntervalNameDic.ContainsKey((int)control.SelectedTimeIntervalGroup))
                {
                    // A null, empty or whitespace-only name deletes the group's entry rather than
                    // storing blank text. For example, typing two spaces for the selected group
                    // removes its name.
                    if (string.IsNullOrWhiteSpace((string)e.NewValue))
                        control.OpenDoorTimeIntervalNameDic.Remove((int)control.SelectedTimeIntervalGroup);
                    else
                        control.OpenDoorTimeIntervalNameDic[(int)control.SelectedTimeIntervalGroup] = (string)e.NewValue;
                }
                else
                {
                    // When the group has no entry, only a non-blank name is added; a blank one is
                    // ignored. Through this callback the dictionary never gains a whitespace-only
                    // value, and Add cannot hit a duplicate key because of the check above.
                    if (!string.IsNullOrWhiteSpace((string)e.NewValue))
                        control.OpenDoorTimeIntervalNameDic.Add((int)control.SelectedTimeIntervalGroup, (string)e.NewValue);
                }
            }
        }));

        /// <summary>
        /// This is a Visibility, not a bool, so it can bind straight to an element's Visibility.
        /// The default Visible shows the related parameters.
        /// </summary>
        public static readonly DependencyProperty BHParameterVisibilityProperty =
            DependencyProperty.Register("BHParameterVisibility", typeof(Visibility), typeof(CU5816AControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Pairs with SelectedReadCardType; both use the ReadCardType enum.
        /// </summary>
        public static readonly DependencyProperty ReadCardTypeListProperty =
DependencyProperty.Register("ReadCardTypeList", typeof(ObservableCollection<KeyValuePair<ReadCardType, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedReadCardTypeProperty =
            DependencyProperty.Register("SelectedReadCardType", typeof(ReadCardType), typeof(CU5816AControl), new PropertyMetadata(ReadCardType.Abatract_Read20_30));

        /// <summary>
        /// Pairs with SelectedRelayOutputType. RelayOutputTypeV2List below uses a different enum
        /// and is a separate list.
        /// </summary>
        public static readonly DependencyProperty RelayOutputTypeListProperty =
DependencyProperty.Register("RelayOutputTypeList", typeof(ObservableCollection<KeyValuePair<RelayOutputType, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedRelayOutputTypeProperty =
            DependencyProperty.Register("SelectedRelayOutputType", typeof(RelayOutputType), typeof(CU5816AControl), new PropertyMetadata(RelayOutputType.合控相联));

        /// <summary>
        /// The cast (uint)0 is needed because the property is registered as uint; an int 0 default
        /// would fail the type check.
        /// </summary>
        public static readonly DependencyProperty OpenDoorSecondProperty =
DependencyProperty.Register("OpenDoorSecond", typeof(uint), typeof(CU5816AControl), new PropertyMetadata((uint)0));

        public static readonly DependencyProperty UseIllegalCardReadAlarmProperty =
        DependencyProperty.Register("UseIllegalCardReadAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UseKeyboardManagerProperty =
        DependencyProperty.Register("UseKeyboardManager", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));
        /// <summary>
        /// UseKeyboardPwd switches the feature, while KeyboardPwd holds the text as a string.
        /// DuressPasswrod and ManagerPassword, by contrast, are stored as uint.
        /// </summary>
        public static readonly DependencyProperty UseKeyboardPwdProperty =
        DependencyProperty.Register("UseKeyboardPwd", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));
        public static readonly DependencyProperty KeyboardPwdProperty =
        DependencyProperty.Register("KeyboardPwd", typeof(string), typeof(CU5816AControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Holds TimeIntervalBH804Record rather than the V2 record type the other time-interval
        /// lists use, so the two kinds of entries cannot be mixed between these lists.
        /// </summary>
        public static readonly DependencyProperty ReadCardValidataListProperty =
DependencyProperty.Register("ReadCardValidataList", typeof(ObservableCollection<TimeIntervalBH804Record>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseDoorWorkModeProperty =
        DependencyProperty.Register("UseDoorWorkMode", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// Pairs with SelectedOpenDoorMode; both use the OpenDoorMode enum.
        /// </summary>
        public static readonly DependencyProperty OpenDoorModeListProperty =
DependencyProperty.Register("OpenDoorModeList", typeof(ObservableCollection<KeyValuePair<OpenDoorMode, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedOpenDoorModeProperty =
            DependencyProperty.Register("SelectedOpenDoorMode", typeof(OpenDoorMode), typeof(CU5816AControl), new PropertyMetadata(OpenDoorMode.用刷卡开门));

        /// <summary>
        /// Pairs with SelectedNormallyOpenMode; both use the NormallyOpenMode enum.
        /// </summary>
        public static readonly DependencyProperty NormallyOpenModeListProperty =
DependencyProperty.Register("NormallyOpenModeList", typeof(ObservableCollection<KeyValuePair<NormallyOpenMode, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedNormallyOpenModeProperty =
            DependencyProperty.Register("SelectedNormallyOpenMode", typeof(NormallyOpenMode), typeof(CU5816AControl), new PropertyMetadata(NormallyOpenMode.保持定时状态时开门));

        /// <summary>
        /// Like the lists that follow, it pairs a Use flag with a list of TimeIntervalBH804RecordV2
        /// entries.
        /// </summary>
        public static readonly DependencyProperty DoorWorkModeListProperty =
    DependencyProperty.Register("DoorWorkModeList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>),
    typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseTimingLockedDoorProperty =
        DependencyProperty.Register("UseTimingLockedDoor", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty TimingLockedDoorListProperty =
DependencyProperty.Register("TimingLockedDoorList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseOutputDoorSwitchProperty =
        DependencyProperty.Register("UseOutputDoorSwitch", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UseNormallyOpenProperty =
        DependencyProperty.Register("UseNormallyOpen", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty OutputDoorSwitchListProperty =
DependencyProperty.Register("OutputDoorSwitchList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseDoorSensorAlarmProperty =
        DependencyProperty.Register("UseDoorSensorAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty DoorSensorAlarmListProperty =
DependencyProperty.Register("DoorSensorAlarmList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>),
typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// This bool pairs with CheckModeList and SelectedCheckMode just below.
        /// </summary>
        public static readonly DependencyProperty UseRepeatCardIntervalProperty =
        DependencyProperty.Register("UseRepeatCardInterval", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CheckModeListProperty =
DependencyProperty.Register("CheckModeList", typeof(ObservableCollection<KeyValuePair<CheckMode, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedCheckModeProperty =
            DependencyProperty.Register("SelectedCheckMode", typeof(CheckMode), typeof(CU5816AControl), new PropertyMetadata(CheckMode.禁止_仅做刷卡记录));

        public static readonly DependencyProperty UseDuressAlarmPasswordProperty =
        DependencyProperty.Register("UseDuressAlarmPassword", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// The registered name keeps the spelling DuressPasswrod, and bindings must match it
        /// exactly. The value is a uint with default (uint)0.
        /// </summary>
        public static readonly DependencyProperty DuressPasswrodProperty =
DependencyProperty.Register("DuressPasswrod", typeof(uint), typeof(CU5816AControl), new PropertyMetadata((uint)0));

        public static readonly DependencyProperty AlarmModeListProperty =
DependencyProperty.Register("AlarmModeList", typeof(ObservableCollection<KeyValuePair<AlarmMode, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// Pairs with AlarmModeList; both use the AlarmMode enum.
        /// </summary>
        public static readonly DependencyProperty SelectedAlarmModeProperty =
            DependencyProperty.Register("SelectedAlarmMode", typeof(AlarmMode), typeof(CU5816AControl), new PropertyMetadata(AlarmMode.软件报警));

        public static readonly DependencyProperty UseOpenDoorTimeoutProperty =
        DependencyProperty.Register("UseOpenDoorTimeout", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// This uint goes with UseOpenDoorTimeout and must be set as a uint, as with
        /// OpenDoorSecond.
        /// </summary>
        public static readonly DependencyProperty TimeoutSecondProperty =
DependencyProperty.Register("TimeoutSecond",typeof(uint), typeof(CU5816AControl), new PropertyMetadata((uint)0));

        public static readonly DependencyProperty RelayOutputTypeV2ListProperty =
DependencyProperty.Register("RelayOutputTypeV2List", typeof(ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// Pairs with RelayOutputTypeV2List; it uses a separate enum from SelectedRelayOutputType.
        /// </summary>
        public static readonly DependencyProperty SelectedRelayOutputTypeV2Property =
            DependencyProperty.Register("SelectedRelayOutputTypeV2", typeof(RelayOutputTypeV2), typeof(CU5816AControl), new PropertyMetadata(RelayOutputTypeV2.走廊灯控制输出));

        /// <summary>
        /// The manager password is numeric, a uint, unlike the string KeyboardPwd and Password2.
        /// </summary>
        public static readonly DependencyProperty ManagerPasswordProperty =
        DependencyProperty.Register("ManagerPassword", typeof(uint), typeof(CU5816AControl), new PropertyMetadata((uint)0));

        /// <summary>
        /// FirstCardMode1 and FirstCardMode2 are separate enums, each with its own list and
        /// selection.
        /// </summary>
        public static readonly DependencyProperty FirstCardMode1ListProperty =
DependencyProperty.Register("FirstCardMode1List", typeof(ObservableCollection<KeyValuePair<FirstCardMode1, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedFirstCardMode1Property =
            DependencyProperty.Register("SelectedFirstCardMode1", typeof(FirstCardMode1), typeof(CU5816AControl), new PropertyMetadata(FirstCardMode1.取消首卡功能));

        public static readonly DependencyProperty FirstCardMode2ListProperty =
DependencyProperty.Register("FirstCardMode2List", typeof(ObservableCollection<KeyValuePair<FirstCardMode2, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedFirstCardMode2Property =
            DependencyProperty.Register("SelectedFirstCardMode2", typeof(FirstCardMode2), typeof(CU5816AControl), new PropertyMetadata(FirstCardMode2.取消首卡功能));

        /// <summary>
        /// Holds a BrushCardMode value, with a default from that enum.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushCardModeProperty =
            DependencyProperty.Register("SelectedBrushCardMode", typeof(BrushCardMode), typeof(CU5816AControl), new PropertyMetadata(BrushCardMode.禁止特殊卡功能));

        public static readonly DependencyProperty GroupTypeListProperty =
DependencyProperty.Register("GroupTypeList", typeof(ObservableCollection<KeyValuePair<GroupType, string>>),
typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseIllegalCardAlarmProperty =
DependencyProperty.Register("UseIllegalCardAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// BoardMode picks a board configuration from its enum, while UseExpandBoard is a separate
        /// bool flag.
        /// </summary>
        public static readonly DependencyProperty BoardModeProperty =
        DependencyProperty.Register("BoardMode", typeof(BoardMode), typeof(CU5816AControl), new PropertyMetadata(BoardMode.主机和扩展板));

        public static readonly DependencyProperty UseExpandBoardProperty =
        DependencyProperty.Register("UseExpandBoard", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));


        /// <summary>
        /// Holds CU5816ADoor objects, which a door-level view can bind to. It is null until an
        /// instance assigns a collection.
        /// </summary>
        public static readonly DependencyProperty DoorItemsProperty =
DependencyProperty.Register("DoorItems", typeof(ObservableCollection<CU5816ADoor>), typeof(CU5816AControl),
new PropertyMetadata(null));

        /// <summary>
        /// Holds numeric choices as doubles, which SelectedTime can take.
        /// </summary>
        public static readonly DependencyProperty TimeListProperty =
        DependencyProperty.Register("TimeList", typeof(ObservableCollection<double>), typeof(CU5816AControl),
        new PropertyMetadata(null));

        /// <summary>
        /// The (double)2 cast is required because an int 2 would not match the registered double
        /// type.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty =
            DependencyProperty.Register("SelectedTime", typeof(double), typeof(CU5816AControl), new PropertyMetadata((double)2));
    }
}
