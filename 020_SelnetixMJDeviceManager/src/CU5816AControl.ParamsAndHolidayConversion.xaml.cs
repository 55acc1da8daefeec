/*
 * Moves access-controller settings between this control's bound UI properties and a CU5816A device
 * object, and converts holiday and time-interval records between UI and logic types.
 * btnDefault_Click only resets UI properties to factory values and sends nothing. btnReset_Click
 * asks for a password and a confirmation, sends the restore command, then reapplies those defaults
 * and pushes them to the device through FillParams. FillParams copies UI state onto the device and
 * hands it to YKTCmdHelper.Cmd0x0005, while ParseParams does the reverse, clearing several UI
 * collections before refilling them. Check blocks duplicate passwords.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Resets UI properties only; nothing reaches the device here. btnReset_Click also calls it
        /// with null sender and args, so the body must not use either parameter.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Character i sets the IsOpen of SoundRecordList entry i, and '1' means open.
            string boardReadCardType = "00000100010111110011111111000000";

            SelectedSaveRecordMode = SaveRecordMode.Loop;
            // Every keyboard head is checked, so FillParams would OR all their tags together.
            KeyboardList.ToList().ForEach(c => c.IsChecked = true);
            SelectedFireFightingAlarmType = FireFightingAlarmType64.Mode1;
            SelectedBanditAlarmType = BanditAlarmType.Mode1;
            ReadCardTimeIntervalSecond = 10;
            SelectedReadCardDataValidataMode = ReadCardDataValidataMode.Close;
            UseMainBoardBuzzer = true;
            UseMonitor = true;
            // Holidays and passwords are emptied, not reset to stored values.
            HolidayList.Clear();
            PasswordList.Clear();

            for (int i = 0; i < SoundRecordList.Count; i++)
            {
                if (SoundRecordList.Count > i)
                {
                    // If SoundRecordList is longer than the string, the extra entries keep their
                    // current IsOpen value.
                    if (boardReadCardType.Length > i)
                        SoundRecordList[i].IsOpen = boardReadCardType[i] == '1';
                }
            }

            // Zeroes every open-door interval in every group before the first group is reset
            // below.
            foreach (var timeIntervalItem in OpenDoorTimeIntervalList)
            {
                foreach (var item in timeIntervalItem.Items)
                {
                    item.StartTime = TimeSpan.Zero;
                    item.EndTime = TimeSpan.Zero;
                }
            }

            // Runs after the zeroing loop, so whatever Reset sets on the first group wins over the
            // zeros. Other groups stay at zero.
            OpenDoorTimeIntervalList[0].Items.ToList().ForEach(c => c.Reset());
            SelectedReadCardType = ReadCardType.Wiegand26Byte3;
            SelectedRelayOutputType = RelayOutputType.NoOutput;
            SelectedNormallyOpenMode = NormallyOpenMode.Mode3;
            OpenDoorSecond = 3;

            UseRepeatCardInterval = false;
            UseOpenDoorTimeout = false;
            UseIllegalCardReadAlarm = false;
            UseDuressAlarmPassword = false;
            UseOutputDoorSwitch = true;
            UseNormallyOpen = false;
            UseDoorSensorAlarm = false;
            UseTimingLockedDoor = false;
            UseSoundMsg = true;


            // Each weekday's validation slots go to ReadCard mode with zero times. ResetV2 runs on
            // the first slot after the inner loop, so its values override these.
            foreach (var weekItem in ReadCardValidataList)
            {
                foreach (ValidataTimeIntervalRecord item in weekItem.Items)
                {
                    item.Mode = ReadCardValidataMode.ReadCard;
                    item.BeginTime = TimeSpan.Zero;
                    item.EndTime = TimeSpan.Zero;
                }
                weekItem.Items[0].ResetV2();
            }

            // Timing-locked-door slots are zeroed. Unlike the two lists below, no first entry is
            // reset afterwards.
            foreach (var item in TimingLockedDoorList)
            {
                foreach (var timeItem in item.Items)
                {
                    timeItem.StartTime = TimeSpan.Zero;
                    timeItem.EndTime = TimeSpan.Zero;
                }
            }

            // Output-door-switch slots are zeroed here, and the first entry is reset at the end of
            // the method.
            foreach (var item in OutputDoorSwitchList)
            {
                foreach (var timeItem in item.Items)
                {
                    timeItem.StartTime = TimeSpan.Zero;
                    timeItem.EndTime = TimeSpan.Zero;
                }
            }

            // Door-sensor-alarm slots are zeroed here, and the first entry is reset at the end of
            // the method.
            foreach (var item in DoorSensorAlarmList)
            {
                foreach (var timeItem in item.Items)
                {
                    timeItem.StartTime = TimeSpan.Zero;
                    timeItem.EndTime = TimeSpan.Zero;
                }
            }

            // 重置现在的输出开关选项
            OutputDoorSwitchList[0].Items.ToList().ForEach(c => c.Reset());

            // 重置门磁报警选项
            DoorSensorAlarmList[0].Items.ToList().ForEach(c => c.Reset());
        }

        /// <summary>
        /// Each step sits inside the previous step's callback. A failed password or a Cancel stops
        /// the chain before any command is sent.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is built with the current communication password, and IsSuccessed decides
            // whether the flow continues.
            ValidataPasswordDialog dialog =
                new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialog.IsSuccessed)
                {
                    string buttonText = LanguageManager.GetString(CommKey.Comm_Key303);
                    MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

                    // 创建弹框，是否确认修改更新的对话框
                    MessageBoxEx.ShowDialog(buttonText, buttons, (dialogResult) =>
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            // 发送恢复出厂设置的命令
                            YKTCmdHelper.Cmd0x58160030(Device, (resultCode) =>
                            {
                                // The order matters. The UI must be set to defaults first, because
                                // FillParams copies the UI properties onto the device object.
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    btnDefault_Click(null, null);
                                    // If Device is not a CU5816A, the cast gives null and
                                    // FillParams returns at once, yet the success message below is
                                    // still shown.
                                    FillParams(Device as CU5816A);

                                    // Shown right after FillParams is called. It does not wait for
                                    // the Cmd0x0005 result, because no resultAction is passed.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key304));
                                }
                                else
                                {
                                    // A failed restore leaves the UI unchanged.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key305));
                                }
                            });
                        }
                    });
                }
            });
        }

        /// <summary>
        /// 界面参数初始化到公共变量
        /// </summary>
        /// <param name="device"></param>
        private void FillParams(CU5816A device, Action<YKTResultCode> resultAction = null)
        {
            // With a null device nothing is sent and resultAction is never called.
            if (device == null) return;

            // A zero TimeSpan used as the lower bound in the filter below. Entries with a start or
            // end of 00:00 still pass, because the test is >=.
            TimeSpan compareSapn = new TimeSpan(0, 0, 0);

            // A blank Password2 becomes DEFAULT_PWD. ParseParams reverses this by showing an empty
            // box when the device holds DEFAULT_PWD.
            device.Password = string.IsNullOrWhiteSpace(Password2) ? DEFAULT_PWD : Password2;
            device.SaveRecordMode = (int)SelectedSaveRecordMode;
            device.ReadCardTimeIntervalSecond = ReadCardTimeIntervalSecond;
            device.UseReadCardValidata = (int)SelectedReadCardDataValidataMode;
            device.UseMainBoardBuzzer = UseMainBoardBuzzer;
            device.UseCardBecomeDueRemind = UseCardBecomeDueRemind;
            device.UseMonitor = UseMonitor;
            device.UseFireFightingAlarm = UseFireFightingAlarm;
            device.CurrentFireFightingAlarmType = (int)SelectedFireFightingAlarmType;
            device.CurrentBanditAlarmType = (int)SelectedBanditAlarmType;
            device.TimeIntervalNameDic = OpenDoorTimeIntervalNameDic;

            // Each group's records are flattened into per-day intervals and stored under the
            // group's int key, added or replaced. Groups whose list comes out empty leave any
            // existing device entry for that key untouched.
            foreach (var item in OpenDoorTimeIntervalDic)
            {
                var tmpList = ConvertTo(item.Value);
                if (tmpList.Count > 0)
                {
                    var tmpValidataList = tmpList.FindAll((c) => c.StartTime >= compareSapn || c.EndTime >= compareSapn);
                    if (tmpValidataList != null && tmpValidataList.ToList().Count > 0)
                    {
                        if (!device.OpenDoorTimeIntervalList.ContainsKey((int)item.Key))
                        {
                            device.OpenDoorTimeIntervalList.Add((int)item.Key, tmpValidataList);
                        }
                        else
                        {
                            device.OpenDoorTimeIntervalList[(int)item.Key] = tmpValidataList;
                        }
                    }
                }
            }

            device.HolidayList = ConvertToHoliday(HolidayList.ToList());
            // KeyboardHead is the bitwise OR of the Tag of every checked item. For example,
            // checked tags A and B give A|B. With nothing checked it becomes
            // (int)KeyboardHeadType.None.
            device.KeyboardHead = 0;
            var keyboardSelectList = KeyboardList.Where(c => c.IsChecked);
            if (keyboardSelectList != null)
            {
                KeyboardHeadType keyboardHeads = KeyboardHeadType.None;
                keyboardSelectList.ToList().ForEach(c =>
                {
                    keyboardHeads |= c.Tag;
                });
                device.KeyboardHead = (int)keyboardHeads;
            }

            device.UseSoundMsg = UseSoundMsg;
            device.SoundMsgType = (int)SelectedSoundMsgType;
            device.SoundMsgBeginTime = SoundMsgBeginTime;
            device.SoundMsgEndTime = SoundMsgEndTime;
            // The switch list follows SoundRecordList order, and ParseParams maps it back by the
            // same index.
            device.SoundSwitch = SoundRecordList.Select(c => c.IsOpen).ToList();
            // ToList makes a new list, but it holds the same record objects as the UI. ParseParams
            // clones them on the way back.
            device.PasswordList = PasswordList.ToList();

            device.ReadCardType = (int)SelectedReadCardType;
            device.RelayOutputType = (int)SelectedRelayOutputType;
            device.OpenDoorSecond = OpenDoorSecond;
            device.UseIllegalCardReadAlarm = UseIllegalCardReadAlarm;
            device.UseSoundMsg = UseSoundMsg;
            device.UseKeyboardManager = UseKeyboardManager;

            // 是否使用常开模式
            device.NormallyOpenMode = (int)SelectedNormallyOpenMode;
            // NormallyOpenMode is stored alongside this flag whether or not normally-open is
            // enabled.
            device.UseNormallyOpen = UseNormallyOpen;
            device.UseDoorSensorAlarm = UseDoorSensorAlarm;

            // 是否启用重复刷卡
            device.UseRepeatCardInterval = UseRepeatCardInterval;
            device.CheckMode = (int)SelectedCheckMode;

            // 是否使用胁迫报警
            device.UseDuressAlarmPassword = UseDuressAlarmPassword;
            device.DuressPasswrod = DuressPasswrod;
            device.DuressAlarmMode = (int)SelectedAlarmMode;

            // 是否使用未关门报警
            device.UseOpenDoorTimeout = UseOpenDoorTimeout;
            device.TimeoutSecond = TimeoutSecond;

            device.RelayOutputTypeV2 = (int)SelectedRelayOutputTypeV2;
            device.ManagerPassword = ManagerPassword;

            // 记录首卡开锁
            device.FirstCardMode1 = (int)SelectedFirstCardMode1;
            device.FirstCardMode2 = (int)SelectedFirstCardMode2;

            // 记录工作人员
            device.BrushCardMode = (int)SelectedBrushCardMode;

            // 刷卡验证
            device.ReadCardValidataTimeList = ConvertTo(ReadCardValidataList.ToList(), false);

            device.BoardMode = BoardMode;
            device.UseExpandBoard = UseExpandBoard;
            // Every DoorItems entry is copied. ParseParams may drop entries past the sixteenth
            // when no expand board is used.
            device.DoorItems = DoorItems.ToList();

            // resultAction runs only when the result code is OK. On failure no callback and no
            // message are produced here.
            YKTCmdHelper.Cmd0x0005((obj, resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (resultAction != null)
                        resultAction(resultCode);
                }
            }, device);
        }

        /// <summary>
        /// 界面加载的时候初始化参数
        /// </summary>
        /// <param name="device"></param>
        private void ParseParams(CU5816A device)
        {
            // The inverse of FillParams, run when the view loads device data. Collections are
            // cleared or zeroed first, so values missing on the device show as empty or 00:00
            // rather than leftovers.
            if (device == null) return;

            // FillParams assigns OpenDoorTimeIntervalNameDic itself to device.TimeIntervalNameDic,
            // so both may refer to one dictionary. Copying the pairs to a list first keeps the
            // Clear below from wiping the names before they are re-added.
            var timeIntervalNames = device.TimeIntervalNameDic.ToList();
            DoorItems.Clear();
            // Zeroes all open-door slots so that only intervals present on the device end up
            // non-zero.
            foreach (var group in OpenDoorTimeIntervalDic.Values)
                group.ForEach(r => r.Items.ToList().ForEach(c => { c.StartTime = TimeSpan.Zero; c.EndTime = TimeSpan.Zero; }));
            OpenDoorTimeIntervalNameDic.Clear();
            PasswordList.Clear();

            // The inverse of the DEFAULT_PWD substitution in FillParams.
            Password2 = device.Password == DEFAULT_PWD ? string.Empty : device.Password;
            SelectedSaveRecordMode = (SaveRecordMode)device.SaveRecordMode;
            ReadCardTimeIntervalSecond = device.ReadCardTimeIntervalSecond;
            SelectedReadCardDataValidataMode = (ReadCardDataValidataMode)device.UseReadCardValidata;
            UseMainBoardBuzzer = device.UseMainBoardBuzzer;
            UseCardBecomeDueRemind = device.UseCardBecomeDueRemind;
            UseMonitor = device.UseMonitor;
            UseFireFightingAlarm = device.UseFireFightingAlarm;
            SelectedFireFightingAlarmType = (FireFightingAlarmType64)device.CurrentFireFightingAlarmType;
            SelectedBanditAlarmType = (BanditAlarmType)device.CurrentBanditAlarmType;

            foreach (var item in timeIntervalNames)
            {
                OpenDoorTimeIntervalNameDic.Add(item.Key, item.Value);
            }

            // Device keys are cast back to TimeIntervalGroup, and groups unknown to the UI are
            // skipped. Inside a group, the record is found by Order and the day slot by Week,
            // matching how ConvertTo produced them.
            foreach (var item in device.OpenDoorTimeIntervalList)
            {
                if (OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)item.Key))
                {
                    var timeIntervalRecordList = OpenDoorTimeIntervalDic[(TimeIntervalGroup)item.Key];
                    foreach (var timeIntervalItem in item.Value)
                    {
                        var timeIntervalRecord = timeIntervalRecordList.Find(c => c.Order == timeIntervalItem.Order);
                        var timeRecord = timeIntervalRecord.Items.ToList().Find(c => c.Week == timeIntervalItem.Week);
                        if (timeRecord != null)
                        {
                            timeRecord.StartTime = timeIntervalItem.StartTime;
                            timeRecord.EndTime = timeIntervalItem.EndTime;
                        }
                    }
                }
            }

            // Replaced with a new collection rather than refilled in place.
            HolidayList = new ObservableCollection<HolidayRecordV2>(ConvertToHoliday(device.HolidayList));

            foreach (var item in KeyboardList)
            {
                // An item is checked only when all bits of its Tag are set. For example,
                // KeyboardHead 0b0101 checks a 0b0100 tag but not a 0b0010 tag.
                if ((device.KeyboardHead & (int)item.Tag) == (int)item.Tag)
                    item.IsChecked = true;
                else
                    item.IsChecked = false;
            }

            UseSoundMsg = device.UseSoundMsg;
            SelectedSoundMsgType = (SoundMsgType)device.SoundMsgType;
            SoundMsgBeginTime = device.SoundMsgBeginTime;
            SoundMsgEndTime = device.SoundMsgEndTime;

            // Device entries beyond SoundRecordList's length are ignored, and UI entries beyond
            // the device's count keep their previous state.
            for (int i = 0; i < device.SoundSwitch.Count; i++)
            {
                if (SoundRecordList.Count > i)
                    SoundRecordList[i].IsOpen = device.SoundSwitch[i];
            }

            if (device.PasswordList != null && device.PasswordList.Count > 0)
            {
                for (int i = 0; i < device.PasswordList.Count; i++)
                {
                    // Clones keep UI edits from altering the device object's password records.
                    PasswordList.Add(device.PasswordList[i].Clone());
                }
            }

            // The name field follows the currently selected group. If the device has no name for
            // it, the old text stays.
            if (OpenDoorTimeIntervalNameDic.ContainsKey((int)SelectedTimeIntervalGroup))
            {
                TimeIntervalName = OpenDoorTimeIntervalNameDic[(int)SelectedTimeIntervalGroup];
            }

            SelectedReadCardType = (ReadCardType)device.ReadCardType;
            SelectedRelayOutputType = (RelayOutputType)device.RelayOutputType;
            OpenDoorSecond = device.OpenDoorSecond;
            UseIllegalCardReadAlarm = device.UseIllegalCardReadAlarm;
            UseSoundMsg = device.UseSoundMsg;
            UseKeyboardManager = device.UseKeyboardManager;
            SelectedNormallyOpenMode = (NormallyOpenMode)device.NormallyOpenMode;
            UseNormallyOpen = device.UseNormallyOpen;
            UseDoorSensorAlarm = device.UseDoorSensorAlarm;
            UseRepeatCardInterval = device.UseRepeatCardInterval;
            SelectedCheckMode = (CheckMode)device.CheckMode;
            UseDuressAlarmPassword = device.UseDuressAlarmPassword;
            DuressPasswrod = device.DuressPasswrod;
            SelectedAlarmMode = (AlarmMode)device.DuressAlarmMode;
            UseOpenDoorTimeout = device.UseOpenDoorTimeout;
            TimeoutSecond = device.TimeoutSecond;
            SelectedRelayOutputTypeV2 = (RelayOutputTypeV2)device.RelayOutputTypeV2;
            ManagerPassword = device.ManagerPassword;
            SelectedFirstCardMode1 = (FirstCardMode1)device.FirstCardMode1;
            SelectedFirstCardMode2 = (FirstCardMode2)device.FirstCardMode2;
            SelectedBrushCardMode = (BrushCardMode)device.BrushCardMode;

            // Validation slots are located by weekday, then by Order. Only slots that exist and
            // are ValidataTimeIntervalRecord receive the times and mode.
            foreach (var item in device.ReadCardValidataTimeList)
            {
                var weekTimeIntervalRecord = ReadCardValidataList.ToList().Find(c => c.DayWeek == item.Week);
                var timeIntervalRecord = weekTimeIntervalRecord.Items.ToList().Find(c => c.Order == item.Order);
                if (timeIntervalRecord != null && timeIntervalRecord is ValidataTimeIntervalRecord)
                {
                    var tmpTimeIntervalRecord = timeIntervalRecord as ValidataTimeIntervalRecord;
                    tmpTimeIntervalRecord.BeginTime = item.StartTime;
                    tmpTimeIntervalRecord.EndTime = item.EndTime;
                    tmpTimeIntervalRecord.Mode = (ReadCardValidataMode)item.Mode;
                }
            }

            // Without an expand board, only indices 0–15 are shown. For example, 32 device items
            // with UseExpandBoard false add 16. With the board, all items are added.
            for (int i = 0; i < device.DoorItems.Count; i++)
            {
                if (!device.UseExpandBoard && i == 16) break;
                DoorItems.Add(device.DoorItems[i]);
            }

            BoardMode = device.BoardMode;
            UseExpandBoard = device.UseExpandBoard;
        }

        /// <summary>
        /// 检测逻辑
        /// </summary>
        /// <returns></returns>
        private bool Check()
        {
            // Duplicates are found with Distinct, which uses the record type's equality. Fewer
            // distinct items than total means a warning and false. A null or empty list passes.
            if (PasswordList != null && PasswordList.Count > 0)
            {
                if (PasswordList.Distinct().ToList().Count < PasswordList.Count)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key306));
                    return false;
                }
            }

            return true;
        }

        #region 辅助方法
        /// <summary>
        /// 转换节假日的类型
        /// </summary>
        /// <param name="recordList"></param>
        /// <returns></returns>
        private List<BLHoliday> ConvertToHoliday(List<HolidayRecordV2> recordList)
        {
            // A null input gives an empty list, never null.
            List<BLHoliday> tmpList = new List<BLHoliday>();
            if (recordList != null)
                recordList.ForEach(c => tmpList.Add(ConvertToHoliday(c)));

            return tmpList;
        }

        /// <summary>
        /// 节假日转换
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private BLHoliday ConvertToHoliday(HolidayRecordV2 record)
        {
            // The enum mode travels as int, and the reverse overload casts it back to HolidayMode.
            return new BLHoliday()
            {
                Name = record.HolidayName,
                StartTime = record.StartHolidayTime,
                EndTime = record.EndHolidayTime,
                Remark = record.Remark,
                UseLoop = record.UseLoop,
                IsProhibitOpenDoor = record.IsProhibitOpenDoor,
                HolidayMode = (int)record.Mode,
            };
        }

        /// <summary>
        /// 转换节假日的类型
        /// </summary>
        /// <param name="recordList"></param>
        /// <returns></returns>
        private List<HolidayRecordV2> ConvertToHoliday(List<BLHoliday> recordList)
        {
            // A null input gives an empty list, never null.
            List<HolidayRecordV2> tmpList = new List<HolidayRecordV2>();
            if (recordList != null)
                recordList.ForEach(c => tmpList.Add(ConvertToHoliday(c)));

            return tmpList;
        }

        /// <summary>
        /// 节假日转换
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private HolidayRecordV2 ConvertToHoliday(BLHoliday record)
        {
            return new HolidayRecordV2()
            {
                HolidayName = record.Name,
                StartHolidayTime = record.StartTime,
                EndHolidayTime = record.EndTime,
                Remark = record.Remark,
                UseLoop = record.UseLoop,
                IsProhibitOpenDoor = record.IsProhibitOpenDoor,
                Mode = (HolidayMode)record.HolidayMode,
            };
        }

        /// <summary>
        /// 转换节假日的类型
        /// </summary>
        /// <param name="recordList"></param>
        /// <returns></returns>
        private List<HolidayInfo> ConvertToHolidayV2(List<HolidayRecordV2> recordList)
        {
            // Expands each holiday into one HolidayInfo per day, with Order numbered consecutively
            // from 1 across all records. For example, records with DayCount 1 and 3 give Orders
            // 1–4, the last three on the start day, +1 and +2. A DayCount of 0 or less takes the
            // else branch, whose loop adds nothing.
            List<HolidayInfo> tmpList = new List<HolidayInfo>();
            if (recordList != null && recordList.Count > 0)
            {
                int count = 1;
                foreach (var item in recordList)
                {
                    if (item.DayCount == 1)
                    {
                        HolidayInfo record = new HolidayInfo();
                        record.Mode = (byte)item.Mode;
                        record.IsLoop = item.UseLoop;
                        record.Order = (byte)count;
                        record.HolidayTime = item.StartHolidayTime;
                        tmpList.Add(record);
                        count += 1;
                    }
                    else
                    {
                        for (int i = 0; i < item.DayCount; i++)
                        {
                            HolidayInfo record = new HolidayInfo();
                            record.Mode = (byte)item.Mode;
                            record.IsLoop = item.UseLoop;
                            record.Order = (byte)count;
                            record.HolidayTime = item.StartHolidayTime.AddDays(i);
                            tmpList.Add(record);
                            count += 1;
                        }
                    }
                }
            }

            return tmpList;
        }
        #endregion

        #region 通用的公共方法
        /// <summary>
        /// 从界面的实体转换为逻辑实体
        /// </summary>
        /// <param name="recordList"></param>
        /// <returns></returns>
        private List<BLOpenDoorTimeInterval> ConvertTo(List<TimeIntervalBH804RecordV2> recordList)
        {
            // Flattens every record's day items into one list. A null input gives an empty list.
            List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();
            if (recordList != null)
                recordList.ForEach(c => tmpList.AddRange(ConvertTo(c)));

            return tmpList;
        }

        /// <summary>
        /// 从界面的实体转换为逻辑实体
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private List<BLOpenDoorTimeInterval> ConvertTo(TimeIntervalBH804RecordV2 record)
        {
            // Each day item becomes one interval carrying the record's Order and the item's Week.
            // ParseParams relies on this Order/Week pair to put values back into the right slot.
            List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();

            foreach (var item in record.Items)
            {
                var tmpItem = new BLOpenDoorTimeInterval();
                tmpItem.StartTime = item.StartTime;
                tmpItem.EndTime = item.EndTime;
                // 让时区的顺序也实现动态化
                tmpItem.Order = record.Order;
                tmpItem.Week = item.Week;
                tmpList.Add(tmpItem);
            }

            return tmpList;
        }
        #endregion
    }

}
