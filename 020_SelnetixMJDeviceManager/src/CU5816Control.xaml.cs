/*
 * Code-behind for a WPF panel that edits settings of a CU5816A device. Dependency properties hold
 * the values bound in XAML: Use* flags switch features, and Selected* values pair with *List
 * collections of enum-and-label pairs that feed selection controls. Click handlers copy the chosen
 * values onto the Device object, send a YKT command, and on success hand off to FillParams; some
 * buttons call FillParams directly without sending a command. Time-interval groups are looked up
 * in OpenDoorTimeIntervalDic by the selected group and shown through OpenDoorTimeIntervalList, and
 * paste copies start and end times from the shown group into another group. Floor check boxes keep
 * a header check box (FloorChkBox) in step with DoorItems, and FunctionConfig shows or hides
 * expanders according to the function settings whose DevTypeID matches TreeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Communication;
using System.Collections.ObjectModel;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Protocol;
using Selnetix.Config;
using Selnetix.Language;
namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
	public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Every dependency property from here down is registered with CU5816AControl as owner and
        /// gets its default from its PropertyMetadata. The CLR wrappers further down only call
        /// GetValue and SetValue, so XAML bindings and code share one stored value per property.
        /// </summary>
        public static readonly DependencyProperty KeyboardPwdProperty = DependencyProperty.Register("KeyboardPwd", typeof(string), typeof(CU5816AControl), new PropertyMetadata(""));

        /// <summary>
        /// Collection-valued properties such as this one default to null, so they stay null until
        /// something assigns a collection. Code that reads them has to allow for that.
        /// </summary>
        public static readonly DependencyProperty ReadCardValidataListProperty = DependencyProperty.Register("ReadCardValidataList", typeof(ObservableCollection<TimeIntervalBH804Record>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseDoorWorkModeProperty = DependencyProperty.Register("UseDoorWorkMode", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty OpenDoorModeListProperty = DependencyProperty.Register("OpenDoorModeList", typeof(ObservableCollection<KeyValuePair<OpenDoorMode, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// SelectedOpenDoorMode starts at OpenDoorMode.Normal until a binding or code sets another
        /// value.
        /// </summary>
        public static readonly DependencyProperty SelectedOpenDoorModeProperty = DependencyProperty.Register("SelectedOpenDoorMode", typeof(OpenDoorMode), typeof(CU5816AControl), new PropertyMetadata(OpenDoorMode.Normal));

        public static readonly DependencyProperty NormallyOpenModeListProperty = DependencyProperty.Register("NormallyOpenModeList", typeof(ObservableCollection<KeyValuePair<NormallyOpenMode, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedNormallyOpenModeProperty = DependencyProperty.Register("SelectedNormallyOpenMode", typeof(NormallyOpenMode), typeof(CU5816AControl), new PropertyMetadata(NormallyOpenMode.Mode1));

        public static readonly DependencyProperty DoorWorkModeListProperty = DependencyProperty.Register("DoorWorkModeList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseTimingLockedDoorProperty = DependencyProperty.Register("UseTimingLockedDoor", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty TimingLockedDoorListProperty = DependencyProperty.Register("TimingLockedDoorList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseOutputDoorSwitchProperty = DependencyProperty.Register("UseOutputDoorSwitch", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UseNormallyOpenProperty = DependencyProperty.Register("UseNormallyOpen", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty OutputDoorSwitchListProperty = DependencyProperty.Register("OutputDoorSwitchList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseDoorSensorAlarmProperty = DependencyProperty.Register("UseDoorSensorAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty DoorSensorAlarmListProperty = DependencyProperty.Register("DoorSensorAlarmList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseRepeatCardIntervalProperty = DependencyProperty.Register("UseRepeatCardInterval", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CheckModeListProperty = DependencyProperty.Register("CheckModeList", typeof(ObservableCollection<KeyValuePair<CheckMode, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedCheckModeProperty = DependencyProperty.Register("SelectedCheckMode", typeof(CheckMode), typeof(CU5816AControl), new PropertyMetadata(CheckMode.Mode1));

        public static readonly DependencyProperty UseDuressAlarmPasswordProperty = DependencyProperty.Register("UseDuressAlarmPassword", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// DuressPasswrod is a uint that defaults to 0. Case 9 of btnSetting_Click counts its
        /// decimal digits, so the default renders as "0", which has one digit and fails the
        /// eight-digit check whenever the duress alarm is switched on.
        /// </summary>
        public static readonly DependencyProperty DuressPasswrodProperty = DependencyProperty.Register("DuressPasswrod", typeof(uint), typeof(CU5816AControl), new PropertyMetadata(0U));

        public static readonly DependencyProperty AlarmModeListProperty = DependencyProperty.Register("AlarmModeList", typeof(ObservableCollection<KeyValuePair<AlarmMode, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedAlarmModeProperty = DependencyProperty.Register("SelectedAlarmMode", typeof(AlarmMode), typeof(CU5816AControl), new PropertyMetadata(AlarmMode.Mode1));

        public static readonly DependencyProperty UseOpenDoorTimeoutProperty = DependencyProperty.Register("UseOpenDoorTimeout", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// TimeoutSecond defaults to 5 until set otherwise.
        /// </summary>
        public static readonly DependencyProperty TimeoutSecondProperty = DependencyProperty.Register("TimeoutSecond", typeof(uint), typeof(CU5816AControl), new PropertyMetadata(5U));

        public static readonly DependencyProperty RelayOutputTypeV2ListProperty = DependencyProperty.Register("RelayOutputTypeV2List", typeof(ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedRelayOutputTypeV2Property = DependencyProperty.Register("SelectedRelayOutputTypeV2", typeof(RelayOutputTypeV2), typeof(CU5816AControl), new PropertyMetadata(RelayOutputTypeV2.Output));

        /// <summary>
        /// The default manager password is the nine-digit value 123456789. As a uint this property
        /// cannot hold more than 4294967295.
        /// </summary>
        public static readonly DependencyProperty ManagerPasswordProperty = DependencyProperty.Register("ManagerPassword", typeof(uint), typeof(CU5816AControl), new PropertyMetadata(123456789u));

        public static readonly DependencyProperty FirstCardMode1ListProperty = DependencyProperty.Register("FirstCardMode1List", typeof(ObservableCollection<KeyValuePair<FirstCardMode1, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// A change to SelectedFirstCardMode1 calls the static OnSelectedFirstCardMode1Changed with
        /// the old and new values.
        /// </summary>
        public static readonly DependencyProperty SelectedFirstCardMode1Property = DependencyProperty.Register("SelectedFirstCardMode1", typeof(FirstCardMode1), typeof(CU5816AControl), new PropertyMetadata(FirstCardMode1.Mode1, new PropertyChangedCallback(CU5816AControl.OnSelectedFirstCardMode1Changed)));

        public static readonly DependencyProperty FirstCardMode2ListProperty = DependencyProperty.Register("FirstCardMode2List", typeof(ObservableCollection<KeyValuePair<FirstCardMode2, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// SelectedFirstCardMode2 registers the same OnSelectedFirstCardMode1Changed callback, so a
        /// change to either first-card selection runs that one handler.
        /// </summary>
        public static readonly DependencyProperty SelectedFirstCardMode2Property = DependencyProperty.Register("SelectedFirstCardMode2", typeof(FirstCardMode2), typeof(CU5816AControl), new PropertyMetadata(FirstCardMode2.Mode1, new PropertyChangedCallback(CU5816AControl.OnSelectedFirstCardMode1Changed)));

        public static readonly DependencyProperty SelectedBrushCardModeProperty = DependencyProperty.Register("SelectedBrushCardMode", typeof(BrushCardMode), typeof(CU5816AControl), new PropertyMetadata(BrushCardMode.Wait));

        public static readonly DependencyProperty GroupTypeListProperty = DependencyProperty.Register("GroupTypeList", typeof(ObservableCollection<KeyValuePair<GroupType, string>>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UseIllegalCardAlarmProperty = DependencyProperty.Register("UseIllegalCardAlarm", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// BoardMode starts as BoardMode.Lift. btnSetBoardMode_Click saves whatever value this
        /// property holds at the time of the click.
        /// </summary>
        public static readonly DependencyProperty BoardModeProperty = DependencyProperty.Register("BoardMode", typeof(BoardMode), typeof(CU5816AControl), new PropertyMetadata(BoardMode.Lift));

        public static readonly DependencyProperty UseExpandBoardProperty = DependencyProperty.Register("UseExpandBoard", typeof(bool), typeof(CU5816AControl), new PropertyMetadata(false));

        /// <summary>
        /// DoorItems defaults to null. The floor check-box handlers call DoorItems.ToList(), so a
        /// collection must be assigned before those handlers run.
        /// </summary>
        public static readonly DependencyProperty DoorItemsProperty = DependencyProperty.Register("DoorItems", typeof(ObservableCollection<CU5816ADoor>), typeof(CU5816AControl), new PropertyMetadata(null));

        public static readonly DependencyProperty TimeListProperty = DependencyProperty.Register("TimeList", typeof(ObservableCollection<double>), typeof(CU5816AControl), new PropertyMetadata(null));

        /// <summary>
        /// SelectedTime is a double that starts at 0.5. TimeList supplies the double values offered
        /// for it.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register("SelectedTime", typeof(double), typeof(CU5816AControl), new PropertyMetadata(0.5));

        public string KeyboardPwd
        {
            get { return (string)this.GetValue(CU5816AControl.KeyboardPwdProperty); }
            set { this.SetValue(CU5816AControl.KeyboardPwdProperty, value); }
        }

        public ObservableCollection<TimeIntervalBH804Record> ReadCardValidataList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)this.GetValue(CU5816AControl.ReadCardValidataListProperty); }
            set { this.SetValue(CU5816AControl.ReadCardValidataListProperty, value); }
        }

        public bool UseDoorWorkMode
        {
            get { return (bool)this.GetValue(CU5816AControl.UseDoorWorkModeProperty); }
            set { this.SetValue(CU5816AControl.UseDoorWorkModeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<OpenDoorMode, string>> OpenDoorModeList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoorMode, string>>)this.GetValue(CU5816AControl.OpenDoorModeListProperty); }
            set { this.SetValue(CU5816AControl.OpenDoorModeListProperty, value); }
        }

        public OpenDoorMode SelectedOpenDoorMode
        {
            get { return (OpenDoorMode)this.GetValue(CU5816AControl.SelectedOpenDoorModeProperty); }
            set { this.SetValue(CU5816AControl.SelectedOpenDoorModeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<NormallyOpenMode, string>> NormallyOpenModeList
        {
            get { return (ObservableCollection<KeyValuePair<NormallyOpenMode, string>>)this.GetValue(CU5816AControl.NormallyOpenModeListProperty); }
            set { this.SetValue(CU5816AControl.NormallyOpenModeListProperty, value); }
        }

        public NormallyOpenMode SelectedNormallyOpenMode
        {
            get { return (NormallyOpenMode)this.GetValue(CU5816AControl.SelectedNormallyOpenModeProperty); }
            set { this.SetValue(CU5816AControl.SelectedNormallyOpenModeProperty, value); }
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> DoorWorkModeList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)this.GetValue(CU5816AControl.DoorWorkModeListProperty); }
            set { this.SetValue(CU5816AControl.DoorWorkModeListProperty, value); }
        }

        public bool UseTimingLockedDoor
        {
            get { return (bool)this.GetValue(CU5816AControl.UseTimingLockedDoorProperty); }
            set { this.SetValue(CU5816AControl.UseTimingLockedDoorProperty, value); }
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> TimingLockedDoorList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)this.GetValue(CU5816AControl.TimingLockedDoorListProperty); }
            set { this.SetValue(CU5816AControl.TimingLockedDoorListProperty, value); }
        }

        public bool UseOutputDoorSwitch
        {
            get { return (bool)this.GetValue(CU5816AControl.UseOutputDoorSwitchProperty); }
            set { this.SetValue(CU5816AControl.UseOutputDoorSwitchProperty, value); }
        }

        public bool UseNormallyOpen
        {
            get { return (bool)this.GetValue(CU5816AControl.UseNormallyOpenProperty); }
            set { this.SetValue(CU5816AControl.UseNormallyOpenProperty, value); }
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> OutputDoorSwitchList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)this.GetValue(CU5816AControl.OutputDoorSwitchListProperty); }
            set { this.SetValue(CU5816AControl.OutputDoorSwitchListProperty, value); }
        }

        public bool UseDoorSensorAlarm
        {
            get { return (bool)this.GetValue(CU5816AControl.UseDoorSensorAlarmProperty); }
            set { this.SetValue(CU5816AControl.UseDoorSensorAlarmProperty, value); }
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> DoorSensorAlarmList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)this.GetValue(CU5816AControl.DoorSensorAlarmListProperty); }
            set { this.SetValue(CU5816AControl.DoorSensorAlarmListProperty, value); }
        }

        public bool UseRepeatCardInterval
        {
            get { return (bool)this.GetValue(CU5816AControl.UseRepeatCardIntervalProperty); }
            set { this.SetValue(CU5816AControl.UseRepeatCardIntervalProperty, value); }
        }

        public ObservableCollection<KeyValuePair<CheckMode, string>> CheckModeList
        {
            get { return (ObservableCollection<KeyValuePair<CheckMode, string>>)this.GetValue(CU5816AControl.CheckModeListProperty); }
            set { this.SetValue(CU5816AControl.CheckModeListProperty, value); }
        }

        public CheckMode SelectedCheckMode
        {
            get { return (CheckMode)this.GetValue(CU5816AControl.SelectedCheckModeProperty); }
            set { this.SetValue(CU5816AControl.SelectedCheckModeProperty, value); }
        }

        public bool UseDuressAlarmPassword
        {
            get { return (bool)this.GetValue(CU5816AControl.UseDuressAlarmPasswordProperty); }
            set { this.SetValue(CU5816AControl.UseDuressAlarmPasswordProperty, value); }
        }

        /// <summary>
        /// The wrapper name matches the registered name "DuressPasswrod" exactly. Renaming one
        /// without the other would break bindings and code that use the name.
        /// </summary>
        public uint DuressPasswrod
        {
            get { return (uint)this.GetValue(CU5816AControl.DuressPasswrodProperty); }
            set { this.SetValue(CU5816AControl.DuressPasswrodProperty, value); }
        }

        public ObservableCollection<KeyValuePair<AlarmMode, string>> AlarmModeList
        {
            get { return (ObservableCollection<KeyValuePair<AlarmMode, string>>)this.GetValue(CU5816AControl.AlarmModeListProperty); }
            set { this.SetValue(CU5816AControl.AlarmModeListProperty, value); }
        }

        public AlarmMode SelectedAlarmMode
        {
            get { return (AlarmMode)this.GetValue(CU5816AControl.SelectedAlarmModeProperty); }
            set { this.SetValue(CU5816AControl.SelectedAlarmModeProperty, value); }
        }

        public bool UseOpenDoorTimeout
        {
            get { return (bool)this.GetValue(CU5816AControl.UseOpenDoorTimeoutProperty); }
            set { this.SetValue(CU5816AControl.UseOpenDoorTimeoutProperty, value); }
        }

        public uint TimeoutSecond
        {
            get { return (uint)this.GetValue(CU5816AControl.TimeoutSecondProperty); }
            set { this.SetValue(CU5816AControl.TimeoutSecondProperty, value); }
        }

        public ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>> RelayOutputTypeV2List
        {
            get { return (ObservableCollection<KeyValuePair<RelayOutputTypeV2, string>>)this.GetValue(CU5816AControl.RelayOutputTypeV2ListProperty); }
            set { this.SetValue(CU5816AControl.RelayOutputTypeV2ListProperty, value); }
        }

        public RelayOutputTypeV2 SelectedRelayOutputTypeV2
        {
            get { return (RelayOutputTypeV2)this.GetValue(CU5816AControl.SelectedRelayOutputTypeV2Property); }
            set { this.SetValue(CU5816AControl.SelectedRelayOutputTypeV2Property, value); }
        }

        public uint ManagerPassword
        {
            get { return (uint)this.GetValue(CU5816AControl.ManagerPasswordProperty); }
            set { this.SetValue(CU5816AControl.ManagerPasswordProperty, value); }
        }

        public ObservableCollection<KeyValuePair<FirstCardMode1, string>> FirstCardMode1List
        {
            get { return (ObservableCollection<KeyValuePair<FirstCardMode1, string>>)this.GetValue(CU5816AControl.FirstCardMode1ListProperty); }
            set { this.SetValue(CU5816AControl.FirstCardMode1ListProperty, value); }
        }

        public FirstCardMode1 SelectedFirstCardMode1
        {
            get { return (FirstCardMode1)this.GetValue(CU5816AControl.SelectedFirstCardMode1Property); }
            set { this.SetValue(CU5816AControl.SelectedFirstCardMode1Property, value); }
        }

        public ObservableCollection<KeyValuePair<FirstCardMode2, string>> FirstCardMode2List
        {
            get { return (ObservableCollection<KeyValuePair<FirstCardMode2, string>>)this.GetValue(CU5816AControl.FirstCardMode2ListProperty); }
            set { this.SetValue(CU5816AControl.FirstCardMode2ListProperty, value); }
        }

        public FirstCardMode2 SelectedFirstCardMode2
        {
            get { return (FirstCardMode2)this.GetValue(CU5816AControl.SelectedFirstCardMode2Property); }
            set { this.SetValue(CU5816AControl.SelectedFirstCardMode2Property, value); }
        }

        public BrushCardMode SelectedBrushCardMode
        {
            get { return (BrushCardMode)this.GetValue(CU5816AControl.SelectedBrushCardModeProperty); }
            set { this.SetValue(CU5816AControl.SelectedBrushCardModeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<GroupType, string>> GroupTypeList
        {
            get { return (ObservableCollection<KeyValuePair<GroupType, string>>)this.GetValue(CU5816AControl.GroupTypeListProperty); }
            set { this.SetValue(CU5816AControl.GroupTypeListProperty, value); }
        }

        public bool UseIllegalCardAlarm
        {
            get { return (bool)this.GetValue(CU5816AControl.UseIllegalCardAlarmProperty); }
            set { this.SetValue(CU5816AControl.UseIllegalCardAlarmProperty, value); }
        }

        public BoardMode BoardMode
        {
            get { return (BoardMode)this.GetValue(CU5816AControl.BoardModeProperty); }
            set { this.SetValue(CU5816AControl.BoardModeProperty, value); }
        }

        public bool UseExpandBoard
        {
            get { return (bool)this.GetValue(CU5816AControl.UseExpandBoardProperty); }
            set { this.SetValue(CU5816AControl.UseExpandBoardProperty, value); }
        }

        public ObservableCollection<CU5816ADoor> DoorItems
        {
            get { return (ObservableCollection<CU5816ADoor>)this.GetValue(CU5816AControl.DoorItemsProperty); }
            set { this.SetValue(CU5816AControl.DoorItemsProperty, value); }
        }

        public ObservableCollection<double> TimeList
        {
            get { return (ObservableCollection<double>)this.GetValue(CU5816AControl.TimeListProperty); }
            set { this.SetValue(CU5816AControl.TimeListProperty, value); }
        }

        public double SelectedTime
        {
            get { return (double)this.GetValue(CU5816AControl.SelectedTimeProperty); }
            set { this.SetValue(CU5816AControl.SelectedTimeProperty, value); }
        }

        /// <summary>
        /// Removes this handler from Loaded, so it runs at most once even if the control is loaded
        /// again later.
        /// </summary>
        private void BH804Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(BH804Control_Loaded);
        }

        /// <summary>
        /// Copies the time slots of the group currently shown (OpenDoorTimeIntervalList) into the
        /// records held for SelectedTimeIntervalGroup2 in OpenDoorTimeIntervalDic.
        /// </summary>
        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            // If the target group has no entry in the dictionary, nothing is copied and no message
            // is shown.
            if (OpenDoorTimeIntervalDic.ContainsKey(SelectedTimeIntervalGroup2))
            {
                // The writes below set StartTime and EndTime on the Items of the records in
                // lstPaste, using the same record and slot positions as the shown list.
                ObservableCollection<TimeIntervalBH804RecordV2> lstPaste = new ObservableCollection<TimeIntervalBH804RecordV2>(OpenDoorTimeIntervalDic[SelectedTimeIntervalGroup2]);
                // Index i runs over the shown records and j over each shown record's slots. Record
                // i, slot j of the shown group supplies the start and end of record i, slot j of
                // the target. For example, 7 records with 3 slots each copy 21 start/end pairs.
                for (int i = 0; i < OpenDoorTimeIntervalList.Count; i++)
                {
                    ObservableCollection<ItemTimeRecord> itemSource = lstPaste[i].Items;
                    ObservableCollection<ItemTimeRecord> itrLunch = OpenDoorTimeIntervalList[i].Items;
                    for (int j = 0; j < itrLunch.Count; j++)
                    {
                        itemSource[j].StartTime = itrLunch[j].StartTime;
                        itemSource[j].EndTime = itrLunch[j].EndTime;
                    }
                }
                // The confirmation appears only after every pair has been copied, and it appears
                // only on the branch where the target group exists.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key231));
                return;
            }
        }

        /// <summary>
        /// Opens the holiday editor in Add mode with a null record. Only an OK result appends
        /// dialog.CurrentRecord to HolidayList; any other result adds nothing.
        /// </summary>
        private void btnAddHoliday_Click(object sender, RoutedEventArgs e)
        {
            EditHolidayDialog dialog = new EditHolidayDialog(BusinessType.Add, null);
            dialog.ShowDialog((DialogResultEventArgs dialogArgs) =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    HolidayList.Add(dialog.CurrentRecord);
                }
            });
        }

        /// <summary>
        /// When the group selection changes, loads that group's records into
        /// OpenDoorTimeIntervalList as a new collection and shows the group's name.
        /// </summary>
        private void openDoorTimeInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the selected group has no entry, OpenDoorTimeIntervalList keeps the records of
            // the previous selection.
            if (OpenDoorTimeIntervalDic.ContainsKey(SelectedTimeIntervalGroup))
            {
                OpenDoorTimeIntervalList = new ObservableCollection<TimeIntervalBH804RecordV2>(OpenDoorTimeIntervalDic[SelectedTimeIntervalGroup]);
            }
            // The name dictionary is keyed by int, so the selected group is cast before the
            // lookup. A group with no stored name shows an empty string rather than the previous
            // name.
            if (OpenDoorTimeIntervalNameDic.ContainsKey((int)SelectedTimeIntervalGroup))
            {
                TimeIntervalName = OpenDoorTimeIntervalNameDic[(int)SelectedTimeIntervalGroup];
            }
            else
            {
                TimeIntervalName = string.Empty;
            }
        }

        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // Asks a Yes/No question first. Only Yes sends Cmd0x5816001F to Device; No closes the
            // dialog and sends nothing.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.YesNO, (dialogResultEx) =>
            {
                if (dialogResultEx == DialogResultEx.Yes)
                {
                    YKTCmdHelper.Cmd0x5816001F(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On an OK result, the clock restarts from the local current time, and
                            // DevDateTime and SysDateTime are both set from DateTime.Now before
                            // the success message is shown.
                            clock.Start(DateTime.Now);
                            DevDateTime = DateTime.Now;
                            SysDateTime = DateTime.Now;
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key233));
                        }
                        else
                        {
                            // On failure, the Comm_Key234 text is formatted with the localized
                            // text for the returned result code.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key234), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
            });
        }

        private void upload_Click()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key235), MessageBoxButtons.YesNO, (dialogResult) =>
            {
            });
        }

        /// <summary>
        /// Removes the password entry bound to the clicked button, which the button carries in its
        /// Tag.
        /// </summary>
        private void btnRemovePassword_Click(object sender, RoutedEventArgs e)
        {
            PasswordInfo pwdInfo = (sender as PathButton).Tag as PasswordInfo;
            if (PasswordList != null && PasswordList.Count > 0)
            {
                var index = PasswordList.IndexOf(pwdInfo);
                // IndexOf returns -1 when the entry is not in PasswordList, and in that case
                // nothing is removed. Otherwise only the first matching position is removed.
                if (index != -1) { PasswordList.RemoveAt(index); }
            }
        }

        /// <summary>
        /// Adds a blank PasswordInfo row, as long as the list exists, holds fewer than 100 entries,
        /// and has no row with a blank password yet.
        /// </summary>
        private void btnAddPwd_Click(object sender, RoutedEventArgs e)
        {
            // The list is capped at 100. For example, with 99 filled rows a 100th row is added,
            // and at 100 rows Comm_Key237 is shown instead. A null PasswordList also leads to
            // Comm_Key237.
            if (PasswordList != null && PasswordList.Count < 100)
            {
                // A row whose Password is null, empty or whitespace counts as blank. A single
                // blank row stops the add and shows Comm_Key236, so at most one blank row is ever
                // added through this handler.
                var itemCount = PasswordList.ToList().Count(c => string.IsNullOrWhiteSpace(c.Password));
                if (itemCount > 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key236));
                    return;
                }
                PasswordList.Add(new PasswordInfo());
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key237));
            }
        }

        /// <summary>
        /// Re-applies the function-visibility settings through FunctionConfig each time this
        /// handler is raised.
        /// </summary>
        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            FunctionConfig();
        }

        /// <summary>
        /// Scans DeviceFunctionConfig.Single.FuncList for the entry whose DevTypeID equals this
        /// control's TreeType. If no entry matches, no visibility changes.
        /// </summary>
        private void FunctionConfig()
        {
            foreach (var config in DeviceFunctionConfig.Single.FuncList)
            {
                if (config.DevTypeID == (int)this.TreeType)
                {
                    config.DevFuncItems.ToList().ForEach(c =>
                    {
                        // Each function item's Tag selects an expander in ExpanderDic. Tags with
                        // no expander are skipped, and a checked item shows its expander while an
                        // unchecked item collapses it.
                        if (ExpanderDic.ContainsKey(c.Tag))
                        {
                            ExpanderDic[c.Tag].Visibility = c.IsChecked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        }
                    });
                    // The border stays visible if at least one function item is checked; if every
                    // item is unchecked it collapses.
                    border.Visibility = config.DevFuncItems.ToList().Count(c => c.IsChecked) > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    // Only the first matching configuration is applied, because the loop stops at
                    // the first DevTypeID match.
                    break;
                }
            }
        }

        /// <summary>
        /// Copies one group of values from this panel onto the CU5816A device object and sends
        /// Cmd0x58160004 with the button's Tag. The Tag picks both the group copied here and the
        /// parameter the command sends.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as PathButton;
            if (btn != null && Device != null)
            {
                // int.Parse on the Tag's text throws if the Tag is not a whole number.
                var Tag = int.Parse(btn.Tag.ToString());
                CU5816A dev = Device as CU5816A;
                // A Tag outside 0 to 10 matches no case, so no values are copied onto dev, but the
                // command is still sent with that Tag.
                switch (Tag)
                {
                    case 0:
                        dev.ReadCardType = (int)SelectedReadCardType;
                        break;
                    case 1:
                        dev.SaveRecordMode = (int)SelectedSaveRecordMode;
                        break;
                    case 2:
                        dev.UseKeyboardManager = UseKeyboardManager;
                        break;
                    case 3:
                        dev.UseKeyboardPwd = UseKeyboardPwd;
                        dev.KeyboardPwd = KeyboardPwd;
                        if (UseKeyboardPwd)
                        {
                            // With keyboard passwords switched on, a null, blank, or
                            // shorter-than-eight-character password shows Comm_Key2998 and returns
                            // before the command is sent. For example, "1234567" stops here and
                            // "12345678" passes.
                            if (string.IsNullOrWhiteSpace(KeyboardPwd) || KeyboardPwd.Length < 8)
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2998));
                                return;
                            }
                        }
                        break;
                    case 4:
                        dev.CurrentFireFightingAlarmType = (int)SelectedFireFightingAlarmType;
                        break;
                    case 5:
                        // Tag 5 sends three values together: the repeat-card flag, the interval in
                        // seconds, and the check mode.
                        dev.UseRepeatCardInterval = UseRepeatCardInterval;
                        dev.ReadCardTimeIntervalSecond = ReadCardTimeIntervalSecond;
                        dev.CheckMode = (int)SelectedCheckMode;
                        break;
                    case 6:
                        dev.UseReadCardValidata = (int)SelectedReadCardDataValidataMode;
                        break;
                    case 7:
                        dev.UseMainBoardBuzzer = UseMainBoardBuzzer;
                        break;
                    case 8:
                        dev.UseIllegalCardAlarm = UseIllegalCardAlarm;
                        break;
                    case 9:
                        dev.UseDuressAlarmPassword = UseDuressAlarmPassword;
                        dev.DuressPasswrod = DuressPasswrod;
                        dev.DuressAlarmMode = (int)SelectedAlarmMode;
                        // With the duress alarm on, the password's decimal digit count decides the
                        // outcome. For example, 1234567 has 7 digits and shows Comm_Key2998 with
                        // no command sent, while 12345678 passes.
                        if (UseDuressAlarmPassword)
                        {
                            if (!string.IsNullOrWhiteSpace(DuressPasswrod.ToString()))
                            {
                                if ((DuressPasswrod.ToString()).Length < 8)
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2998));
                                    return;
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2998));
                                return;
                            }
                        }
                        break;
                    case 10:
                        dev.UseCardBecomeDueRemind = UseCardBecomeDueRemind;
                        break;
                }
                // The command is sent only after the relevant values are on dev. On success,
                // FillParams stores the panel's values on the device object and saves it through
                // the service, and the success message appears only after that save succeeds.
                YKTCmdHelper.Cmd0x58160004(Device, Tag, (resultCode) =>
                {
                    // An error result shows Comm_Key558 followed by the localized result text, and
                    // FillParams is skipped.
                    if (YKTResultCodeHelper.IsError(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key558) + LanguageManager.GetString(resultCode));
                    }
                    else
                    {
                        FillParams(Device as CU5816A, resultCode2 =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                        });
                    }
                });
            }
        }

        private void btnRead_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 设置楼层
        /// </summary>
        private void btnSettingFloor_Click(object sender, RoutedEventArgs e)
        {
            // Shows the Comm_Key2950 message only; no command is sent and nothing is saved.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2950));
        }

        /// <summary>
        /// 设置门禁机板口模式
        /// </summary>
        private void btnSetBoardMode_Click(object sender, RoutedEventArgs e)
        {
            // Saves through FillParams without sending a device command first. The success text
            // comes from the FillParams callback.
            if (Device != null && Device is CU5816A)
            {
                FillParams(Device as CU5816A, resultCode2 =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                });
            }
        }

        /// <summary>
        /// 设置附加板使用状态
        /// </summary>
        private void btnSetUseExpandBoard_Click(object sender, RoutedEventArgs e)
        {
            if (Device != null && Device is CU5816A)
            {
                var dev = Device as CU5816A;
                // FillParams runs only when UseExpandBoard differs from the device object's
                // current UseExpandBoard. An unchanged value does nothing and shows no message.
                if (UseExpandBoard != dev.UseExpandBoard)
                {
                    FillParams(dev, resultCode2 =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                    });
                }
            }
        }

        private void btnSaveFloor_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same path as btnSetBoardMode_Click: the Device must be a CU5816A, and
            // FillParams is called directly with no device command.
            if (Device != null && Device is CU5816A)
            {
                FillParams(Device as CU5816A, resultCode2 =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                });
            }
        }

        /// <summary>
        /// FloorChkBox is the header check box that selects or clears every floor. It is set only
        /// in CheckBoxFloor_Loaded and must be set before chk_Floor_Checked runs.
        /// </summary>
        private CheckBox FloorChkBox;

        private void CheckBoxFloor_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps whichever check box raised Loaded. If several check boxes share this handler,
            // the last one loaded is the one kept.
            FloorChkBox = sender as CheckBox;
        }

        private void chk_AllFloor_Checked(object sender, RoutedEventArgs e)
        {
            // Sets IsChecked on every entry of DoorItems through a ToList snapshot.
            DoorItems.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_AllFloor_UnChecked(object sender, RoutedEventArgs e)
        {
            // Clears IsChecked on every entry of DoorItems, in the same way the checked handler
            // sets it.
            DoorItems.ToList().ForEach(c => { c.IsChecked = false; });
        }

        private void chk_Floor_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the header box in step with the floors. It is checked when every door is
            // checked (for example, 8 of 8) and unchecked when none are (0 of 8). Any count in
            // between, such as 3 of 8, leaves the header box as it was.
            if (DoorItems.ToList().Count(c => c.IsChecked) == DoorItems.Count)
            {
                FloorChkBox.IsChecked = true;
                return;
            }
            if (DoorItems.ToList().Count(c => c.IsChecked) == 0)
            {
                FloorChkBox.IsChecked = false;
            }
        }
    }
}
