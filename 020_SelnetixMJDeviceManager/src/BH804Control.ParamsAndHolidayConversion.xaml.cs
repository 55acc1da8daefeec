/*
 * Moves an access-control device's settings between this form and the device object, in both
 * directions. The button handlers read settings from the hardware, restore form defaults, or
 * factory-reset the device. FillParams writes form properties into a BHCommDevice and saves it
 * with Cmd0x0005, and ParseParams rebuilds the form from a device. The converters map the form's
 * holiday and time-interval records to and from the device's record types. Both directions share
 * OpenDoorTimeIntervalDic and OpenDoorTimeIntervalNameDic, and IsInProcessOfLoading is set while a
 * download runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.MJDeviceManager
{
    public partial class BH804Control : UserControl, YKT.Windows.IBindingControl
    {
        /// <summary>
        /// After the user confirms, reads the device's and its doors' settings in one command,
        /// shows them on the form, then saves the device and each door locally.
        /// </summary>
        private void btnAllDownload_Click(object sender, RoutedEventArgs e)
        {
            CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key294), CustomControl.MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == CustomControl.DialogResultEx.OK)
                {
                    try
                    {
                        // Set before the command starts and cleared in both result callbacks, so
                        // the form stays in loading state until every save has finished or the
                        // command fails.
                        IsInProcessOfLoading = true;
                        List<BHCommDoor> doorList = new List<BHCommDoor>();
                        var cloneDevice = GetCloneDevice();
                        ((Selnetix.DataStructure.Container)Device).Childs.ToList().ForEach(c => {
                            // Children with no tree node are skipped, and only nodes whose type is
                            // BHCommDoor or a subclass of it are sent as doors.
                            CustomControl.BaseViewNode nodData = YKT.Windows.DeviceTreeHelper.Single.GetNode(c);
                            if (nodData != null && BaseObject.IsSubclassOf((ObjectType)nodData.TypeID, ObjectType.BHCommDoor))
                            {
                                BHCommDoor door = nodData.ObjectInfo as BHCommDoor;
                                doorList.Add(door);
                            }
                        });

                        // The command is sent for a clone of Device, and the callback receives the
                        // device and door list it filled in.
                        YKT.Windows.YKTCmdHelper.Cmd0x8040031(cloneDevice, doorList, (resultCode, resultDev, resultDoorList) =>
                        {
                            if (YKT.Comm.YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The form is refreshed from the returned device before anything
                                // is saved, so it shows what was read even while the saves are
                                // still running.
                                ParseParams(resultDev);
                                List<BaseObject> lst = new List<BaseObject>();
                                lst.Add(resultDev);
                                lst.AddRange(resultDoorList);
                                // Saves the device and then each door one at a time. The next save
                                // starts from the previous save's callback whatever resultCode2
                                // is, and the final action runs after the last save.
                                CommFunction.AsynForeachList(lst, (obj, nextAction) => {
                                    YKT.Windows.YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKT.Comm.YKTResultCode resultCode2) => { nextAction(); }, obj);
                                }, () => { IsInProcessOfLoading = false; CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key295)); });
                            }
                            else
                            {
                                IsInProcessOfLoading = false;
                                CustomControl.MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key296), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Ends up here if building the door list or starting the command throws,
                        // for example with an InvalidCastException when Device is not a Container.
                        CustomControl.MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key297), ex.Message));
                    }
                }
            });
        }

        /// <summary>
        /// Only resets the form's properties and sends one door command. The device object is not
        /// changed unless FillParams runs afterwards, as btnReset_Click does.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Each character sets the SoundRecordList entry at the same index, and '1' means open.
            // For example, index 5 is '1', so entry 5 is opened while entries 0 to 4 are closed.
            // Entries past the 32nd character keep their state.
            string str = "00000100010111110011111111000000";
            SelectedSaveRecordMode = SaveRecordMode.Loop;

            KeyboardList.ToList().ForEach(c => { c.IsChecked = true; });
            InterlockList.ToList().ForEach(c => { c.IsChecked = false; });
            SelectedFireFightingAlarmType = FireFightingAlarmType.Mode1;
            SelectedBanditAlarmType = BanditAlarmType.Mode1;
            ReadCardTimeIntervalSecond = 10;
            SelectedReadCardDataValidataMode = ReadCardDataValidataMode.Close;
            UseMainBoardBuzzer = true;
            UseMonitor = true;
            HolidayList.Clear();
            PasswordList.Clear();
            for (int i = 0; i < SoundRecordList.Count; i++)
            {
                if (SoundRecordList.Count > i && str.Length > i)
                {
                    SoundRecordList[i].IsOpen = (str[i] == '1');
                }
            }

            // Only the group currently shown in OpenDoorTimeIntervalList is zeroed, and the other
            // groups in OpenDoorTimeIntervalDic keep their times. Zeroed items have equal start
            // and end, so FillParams leaves them out.
            foreach (var TimeInterval in OpenDoorTimeIntervalList)
            {
                foreach (var TimeIntervalItem in TimeInterval.Items)
                {
                    TimeIntervalItem.StartTime = TimeSpan.Zero;
                    TimeIntervalItem.EndTime = TimeSpan.Zero;
                }
            }

            // Runs after the zeroing, so whatever Reset sets on the first record's items overrides
            // the zero times.
            OpenDoorTimeIntervalList[0].Items.ToList().ForEach(c => { c.Reset(); });

            BHCommDevice device = Device as BHCommDevice;
            
            List<byte> doorList = new List<byte> { 0x01, 0x01, 0x01, 0x01 };

            // The completion message is shown whatever resultCode the command returns.
            YKT.Windows.YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, resultCode => { CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key302)); });
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // The reset goes ahead only after the user enters the communication password and then
            // confirms a second time.
            YKT.Windows.ValidataPasswordDialog dialog = new YKT.Windows.ValidataPasswordDialog(YKT.Windows.YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialog.IsSuccessed)
                {
                    CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key303), CustomControl.MessageBoxButtons.OKCancel, dialogResult =>
                    {
                        if (dialogResult == CustomControl.DialogResultEx.OK)
                        {
                            YKT.Windows.YKTCmdHelper.Cmd0x8040030(Device, resultCode =>
                            {
                                if (YKT.Comm.YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Defaults must be applied before FillParams so that the
                                    // values written into Device and saved are the defaults. Note
                                    // that btnDefault_Click also sends its door command at this
                                    // point.
                                    btnDefault_Click(null, null);
                                    FillParams(Device as BHCommDevice);
                                    CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key304));
                                }
                                else
                                {
                                    CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key305));
                                }
                            });
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Copies every form setting into device, then saves it with Cmd0x0005 without looking at
        /// the result. Does nothing when device is null.
        /// </summary>
        private void FillParams(BHCommDevice device, Action<YKT.Comm.YKTResultCode> resultAction = null)
        {
            if (device == null)
            {
                return;
            }

            // A zero span, so the subtraction in the filter leaves StartTime unchanged.
            TimeSpan compareSapn = new TimeSpan(0, 0, 0);

            // A blank form password is stored as DEFAULT_PWD, and ParseParams turns DEFAULT_PWD
            // back into an empty field.
            device.Password = string.IsNullOrWhiteSpace(Password2) ? DEFAULT_PWD : Password2;

            device.SaveRecordMode = (int)SelectedSaveRecordMode;
            device.FQHMode = (int)SelectedFQHMode;
            device.ReadCardTimeIntervalSecond = ReadCardTimeIntervalSecond;
            device.UseReadCardValidata = (int)SelectedReadCardDataValidataMode;
            device.UseMainBoardBuzzer = UseMainBoardBuzzer;
            device.UseCardBecomeDueRemind = UseCardBecomeDueRemind;
            device.UseMonitor = UseMonitor;
            device.UseBlackListAlarm = UseBlackListAlarm;
            device.UseAntiDetection = UseAntiDetection;
            device.UseChecked485 = UseChecked485;
            device.UseFireFightingAlarm = UseFireFightingAlarm;
            device.CurrentFireFightingAlarmType = (int)SelectedFireFightingAlarmType;
            device.UseSmogAlarm = UseSmogAlarm;
            device.CurrentSmogAlarmType = (int)SelectedSmogAlarmType;
            device.UseBanditAlarm = UseBanditAlarm;
            device.CurrentBanditAlarmType = (int)SelectedBanditAlarmType;

            // The device receives the form's own dictionary, not a copy, which is why ParseParams
            // copies the names before clearing it.
            device.TimeIntervalNameDic = OpenDoorTimeIntervalNameDic;
            foreach (var kv in OpenDoorTimeIntervalDic)
            {
                var list = ConvertTo(kv.Value);
                if (list.Count > 0)
                {
                    // Keeps only items whose start and end differ. For example, 08:00–18:00 is
                    // kept and 00:00–00:00 is dropped.
                    var blTimeIntervalList = list.FindAll(c => c.StartTime - compareSapn != c.EndTime);
                    if (blTimeIntervalList != null && blTimeIntervalList.ToList().Count > 0)
                    {
                        // Adds or replaces the group's entry. A group whose items all have equal
                        // start and end is neither added nor removed, so the device keeps whatever
                        // list it held for that key.
                        if (!device.OpenDoorTimeIntervalList.ContainsKey((int)kv.Key))
                        {
                            device.OpenDoorTimeIntervalList.Add((int)kv.Key, blTimeIntervalList);
                        }
                        else
                        {
                            device.OpenDoorTimeIntervalList[(int)kv.Key] = blTimeIntervalList;
                        }
                    }
                }
            }

            device.HolidayList = ConvertToHoliday(HolidayList.ToList());

            device.KeyboardHead = 0;
            var checkedKeyboards = KeyboardList.Where(c => c.IsChecked);
            if (checkedKeyboards != null)
            {
                KeyboardHeadType keyboardHeads = KeyboardHeadType.None;
                // The Tags of the checked keyboard items are OR-ed into one flag value. For
                // example, tags 0b0010 and 0b0100 give 0b0110.
                checkedKeyboards.ToList().ForEach(c => { keyboardHeads |= c.Tag; });
                device.KeyboardHead = (int)keyboardHeads;
            }

            // One bool per interlock item, in list order, which ParseParams reads back by index.
            device.Interlock = InterlockList.Select(c => c.IsChecked).ToList();

            device.TotalCountLimit = TotalCountLimit;
            device.DoorLimit1 = DoorLimit1;
            device.DoorLimit2 = DoorLimit2;
            device.DoorLimit3 = DoorLimit3;
            device.DoorLimit4 = DoorLimit4;
            device.DoorPersonnel1 = DoorPersonnel1;
            device.DoorPersonnel2 = DoorPersonnel2;
            device.DoorPersonnel3 = DoorPersonnel3;
            device.DoorPersonnel4 = DoorPersonnel4;
            device.UseMainEngine = UseMainEngine;
            device.EnterSecond = EnterSecond;
            device.LeaveSecond = LeaveSecond;
            device.BFPwd = BFPwd;
            device.CFPwd = CFPwd;
            device.AlarmSecond = (uint)AlarmSecond;
            device.UseSoundMsg = UseSoundMsg;
            device.SoundMsgType = (int)SelectedSoundMsgType;
            device.SoundMsgBeginTime = SoundMsgBeginTime;
            device.SoundMsgEndTime = SoundMsgEndTime;
            device.BFAlarmState = BFAlarmState;
            device.BFType = (int)SelectedBFType;

            device.SoundSwitch = SoundRecordList.Select(c => c.IsOpen).ToList();

            // ToList gives the device a new list, but the password objects in it are shared with
            // the form.
            device.PasswordList = PasswordList.ToList();

            // The callback is empty, so a failed save is not reported here.
            YKT.Windows.YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKT.Comm.YKTResultCode resultCode) => {
            }, device);
        }

        /// <summary>
        /// Rebuilds every form property from device; the inverse of FillParams. Does nothing when
        /// device is null.
        /// </summary>
        private void ParseParams(BHCommDevice device)
        {
            if (device == null)
            {
                return;
            }

            // FillParams hands the form's name dictionary to the device, so the names are copied
            // before it is cleared.
            var timeIntervalNames = device.TimeIntervalNameDic.ToList();
            // After clearing, every TimeIntervalGroup value gets a fresh record list from Create,
            // so groups the device lacks still have records to show.
            OpenDoorTimeIntervalDic.Clear();
            OpenDoorTimeIntervalNameDic.Clear();
            PasswordList.Clear();
            ((TimeIntervalGroup[])Enum.GetValues(typeof(TimeIntervalGroup))).ToList().ForEach(c => { OpenDoorTimeIntervalDic.Add(c, YKT.Windows.TimeIntervalBH804RecordV2.Create().ToList()); });
            Password2 = device.Password == DEFAULT_PWD ? string.Empty : device.Password;
            SelectedSaveRecordMode = (SaveRecordMode)device.SaveRecordMode;
            SelectedFQHMode = (FQHMode)device.FQHMode;
            ReadCardTimeIntervalSecond = device.ReadCardTimeIntervalSecond;
            SelectedReadCardDataValidataMode = (ReadCardDataValidataMode)device.UseReadCardValidata;
            UseMainBoardBuzzer = device.UseMainBoardBuzzer;
            UseCardBecomeDueRemind = device.UseCardBecomeDueRemind;
            UseMonitor = device.UseMonitor;
            UseBlackListAlarm = device.UseBlackListAlarm;
            UseAntiDetection = device.UseAntiDetection;
            UseChecked485 = device.UseChecked485;
            UseFireFightingAlarm = device.UseFireFightingAlarm;
            SelectedFireFightingAlarmType = (FireFightingAlarmType)device.CurrentFireFightingAlarmType;
            UseSmogAlarm = device.UseSmogAlarm;
            SelectedSmogAlarmType = (SmogAlarmType)device.CurrentSmogAlarmType;
            UseBanditAlarm = device.UseBanditAlarm;
            SelectedBanditAlarmType = (BanditAlarmType)device.CurrentBanditAlarmType;

            foreach (var kv in timeIntervalNames)
            {
                OpenDoorTimeIntervalNameDic.Add(kv.Key, kv.Value);
            }

            // Device keys that are not TimeIntervalGroup values are skipped. Each stored interval
            // finds its record by Order and then its item by Week, and intervals with no matching
            // Week are ignored.
            foreach (var kv in device.OpenDoorTimeIntervalList)
            {
                if (OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)kv.Key))
                {
                    var intervalList = OpenDoorTimeIntervalDic[(TimeIntervalGroup)kv.Key];
                    foreach (var item in kv.Value)
                    {
                        var time = intervalList.Find(c => c.Order == item.Order)
                            .Items.ToList().Find(c => c.Week == item.Week);
                        if (time != null)
                        {
                            time.StartTime = item.StartTime;
                            time.EndTime = item.EndTime;
                        }
                    }
                }
            }

            // The new collection holds the same record objects as the dictionary, so edits made
            // through the displayed list are what FillParams later reads from
            // OpenDoorTimeIntervalDic.
            OpenDoorTimeIntervalList = new ObservableCollection<YKT.Windows.TimeIntervalBH804RecordV2>(OpenDoorTimeIntervalDic[SelectedTimeIntervalGroup]);
            HolidayList = new ObservableCollection<YKT.Windows.HolidayRecordV2>(ConvertToHoliday(device.HolidayList));

            foreach (var item in KeyboardList)
            {
                // An item is checked only when all bits of its Tag are set. For example, with
                // KeyboardHead 0b0110, tag 0b0010 is checked and tag 0b1000 is not.
                item.IsChecked = ((device.KeyboardHead & (int)item.Tag) == (int)item.Tag);
            }

            // Only indices present in both lists are copied, and extra form items keep their
            // previous state.
            for (int i = 0; i < InterlockList.Count; i++)
            {
                if (device.Interlock != null && device.Interlock.Count > i)
                {
                    InterlockList[i].IsChecked = device.Interlock[i];
                }
            }

            TotalCountLimit = device.TotalCountLimit;
            DoorLimit1 = device.DoorLimit1;
            DoorLimit2 = device.DoorLimit2;
            DoorLimit3 = device.DoorLimit3;
            DoorLimit4 = device.DoorLimit4;
            DoorPersonnel1 = device.DoorPersonnel1;
            DoorPersonnel2 = device.DoorPersonnel2;
            DoorPersonnel3 = device.DoorPersonnel3;
            DoorPersonnel4 = device.DoorPersonnel4;
            UseMainEngine = device.UseMainEngine;
            EnterSecond = device.EnterSecond;
            LeaveSecond = device.LeaveSecond;
            BFPwd = device.BFPwd;
            CFPwd = device.CFPwd;
            AlarmSecond = (int)device.AlarmSecond;
            UseSoundMsg = device.UseSoundMsg;
            SelectedSoundMsgType = (SoundMsgType)device.SoundMsgType;
            SoundMsgBeginTime = device.SoundMsgBeginTime;
            SoundMsgEndTime = device.SoundMsgEndTime;
            BFAlarmState = device.BFAlarmState;
            SelectedBFType = (BFType)device.BFType;

            // Device entries beyond SoundRecordList's length are ignored.
            for (int i = 0; i < device.SoundSwitch.Count; i++)
            {
                if (SoundRecordList.Count > i)
                {
                    SoundRecordList[i].IsOpen = device.SoundSwitch[i];
                }
            }

            if (device.PasswordList != null && device.PasswordList.Count > 0)
            {
                for (int i = 0; i < device.PasswordList.Count; i++)
                {
                    // Each password is cloned, so editing the form's list doesn't change the
                    // device's objects.
                    PasswordList.Add(device.PasswordList[i].Clone());
                }
            }

            // If the selected group has no stored name, TimeIntervalName keeps its current value.
            if (OpenDoorTimeIntervalNameDic.ContainsKey((int)SelectedTimeIntervalGroup))
            {
                TimeIntervalName = OpenDoorTimeIntervalNameDic[(int)SelectedTimeIntervalGroup];
            }
        }

        /// <summary>
        /// Returns false and shows a message when PasswordList holds duplicates, as judged by
        /// Distinct using the item type's Equals and GetHashCode.
        /// </summary>
        private bool Check()
        {
            if (PasswordList != null && PasswordList.Count > 0 && PasswordList.Distinct().ToList().Count < PasswordList.Count)
            {
                CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key306));
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null list gives an empty list. Each record is mapped field by field, with the mode
        /// enum stored as its int value.
        /// </summary>
        private List<BLHoliday> ConvertToHoliday(List<YKT.Windows.HolidayRecordV2> recordList)
        {
            List<BLHoliday> tmpList = new List<BLHoliday>();
            if (recordList != null)
            {
                recordList.ForEach(c => {
                    tmpList.Add(ConvertToHoliday(c));
                });
            }
            return tmpList;
        }

        private BLHoliday ConvertToHoliday(YKT.Windows.HolidayRecordV2 record)
        {
            return new BLHoliday()
            {
                Name = record.HolidayName,
                StartTime = record.StartHolidayTime,
                EndTime = record.EndHolidayTime,
                Remark =  record.Remark,
                UseLoop =  record.UseLoop,
                IsProhibitOpenDoor = record.IsProhibitOpenDoor,
                HolidayMode =  (int)record.Mode
            };
        }

        /// <summary>
        /// The reverse of the form-to-device holiday mapping. It casts HolidayMode back to the
        /// form's enum, and a null list gives an empty list.
        /// </summary>
        private List<YKT.Windows.HolidayRecordV2> ConvertToHoliday(List<BLHoliday> recordList)
        {
            List<YKT.Windows.HolidayRecordV2> tmpList = new List<YKT.Windows.HolidayRecordV2>();
            if (recordList != null)
            {
                recordList.ForEach(c => {
                    tmpList.Add(ConvertToHoliday(c));
                });
            }
            return tmpList;
        }

        private YKT.Windows.HolidayRecordV2 ConvertToHoliday(BLHoliday record)
        {
            return new YKT.Windows.HolidayRecordV2()
            {
                HolidayName = record.Name,
                StartHolidayTime = record.StartTime,
                EndHolidayTime = record.EndTime,
                Remark = record.Remark,
                UseLoop = record.UseLoop,
                IsProhibitOpenDoor = record.IsProhibitOpenDoor,
                Mode =  (YKT.Windows.HolidayMode)record.HolidayMode
            };
        }

        /// <summary>
        /// Expands each holiday record into one HolidayInfo per day, numbered by a single running
        /// Order that starts at 1. For example, records with DayCount 1 and 3 starting on day D
        /// give Orders 1, then 2, 3 and 4 for D, D+1 and D+2.
        /// </summary>
        private List<HolidayInfo> ConvertToHolidayV2(List<YKT.Windows.HolidayRecordV2> recordList)
        {
            var tmpList = new List<HolidayInfo>();
            if (recordList != null && recordList.Count > 0)
            {
                var Order = 1;
                foreach (var record in recordList)
                {
                    if (record.DayCount == 1)
                    {
                        var blRecord = new HolidayInfo();
                        blRecord.Mode = (byte)record.Mode;
                        blRecord.IsLoop = record.UseLoop;
                        blRecord.Order = (byte)Order;
                        blRecord.HolidayTime = record.StartHolidayTime;
                        tmpList.Add(blRecord);
                        Order++;
                    }
                    else
                    {
                        // A DayCount of 0 or less makes this loop run zero times, so the record
                        // adds nothing.
                        for (int i = 0; i < record.DayCount; i++)
                        {
                            var blRecord = new HolidayInfo();
                            blRecord.Mode = (byte)record.Mode;
                            blRecord.IsLoop = record.UseLoop;
                            // Order is cast to byte, so in the default unchecked context the 256th
                            // day gets Order 0.
                            blRecord.Order = (byte)Order;
                            blRecord.HolidayTime = record.StartHolidayTime.AddDays(i);
                            tmpList.Add(blRecord);
                            Order++;
                        }
                    }
                }
            }
            return tmpList;
        }

        /// <summary>
        /// Flattens the records into one list of intervals. A null list gives an empty list.
        /// </summary>
        private List<BLOpenDoorTimeInterval> ConvertTo(List<YKT.Windows.TimeIntervalBH804RecordV2> recordList)
        {
            List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();
            if (recordList != null)
            {
                recordList.ForEach(c => {
                    tmpList.AddRange(ConvertTo(c));
                });
            }
            return tmpList;
        }

        /// <summary>
        /// Makes one interval per item, taking Order from the record and Week from the item. For
        /// example, a record with seven items gives seven intervals that share its Order.
        /// </summary>
        private List<BLOpenDoorTimeInterval> ConvertTo(YKT.Windows.TimeIntervalBH804RecordV2 record)
        {
            List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();
            foreach (var item in record.Items)
            {
                var blRecord = new BLOpenDoorTimeInterval();
                blRecord.StartTime = item.StartTime;
                blRecord.EndTime = item.EndTime;
                blRecord.Order = record.Order;
                blRecord.Week = item.Week;
                tmpList.Add(blRecord);
            }
            return tmpList;
        }
    }
}
