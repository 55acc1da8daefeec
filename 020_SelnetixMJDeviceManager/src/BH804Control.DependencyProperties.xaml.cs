/*
 * Declares the WPF dependency properties that the BH804Control user control exposes for binding.
 * They cover values shown from a device (clock, serial number, addresses, run counters,
 * temperature, voltage), enum option lists paired with a selected value, on/off switches, numeric
 * limits and passwords, and collections of records. All of them are registered once, when the
 * class's static fields initialize, so their defaults are fixed at that moment and shared by every
 * instance. TimeIntervalName is the only property with a change callback. It copies its text into
 * OpenDoorTimeIntervalNameDic under the currently selected time interval group. Mode binds two-way
 * by default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    public partial class BH804Control : UserControl
    {
        #region 依赖属性

        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        /// <summary>
        /// DateTime.Now is evaluated once, when the static field is initialized, so every instance
        /// that never sets DevDateTime shows that same moment rather than its own creation time.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty = DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.Now, null));

        /// <summary>
        /// Uses the same one-time evaluation as DevDateTime, but through a separate call to
        /// DateTime.Now, so the two defaults can differ by a few ticks.
        /// </summary>
        public static readonly DependencyProperty SysDateTimeProperty = DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.Now, null));

        /// <summary>
        /// Each ...List property in this region pairs an enum value with a display string and
        /// defaults to null, so anything bound to it shows no items until a collection is assigned.
        /// The matching Selected... property holds a single enum value with its own default, which
        /// here is SaveRecordMode.Loop.
        /// </summary>
        public static readonly DependencyProperty SaveRecordModeListProperty = DependencyProperty.Register("SaveRecordModeList", typeof(ObservableCollection<KeyValuePair<SaveRecordMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedSaveRecordModeProperty = DependencyProperty.Register("SelectedSaveRecordMode", typeof(SaveRecordMode), typeof(BH804Control), new PropertyMetadata(SaveRecordMode.Loop, null));

        public static readonly DependencyProperty FireFightingAlarmListProperty = DependencyProperty.Register("FireFightingAlarmList", typeof(ObservableCollection<KeyValuePair<FireFightingAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedFireFightingAlarmTypeProperty = DependencyProperty.Register("SelectedFireFightingAlarmType", typeof(FireFightingAlarmType), typeof(BH804Control), new PropertyMetadata(FireFightingAlarmType.Close, null));

        public static readonly DependencyProperty BanditAlarmTypeListProperty = DependencyProperty.Register("BanditAlarmTypeList", typeof(ObservableCollection<KeyValuePair<BanditAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedBanditAlarmTypeProperty = DependencyProperty.Register("SelectedBanditAlarmType", typeof(BanditAlarmType), typeof(BH804Control), new PropertyMetadata(BanditAlarmType.Close, null));

        public static readonly DependencyProperty DiscardAlarmTypeListProperty = DependencyProperty.Register("DiscardAlarmTypeList", typeof(ObservableCollection<KeyValuePair<AlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedDiscardAlarmTypeProperty = DependencyProperty.Register("SelectedDiscardAlarmType", typeof(AlarmType), typeof(BH804Control), new PropertyMetadata(AlarmType.All, null));

        public static readonly DependencyProperty SmogAlarmTypeListProperty = DependencyProperty.Register("SmogAlarmTypeList", typeof(ObservableCollection<KeyValuePair<SmogAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedSmogAlarmTypeProperty = DependencyProperty.Register("SelectedSmogAlarmType", typeof(SmogAlarmType), typeof(BH804Control), new PropertyMetadata(SmogAlarmType.Close, null));

        public static readonly DependencyProperty FQHModeListProperty = DependencyProperty.Register("FQHModeList", typeof(ObservableCollection<KeyValuePair<FQHMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedFQHModeProperty = DependencyProperty.Register("SelectedFQHMode", typeof(FQHMode), typeof(BH804Control), new PropertyMetadata(FQHMode.None, null));

        public static readonly DependencyProperty ReadCardDataValidataModeListProperty = DependencyProperty.Register("ReadCardDataValidataModeList", typeof(ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty SelectedReadCardDataValidataModeProperty = DependencyProperty.Register("SelectedReadCardDataValidataMode", typeof(ReadCardDataValidataMode), typeof(BH804Control), new PropertyMetadata(ReadCardDataValidataMode.Close, null));

        /// <summary>
        /// The default must be a boxed int to match typeof(int); 10 satisfies that.
        /// </summary>
        public static readonly DependencyProperty ReadCardTimeIntervalSecondProperty = DependencyProperty.Register("ReadCardTimeIntervalSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(10, null));

        public static readonly DependencyProperty SoundMsgTypeListProperty = DependencyProperty.Register("SoundMsgTypeList", typeof(ObservableCollection<KeyValuePair<SoundMsgType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        /// <summary>
        /// The field is named SoundMsgTypeProperty, but the registered name is
        /// "SelectedSoundMsgType". Bindings resolve by the registered name, so XAML must refer to
        /// SelectedSoundMsgType.
        /// </summary>
        public static readonly DependencyProperty SoundMsgTypeProperty = DependencyProperty.Register("SelectedSoundMsgType", typeof(SoundMsgType), typeof(BH804Control), new PropertyMetadata(SoundMsgType.Rent, null));

        public static readonly DependencyProperty BFAlarmStateProperty = DependencyProperty.Register("BFAlarmState", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        /// <summary>
        /// The one-argument PropertyMetadata gives the same null default and no callback as the
        /// (null, null) form used by the other lists.
        /// </summary>
        public static readonly DependencyProperty BFTypeListProperty = DependencyProperty.Register("BFTypeList", typeof(ObservableCollection<KeyValuePair<BFType, string>>), typeof(BH804Control), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedBFTypeProperty = DependencyProperty.Register("SelectedBFType", typeof(BFType), typeof(BH804Control), new PropertyMetadata(BFType.DelayBF, null));

        /// <summary>
        /// SN and IP start as empty strings rather than null, so text bound to them starts blank.
        /// </summary>
        public static readonly DependencyProperty SNProperty = DependencyProperty.Register("SN", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

        public static readonly DependencyProperty RunDaysProperty = DependencyProperty.Register("RunDays", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty FormatCountProperty = DependencyProperty.Register("FormatCount", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty DogResetCountProperty = DependencyProperty.Register("DogResetCount", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty UPSStateProperty = DependencyProperty.Register("UPSState", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

        /// <summary>
        /// 0.000000 is a double literal, which matters here: the default must box to exactly
        /// double, and an int literal 0 would make Register throw an ArgumentException.
        /// </summary>
        public static readonly DependencyProperty DeviceTemperatureProperty = DependencyProperty.Register("DeviceTemperature", typeof(double), typeof(BH804Control), new PropertyMetadata(0.000000, null));

        /// <summary>
        /// DateTime.MinValue serves as the starting value until a real power-up time is assigned.
        /// </summary>
        public static readonly DependencyProperty PowerUpTimeProperty = DependencyProperty.Register("PowerUpTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.MinValue, null));

        public static readonly DependencyProperty InputVoltageProperty = DependencyProperty.Register("InputVoltage", typeof(double), typeof(BH804Control), new PropertyMetadata(0.0000000, null));

        /// <summary>
        /// UseMainBoardBuzzer is the only Use... switch that starts true; every other Use... flag
        /// registered here starts false.
        /// </summary>
        public static readonly DependencyProperty UseMainBoardBuzzerProperty = DependencyProperty.Register("UseMainBoardBuzzer", typeof(bool), typeof(BH804Control), new PropertyMetadata(true, null));

        public static readonly DependencyProperty UseCardBecomeDueRemindProperty = DependencyProperty.Register("UseCardBecomeDueRemind", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseMonitorProperty = DependencyProperty.Register("UseMonitor", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseBlackListAlarmProperty = DependencyProperty.Register("UseBlackListAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseAntiDetectionProperty = DependencyProperty.Register("UseAntiDetection", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseChecked485Property = DependencyProperty.Register("UseChecked485", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseFireFightingAlarmProperty = DependencyProperty.Register("UseFireFightingAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseSmogAlarmProperty = DependencyProperty.Register("UseSmogAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty UseBanditAlarmProperty = DependencyProperty.Register("UseBanditAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty TimeIntervalGroupListProperty = DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

        /// <summary>
        /// The TimeIntervalName callback reads this group as its dictionary key.
        /// SelectedTimeIntervalGroup2 also starts at Group1, is independent of it, and is not read
        /// by that callback.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeIntervalGroupProperty = DependencyProperty.Register("SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(BH804Control), new PropertyMetadata(TimeIntervalGroup.Group1, null));

        public static readonly DependencyProperty SelectedTimeIntervalGroup2Property = DependencyProperty.Register("SelectedTimeIntervalGroup2", typeof(TimeIntervalGroup), typeof(BH804Control), new PropertyMetadata(TimeIntervalGroup.Group1, null));

        /// <summary>
        /// Like the enum lists, these record collections default to null and must be assigned
        /// before bound views have rows to show.
        /// </summary>
        public static readonly DependencyProperty OpenDoorTimeIntervalListProperty = DependencyProperty.Register("OpenDoorTimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty HolidayListProperty = DependencyProperty.Register("HolidayList", typeof(ObservableCollection<HolidayRecordV2>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty KeyboardListProperty = DependencyProperty.Register("KeyboardList", typeof(ObservableCollection<SwitchRecord>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty InterlockListProperty = DependencyProperty.Register("InterlockList", typeof(ObservableCollection<SwitchRecord>), typeof(BH804Control), new PropertyMetadata(null, null));

        /// <summary>
        /// The uint properties need 0u. A plain 0 would box as int, and Register rejects a default
        /// whose type differs from the property type.
        /// </summary>
        public static readonly DependencyProperty TotalCountLimitProperty = DependencyProperty.Register("TotalCountLimit", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorLimit1Property = DependencyProperty.Register("DoorLimit1", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorLimit2Property = DependencyProperty.Register("DoorLimit2", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorLimit3Property = DependencyProperty.Register("DoorLimit3", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorLimit4Property = DependencyProperty.Register("DoorLimit4", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        /// <summary>
        /// DoorPersonnel1 to DoorPersonnel4 sit alongside DoorLimit1 to DoorLimit4 and the
        /// TotalCountLimit above, one value for each of the numbers 1 to 4.
        /// </summary>
        public static readonly DependencyProperty DoorPersonnel1Property = DependencyProperty.Register("DoorPersonnel1", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorPersonnel2Property = DependencyProperty.Register("DoorPersonnel2", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorPersonnel3Property = DependencyProperty.Register("DoorPersonnel3", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty DoorPersonnel4Property = DependencyProperty.Register("DoorPersonnel4", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty UseMainEngineProperty = DependencyProperty.Register("UseMainEngine", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        public static readonly DependencyProperty EnterSecondProperty = DependencyProperty.Register("EnterSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty LeaveSecondProperty = DependencyProperty.Register("LeaveSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        /// <summary>
        /// BFPwd and CFPwd are held as uint, so a digit string with leading zeros keeps only its
        /// numeric value; for example, 0123 is stored as 123.
        /// </summary>
        public static readonly DependencyProperty BFPwdProperty = DependencyProperty.Register("BFPwd", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty CFPwdProperty = DependencyProperty.Register("CFPwd", typeof(uint), typeof(BH804Control), new PropertyMetadata(0u, null));

        public static readonly DependencyProperty AlarmSecondProperty = DependencyProperty.Register("AlarmSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty UseSoundMsgProperty = DependencyProperty.Register("UseSoundMsg", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        /// <summary>
        /// The default is today's date at the current hour, with minutes and seconds zeroed. For
        /// example, if the type initializes at 14:37:12, SoundMsgBeginTime starts at 14:00:00 that
        /// day.
        /// </summary>
        public static readonly DependencyProperty SoundMsgBeginTimeProperty = DependencyProperty.Register("SoundMsgBeginTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0), null));

        /// <summary>
        /// The end time is the same truncated hour plus one day. In the 14:37:12 example, it is
        /// 14:00:00 on the following day.
        /// </summary>
        public static readonly DependencyProperty SoundMsgEndTimeProperty = DependencyProperty.Register("SoundMsgEndTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddDays(1), null));

        public static readonly DependencyProperty SoundRecordListProperty = DependencyProperty.Register("SoundRecordList", typeof(ObservableCollection<SoundRecord>), typeof(BH804Control), new PropertyMetadata(null, null));

        public static readonly DependencyProperty PasswordListProperty = DependencyProperty.Register("PasswordList", typeof(ObservableCollection<PasswordInfo>), typeof(BH804Control), new PropertyMetadata(null, null));

        /// <summary>
        /// IP2, Port2 and Password2 form a second connection-style group. They start empty or at 0,
        /// independent of IP.
        /// </summary>
        public static readonly DependencyProperty IP2Property = DependencyProperty.Register("IP2", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

        public static readonly DependencyProperty Port2Property = DependencyProperty.Register("Port2", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

        public static readonly DependencyProperty Password2Property = DependencyProperty.Register("Password2", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

        public static readonly DependencyProperty UseBLPasswordProperty = DependencyProperty.Register("UseBLPassword", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

        #region 通用属性

        /// <summary>
        /// BindsTwoWayByDefault makes a binding to Mode two-way even when the binding does not say
        /// Mode=TwoWay, so a change made inside the control is written back to the source.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TreeMode), typeof(BH804Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        /// <summary>
        /// 时间段名称
        /// </summary>
        public static readonly DependencyProperty TimeIntervalNameProperty = DependencyProperty.Register("TimeIntervalName", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, (o, e) =>
        {
            // The callback only runs for instances of BH804Control or a subclass, so the cast
            // yields the control. WPF invokes it only when the new value differs from the old one.
            var view = o as BH804Control;
            // If no dictionary has been assigned yet, the edited name is not stored anywhere.
            if (view.OpenDoorTimeIntervalNameDic != null)
            {
                // The key is the currently selected group, so SelectedTimeIntervalGroup must be
                // set before the name changes. Otherwise the text lands under the previous group.
                // Also, because the callback fires only on a change, switching groups and then
                // entering the same string as before records nothing for the new group.
                if (view.OpenDoorTimeIntervalNameDic.ContainsKey((int)view.SelectedTimeIntervalGroup))
                {
                    // Null, empty and whitespace-only text all count as clearing the name.
                    if (string.IsNullOrWhiteSpace((string)e.NewValue))
                    {
                        // Clearing removes the entry rather than storing a blank. For example, if
                        // the selected group holds "Morning" and the text becomes "   ", that
                        // entry disappears.
                        view.OpenDoorTimeIntervalNameDic.Remove((int)view.SelectedTimeIntervalGroup);
                    }
                    else
                    {
                        // A non-blank value replaces the stored name. In the same example, typing
                        // "Night" overwrites "Morning".
                        view.OpenDoorTimeIntervalNameDic[(int)view.SelectedTimeIntervalGroup] = (string)e.NewValue;
                    }
                }
                else
                {
                    // For a group that has no entry yet, blank text is ignored, so this path never
                    // adds a blank name to the dictionary.
                    if (!string.IsNullOrWhiteSpace((string)e.NewValue))
                    {
                        // Add is safe from duplicate-key errors here because this branch runs only
                        // after ContainsKey returned false for the same key.
                        view.OpenDoorTimeIntervalNameDic.Add((int)view.SelectedTimeIntervalGroup, (string)e.NewValue);
                    }
                }
            }
        }));

        /// <summary>
        /// The control starts with its parameter section Visible, and it stays so until something
        /// sets BHParameterVisibility to Collapsed or Hidden.
        /// </summary>
        public static readonly DependencyProperty BHParameterVisibilityProperty = DependencyProperty.Register("BHParameterVisibility", typeof(Visibility), typeof(BH804Control), new PropertyMetadata(Visibility.Visible, null));

        #endregion 通用属性

        #endregion 依赖属性
    }
}
