/*
 * Handles the door actions and parameter syncing on a CU5816A device's control page. The button
 * handlers read the rows checked in DoorItems, send one YKTCmdHelper command to Device, and on an
 * OK reply call FillParams and show a localized message. The grid selection handlers copy the
 * selected door's schedule and flags into the page properties used for editing. The sync actions
 * download function parameters and open-door time groups into page state, or upload those groups
 * to one device or a batch. Each sync action takes a callback and calls it on every path, whether
 * the user confirms, cancels, succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// Interaction logic for CU5816AControl.xaml
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        #region 事件
        /// <summary>
        /// Sets SelectedTime as the open-door time on every checked door and sends the per-door
        /// values to the device, keyed by door Index.
        /// </summary>
        private void btnSetOpenDoorTime_Click(object sender, RoutedEventArgs e)
        {
            if (Device != null)
            {
                // ToList gives a new list, so filtering works on a snapshot of the rows, but the
                // items are the same row objects, so the writes below change the grid rows.
                var selectDoorList = DoorItems.ToList().FindAll(c => c.IsChecked == true);

                Dictionary<int, UInt16> dicOpenDoorTime = new Dictionary<int, UInt16>();

                // The rows get the new value before the command is sent, so they hold it whatever
                // the device replies. Only the first row seen for a given Index goes into the
                // dictionary.
                foreach (var item in selectDoorList)
                {
                    item.OpenDoorTime = SelectedTime;
                    if (!dicOpenDoorTime.ContainsKey(item.Index))
                    {
                        dicOpenDoorTime.Add(item.Index, (ushort)item.OpenDoorTime);
                    }
                }
                // With nothing checked, the dictionary is empty and no command is sent; the user
                // gets the selection prompt instead.
                if (dicOpenDoorTime.Count > 0)
                {
                    YKTCmdHelper.Cmd0x58160035((resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // FillParams runs only on an OK reply, so the cached device parameters
                            // track only what the device accepted.
                            FillParams(Device as CU5816A);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(resultCode)));
                        }
                    },Device.IP, dicOpenDoorTime);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2967));
                }
            }
        }

        /// <summary>
        /// Works like the open-door-time handler, but sends SelectedRelayOutputType for the checked
        /// doors, keyed by door Index.
        /// </summary>
        private void btnSetRelayOutput_Click(object sender, RoutedEventArgs e)
        {
            if (Device != null)
            {
                var selectDoorList = DoorItems.ToList().FindAll(c => c.IsChecked == true);

                Dictionary<int, RelayOutputType> dicRelayOutputType = new Dictionary<int, RelayOutputType>();

                foreach (var item in selectDoorList)
                {
                    // As above, the row changes before the command, and duplicate Index values
                    // keep only the first row.
                    item.RelayOutputType = SelectedRelayOutputType;
                    if (!dicRelayOutputType.ContainsKey(item.Index))
                    {
                        dicRelayOutputType.Add(item.Index, item.RelayOutputType);
                    }
                }
                if (dicRelayOutputType.Count > 0)
                {
                    YKTCmdHelper.Cmd0x58160036((resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(Device as CU5816A);

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(resultCode)));
                        }
                    }, Device.IP, dicRelayOutputType);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2967));
                }
            }
        }

        /// <summary>
        /// Sends one door action to the checked doors. The action is picked by the Tag of the
        /// PathButton that raised the event.
        /// </summary>
        private void btnSetDoorAction_Click(object sender, RoutedEventArgs e)
        {
            if (Device != null)
            {
                var btn = sender as PathButton;
                // The Tag must parse as an int. Values 1 to 5 select an action, and any other
                // number falls back to OpenDoor.
                var type = int.Parse(btn.Tag.ToString());

                DoorAction tmpAction;
                List<byte> byteResultList = new List<byte>();

                // The count check comes before any work on the list, so an empty selection returns
                // early with the selection prompt.
                var checkedCount = DoorItems.Count(c => c.IsChecked == true);
                if (checkedCount <= 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2967));
                    return;
                }

                // The flags of all doors are passed, including unchecked ones, in DoorItems order.
                // A door's position in this list is what ties it to its flag in the converted byte
                // list.
                List<bool> resultList = DoorItems.ToList().Select(c => c.IsChecked).ToList();
                byteResultList = AuthorizeCardInfo64.ConvertStateToByte(resultList, 9);
                switch (type)
                {
                    case 1: tmpAction = DoorAction.OpenDoor; break;
                    case 2: tmpAction = DoorAction.CloseDoor; break;
                    case 3: tmpAction = DoorAction.NormallyOpen; break;
                    case 4: tmpAction = DoorAction.Unlock; break;
                    case 5: tmpAction = DoorAction.Lock; break;
                    default: tmpAction = DoorAction.OpenDoor; break;
                }

                // The command takes the device object rather than its IP. The reply handler
                // changes local rows only after an OK code.
                YKTCmdHelper.Cmd0x5816001A(Device as CU5816A, byteResultList, tmpAction, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // After Unlock or Lock, UseLock on each checked row is set to true for
                        // Unlock and false for Lock.
                        if (tmpAction == DoorAction.Unlock || tmpAction == DoorAction.Lock)
                        {
                            var doorInfo = DoorItems.ToList().FindAll(c => c.IsChecked == true);
                            foreach (var door in doorInfo)
                            {
                                door.UseLock = tmpAction == DoorAction.Unlock;
                            }
                        }

                        // NormallyOpen and CloseDoor can switch the relay type shown for a checked
                        // row, so the grid matches the device after the action.
                        if (tmpAction == DoorAction.NormallyOpen || tmpAction == DoorAction.CloseDoor)
                        {
                            var doorInfo = DoorItems.ToList().FindAll(c => c.IsChecked == true);
                            foreach (var door in doorInfo)
                            {
                                // A ChangingOver door becomes Output on NormallyOpen. An Output
                                // door goes back to ChangingOver on CloseDoor, but only when
                                // UseNormallyOpen is set; any other combination is left unchanged.
                                if (door.RelayOutputType == RelayOutputType.ChangingOver && tmpAction == DoorAction.NormallyOpen)
                                {
                                    door.RelayOutputType = RelayOutputType.Output;
                                }
                                else if (door.RelayOutputType == RelayOutputType.Output && tmpAction == DoorAction.CloseDoor && door.UseNormallyOpen)
                                {
                                    door.RelayOutputType = RelayOutputType.ChangingOver;
                                }
                            }
                        }

                        // FillParams runs after the row changes, so it sees the updated UseLock
                        // and RelayOutputType values.
                        FillParams(Device as CU5816A);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key652));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key653), LanguageManager.GetString(resultCode)));
                    }

                });
            }
        }

        /// <summary>
        /// When the door-work-mode grid selects a CU5816ADoor, its work-mode schedule and mode
        /// settings are loaded into the shared editing properties.
        /// </summary>
        private void doorWork_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as BaseDataGrid;
            // The type check means a cleared selection or a non-door item leaves the shown values
            // as they are.
            if (dataGrid.SelectedItem != null && dataGrid.SelectedItem is CU5816ADoor)
            {
                var model = dataGrid.SelectedItem as CU5816ADoor;
                // UpdateTimeInfo gets a fresh list built from the door's schedule, along with the
                // shared DoorWorkModeList it fills.
                UpdateTimeInfo(model.DoorWorkModeTimeList.ToList(), DoorWorkModeList);
                UseDoorWorkMode = model.UseDoorWorkMode;
                SelectedOpenDoorMode = model.OpenDoorMode;
                SelectedNormallyOpenMode = model.NormallyOpenMode;
            }
        }

        /// <summary>
        /// Same pattern for the timed-lock grid: the selected door's TimingLockedDoorTimeList fills
        /// TimingLockedDoorList.
        /// </summary>
        private void lock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as BaseDataGrid;
            if (dataGrid.SelectedItem != null && dataGrid.SelectedItem is CU5816ADoor)
            {
                var model = dataGrid.SelectedItem as CU5816ADoor;
                UpdateTimeInfo(model.TimingLockedDoorTimeList.ToList(), TimingLockedDoorList);
                UseTimingLockedDoor = model.UseTimingLockedDoor;
            }
        }

        /// <summary>
        /// Same pattern for the output-switch grid, which also loads the door's UseNormallyOpen
        /// flag.
        /// </summary>
        private void switch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as BaseDataGrid;
            if (dataGrid.SelectedItem != null && dataGrid.SelectedItem is CU5816ADoor)
            {
                var model = dataGrid.SelectedItem as CU5816ADoor;
                UpdateTimeInfo(model.OutputDoorSwitchTimeList.ToList(), OutputDoorSwitchList);
                UseOutputDoorSwitch = model.UseOutputDoorSwitch;
                UseNormallyOpen = model.UseNormallyOpen;
            }
        }

        /// <summary>
        /// Saves names by calling FillParams with a result callback, and reports success or the
        /// failing result code.
        /// </summary>
        private void btnSaveName_Click(object sender, RoutedEventArgs e)
        {
            // A null Device and a device of any other type both get the same message, and no save
            // is attempted.
            if (Device != null && Device is CU5816A)
            {
                FillParams(Device as CU5816A, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key694));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key695) + LanguageManager.GetString(resultCode));
                    }
                });

            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }
        #endregion

        #region 主页面的同步逻辑
        /// <summary>
        /// Asks for confirmation, downloads all function parameters by device IP, and copies them
        /// into the page properties.
        /// </summary>
        private void DownloadFuncParamsAction(Action callback)
        {
            // Cancel skips the download and just calls the callback.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key241), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // The IP is read when the user confirms, not when the dialog opens.
                    var ip = Device.IP;
                    YKTCmdHelper.Cmd0x58160004(ip, (resultAllFunctionInfo64) =>
                    {
                        // The callback runs as soon as a reply arrives, before the null check, so
                        // it also runs when the download gives no data.
                        callback();
                        if (resultAllFunctionInfo64 != null)
                        {
                            SelectedSaveRecordMode = resultAllFunctionInfo64.RecordMode;
                            UseKeyboardManager = resultAllFunctionInfo64.UseKeyboardManager;
                            UseKeyboardPwd = resultAllFunctionInfo64.UseKeyboardPwd;
                            KeyboardPwd = resultAllFunctionInfo64.KeyboardPwd;
                            SelectedFireFightingAlarmType = resultAllFunctionInfo64.FireFightingAlarm;
                            UseRepeatCardInterval = resultAllFunctionInfo64.UseRepeatCardInterval;
                            ReadCardTimeIntervalSecond = resultAllFunctionInfo64.ReadCardIntervalSecond;
                            SelectedCheckMode = resultAllFunctionInfo64.CheckMode;
                            SelectedReadCardDataValidataMode = resultAllFunctionInfo64.ReadCardValidata;
                            UseMainBoardBuzzer = resultAllFunctionInfo64.MainBoardBuzzer;
                            SelectedReadCardType = resultAllFunctionInfo64.ReadCardType;
                            UseIllegalCardAlarm = resultAllFunctionInfo64.UseIllegalCardAlarm;
                            UseDuressAlarmPassword = resultAllFunctionInfo64.UseDuressAlarmPassword;
                            // DuressAlarmMode is cast straight to AlarmMode, so the device value
                            // must match an AlarmMode member.
                            SelectedAlarmMode = (AlarmMode)resultAllFunctionInfo64.DuressAlarmMode;
                            UseCardBecomeDueRemind = resultAllFunctionInfo64.CardBecomeDueRemind;
                            SelectedSoundMsgType = resultAllFunctionInfo64.SoundMsgInfo.MsgOrder;
                            UseSoundMsg = resultAllFunctionInfo64.SoundMsgInfo.SoundStatus;
                            SoundMsgBeginTime = resultAllFunctionInfo64.SoundMsgInfo.StartTime;
                            SoundMsgEndTime = resultAllFunctionInfo64.SoundMsgInfo.EndTime;
                            // The loop is bounded by the downloaded switch count and checked
                            // against SoundRecordList.Count. Extra switches from the device are
                            // ignored, and extra local records keep their state.
                            for (int i = 0; i < resultAllFunctionInfo64.SoundInfo.SoundsSwitchList.Count; i++)
                            {
                                if (SoundRecordList.Count > i)
                                {
                                    SoundRecordList[i].IsOpen = resultAllFunctionInfo64.SoundInfo.SoundsSwitchList[i];
                                }
                            }

                            // DuressPasswrod arrives as a string. If it does not parse as a uint,
                            // the old value is kept.
                            uint tryPwd;
                            if (uint.TryParse(resultAllFunctionInfo64.DuressPasswrod, out tryPwd))
                            {
                                DuressPasswrod = tryPwd;
                            }
                            

                            #region
                            // Flattens the device's time intervals into entries tagged with a week
                            // number and an order number, so they can be matched to grid rows.
                            List<ReadCardValidataTimeIntervalInfo> list = new List<ReadCardValidataTimeIntervalInfo>();
                            ReadCardValidataInfo info = resultAllFunctionInfo64.ReadCardValidataInfo;
                            int week = 1;
                            int order = 1;
                            ReadCardValidataTimeIntervalInfo tmpInfo;
                            foreach (var item in info.TimeIntervalList)
                            {
                                tmpInfo = new ReadCardValidataTimeIntervalInfo();
                                tmpInfo.StartTime = item.StartTime;
                                tmpInfo.EndTime = item.EndTime;
                                tmpInfo.Mode = (int)item.Mode;
                                tmpInfo.Order = order;
                                tmpInfo.Week = week;
                                // Order runs 1 to 8 and then wraps. For example, intervals 0 to 7
                                // get week 1 with orders 1 to 8. At order 8, order is set to 0 and
                                // week goes up, and order++ then makes interval 8 week 2 with
                                // order 1.
                                if(order == 8)
                                {
                                    order = 0;
                                    week++;
                                }
                                order++;
                                list.Add(tmpInfo);
                            }
                            // The grid is rebuilt from an empty template, so slots with no
                            // matching interval keep the template's values rather than older data.
                            ReadCardValidataList = TimeIntervalBH804Record.CreateValidataEmptyList();
                            TimeIntervalBH804Record tmpTimeIntervalBH804Record;
                            BaseTimeIntervalRecord tmpBaseTimeIntervalRecord;
                            ValidataTimeIntervalRecord tmpValidataTimeIntervalRecord;
                            foreach (var item in list)
                            {
                                // Each entry's week is matched against DayWeek, and its order
                                // against a row's Order within that day.
                                tmpTimeIntervalBH804Record = ReadCardValidataList.ToList().Find(c=>c.DayWeek == item.Week);
                                tmpBaseTimeIntervalRecord = tmpTimeIntervalBH804Record.Items.ToList().Find(c=>c.Order == item.Order);
                                // Rows that are not found, or that are not
                                // ValidataTimeIntervalRecord, are skipped. The Mode int is cast
                                // back to ReadCardValidataMode.
                                if (tmpBaseTimeIntervalRecord != null && tmpBaseTimeIntervalRecord is ValidataTimeIntervalRecord)
                                {
                                    tmpValidataTimeIntervalRecord = tmpBaseTimeIntervalRecord as ValidataTimeIntervalRecord;
                                    tmpValidataTimeIntervalRecord.BeginTime = item.StartTime;
                                    tmpValidataTimeIntervalRecord.EndTime = item.EndTime;
                                    tmpValidataTimeIntervalRecord.Mode = (ReadCardValidataMode)item.Mode;
                                }
                            }
                            #endregion

                            // FillParams runs after every property and the validation grid are
                            // set, so it sees the downloaded values.
                            FillParams(Device as CU5816A);
                        }
                        else
                        {
                            // This message is shown after the callback has already run.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key244));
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
        /// Uploads the open-door time groups, either to a confirmed clone of the current device or
        /// to devices picked in a batch dialog.
        /// </summary>
        private void UploadOpenDoorTimeIntervalParamsAction(Action callback)
        {
            // The same upload routine serves both paths. It takes the target device and reports
            // one result code through resultAction.
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                // The keys come from OpenDoorTimeIntervalDic, which is itself a dictionary, so
                // they are unique and Add cannot fail on a duplicate.
                Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> dic = new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>();
                foreach (var item in OpenDoorTimeIntervalDic)
                {
                    dic.Add(item.Key, ConvertToTimeInfo(item.Value));
                }

                YKTCmdHelper.Cmd0x58160006(device, dic, (resultDic) =>
                {
                    if (resultDic != null && resultDic.Count > 0)
                    {
                        // The upload counts as a success only if the reply map is not empty and no
                        // group's code is an error. One failed group makes the whole upload
                        // OperatorFaild.
                        bool result = resultDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                        if (result)
                        {
                            // FillParams gets the target device cast to CU5816A, so in batch mode
                            // it updates the cache of each device in turn.
                            FillParams(device as CU5816A);
                            resultAction(YKTResultCode.OK);
                        }
                        else
                        {
                            resultAction(YKTResultCode.OperatorFaild);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.OperatorFaild);
                    }
                });
            };

            // Outside Normal mode, the user confirms and a single clone of the device is uploaded.
            // In Normal mode, the batch dialog takes over.
            if (Mode != TreeMode.Normal)
            {
                string msgBox = LanguageManager.GetString(CommKey.Comm_Key251);
                MessageBoxButtons buttonType = MessageBoxButtons.OKCancel;
                MessageBoxEx.ShowDialog(msgBox, buttonType, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // The upload goes to the clone from GetCloneDevice, not to Device itself.
                        var cloneDevice = GetCloneDevice();
                        processAction(cloneDevice, (resultCode) =>
                        {
                            // The callback runs before the result message, on both success and
                            // failure.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key252));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key253));
                            }
                        });
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                // In Normal mode the callback runs before the batch dialog opens, so the caller is
                // released while devices are still being processed.
                callback();
                // The dialog gets processAction and TreeType and runs the upload for each device
                // it handles.
                var batchDlg = new BatchDeviceParamsDialog(TreeType, processAction);
                batchDlg.ShowDialog(null);
            }
        }

        /// <summary>
        /// Asks for confirmation, downloads the open-door time groups, and replaces the local
        /// OpenDoorTimeIntervalDic with them.
        /// </summary>
        private void DownloadOpenDoorTimeIntervalParamsAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key254), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // Here the callback runs once a reply arrives, whatever its result code.
                    YKTCmdHelper.Cmd0x5816000D(Device, (resultCode, timeIntervalDic) =>
                    {
                        // Both branches call the callback before anything else. On an OK reply
                        // with no groups, the local intervals and the view stay as they were, and
                        // no message is shown.
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            callback();
                            // The dictionary is cleared only when data has arrived, so a failed or
                            // empty reply never wipes the current groups.
                            if (timeIntervalDic != null && timeIntervalDic.Count > 0)
                            {
                                // After the clear, groups the device did not return are gone from
                                // the local state.
                                OpenDoorTimeIntervalDic.Clear();
                                foreach (var item in timeIntervalDic)
                                {
                                    // Integer keys are cast to TimeIntervalGroup. If two keys map
                                    // to the same group, only the first is kept.
                                    if (!OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)item.Key))
                                    {
                                        OpenDoorTimeIntervalDic.Add((TimeIntervalGroup)item.Key, ConvertToTimeInfo(item.Value));
                                    }
                                }

                                // The selection handler is called with null sender and arguments
                                // to refresh the shown intervals from the new data.
                                openDoorTimeInterval_SelectionChanged(null, null);
                                FillParams(Device as CU5816A);
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key255));
                            }
                        }
                        else
                        {
                            // On a failed reply the callback still runs, and the local groups are
                            // left unchanged.
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key256));
                        }
                    });
                }
                else
                {
                    callback();
                }
            });
        }
        #endregion
    }
}
