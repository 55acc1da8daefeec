/*
 * Handles the upload and download buttons of the BH804 device panel: each action asks the user to
 * confirm, sends one or more YKTCmdHelper commands to the controller, and shows the outcome in a
 * localized message box. The time interval, other parameter, password table and sound uploads
 * share one shape. A processAction delegate sends the panel's current values to a given device and
 * reduces the reply to OK or OperatorFaild. It runs once on a clone from GetCloneDevice after
 * confirmation, or is handed to a BatchDeviceParamsDialog when Mode is TreeMode.Batches. Download
 * actions write the reply back into the panel's bound properties and lists, then call FillParams.
 * Every action's callback is invoked on cancel, before the batch dialog opens, or when the device
 * replies, and always before a result message is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    public partial class BH804Control : UserControl, IBindingControl
    {
        #region 批量操作
        /// <summary>
        /// Uploads every open-door time interval group held in OpenDoorTimeIntervalDic. The work is
        /// wrapped in an Action&lt;BatchDeviceParamsDialog&gt; and invoked with null, so d starts
        /// null and is only assigned in the batch branch, where it holds the dialog that gets
        /// opened.
        /// </summary>
        private void UploadOpenDoorTimeIntervalParamsAction(Action callback)
        {
            Action<BatchDeviceParamsDialog> action = new Action<BatchDeviceParamsDialog>(
                   delegate(BatchDeviceParamsDialog d)
                   {
                       // processAction is the unit of work for one device: it takes the target
                       // device and a resultAction to report to. The single-device path and the
                       // batch dialog both run it, so a change here affects both.
                       Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                       {
                           // A new dictionary is built on each call from the panel's current
                           // state, so every run sends whatever OpenDoorTimeIntervalDic holds at
                           // that moment.
                           Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeIntervalDic = new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>();
                           foreach (var item in OpenDoorTimeIntervalDic)
                           {
                               timeIntervalDic.Add(item.Key, ConvertToTimeInfo(item.Value));
                           }

                           YKTCmdHelper.Cmd0x8040006(device, timeIntervalDic,
                               delegate(Dictionary<TimeIntervalGroup, YKTResultCode> resultDic)
                               {
                                   // A null or empty reply counts as failure. Otherwise no group
                                   // may report an error: with replies {group A: OK, group B: an
                                   // error code}, the count of errors is 1, isOK is false and
                                   // OperatorFaild is reported.
                                   if (resultDic != null && resultDic.Count > 0)
                                   {
                                       bool isOK = resultDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                                       if (isOK)
                                       {
                                           // FillParams is called only after a full success, with
                                           // the device that was just written.
                                           FillParams(device as BHCommDevice, null);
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
                               }
                            );
                       };

                       // Outside batch mode the user confirms first, and the upload goes to a
                       // single clone from GetCloneDevice rather than to Device itself.
                       if (Mode != TreeMode.Batches)
                       {
                           string msg = LanguageManager.GetString(CommKey.Comm_Key251);
                           MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                           Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
                           {
                               if (result == DialogResultEx.OK)
                               {
                                   BHCommDevice cloneDevice = GetCloneDevice();

                                   // callback runs before the result message is shown, on success
                                   // and on failure alike.
                                   processAction(cloneDevice, delegate(YKTResultCode resultCode)
                                   {
                                       callback();
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key252));
                                       }
                                       else
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key253));
                                       }
                                   }
                                   );
                               }
                               else
                               {
                                   callback();
                               }
                           };
                           // Nothing is sent until the user answers; dialogResult holds all of the
                           // single-device work.
                           MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
                       }
                       else
                       {
                           // In batch mode callback runs first, then processAction is given to
                           // BatchDeviceParamsDialog together with TreeType; the single path's
                           // success and failure messages are not shown here.
                           callback();
                           d = new BatchDeviceParamsDialog(TreeType, processAction);
                           d.ShowDialog(null);
                       }


                   }
               );
            // Invoking the wrapper with null is what starts the flow; nothing above runs before
            // this call.
            action(null);
        }

        /// <summary>
        /// Reads the open-door time intervals from Device itself, not a clone, and replaces the
        /// panel's copy with them.
        /// </summary>
        private void DownloadOpenDoorTimeIntervalParamsAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key254);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                if (result == DialogResultEx.OK)
                {
                    MJNetDevice device = Device;
                    YKTCmdHelper.Cmd0x804000D(device,
                        delegate(YKTResultCode resultCode, Dictionary<int, List<TimeIntervalInfoV2>> timeIntervalDic)
                        {
                            // callback is called once the reply arrives, whatever its result
                            // code.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                callback();
                                // A successful reply that is null or empty leaves
                                // OpenDoorTimeIntervalDic as it was and shows no message.
                                if (timeIntervalDic != null && timeIntervalDic.Count > 0)
                                {
                                    // Clearing first ensures that a group missing from the reply
                                    // does not keep its old intervals.
                                    OpenDoorTimeIntervalDic.Clear();
                                    foreach (var item in timeIntervalDic)
                                    {
                                        // The reply's int keys are cast to TimeIntervalGroup.
                                        // Dictionary.Add throws on a key that is already present,
                                        // so the check skips a repeated key and keeps the first
                                        // entry.
                                        if (!OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)item.Key))
                                        {
                                            OpenDoorTimeIntervalDic.Add((TimeIntervalGroup)item.Key, ConvertToTimeInfo(item.Value));
                                        }
                                    }

                                    // The selection handler is called directly, with null sender
                                    // and args, after the dictionary is refilled, so it works from
                                    // the new data.
                                    openDoorTimeInterval_SelectionChanged(null, null);

                                    // FillParams and the success message follow only a non-empty
                                    // successful reply.
                                    FillParams(Device as BHCommDevice, null);
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key255));
                                }
                            }
                            else
                            {
                                callback();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key256));
                            }
                        }
                    );
                }
                else
                {
                    callback();
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        /// <summary>
        /// Uploads the holiday list in two commands. Cmd0x8040029 goes to Device first, and only
        /// after it answers OK is Cmd0x8040007 sent with the converted list.
        /// </summary>
        private void UploadHolidayParamsAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key257);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                if (result == DialogResultEx.OK)
                {
                    // With no HolidayList, nothing is sent and only callback runs.
                    if (HolidayList != null)
                    {
                        // tmpList is computed once here, before the first command is sent, and
                        // both reply handlers capture it.
                        List<HolidayInfo> tmpList = ConvertToHolidayV2(HolidayList.ToList());
                        YKTCmdHelper.Cmd0x8040029(Device,
                            delegate(YKTResultCode resultCode)
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // An empty converted list skips the second command. The first
                                    // command's OK alone is then reported with the same success
                                    // message as a full upload.
                                    if (tmpList != null && tmpList.Count > 0)
                                    {
                                        // This command is addressed by Device.IP, while the first
                                        // command took the device object.
                                        YKTCmdHelper.Cmd0x8040007(Device.IP, tmpList,
                                            delegate(YKTResultCode resultCode2)
                                            {
                                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                                {
                                                    FillParams(Device as BHCommDevice, null);
                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key258));
                                                }
                                                else
                                                {
                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key259));
                                                }
                                            }
                                        );
                                    }
                                    else
                                    {
                                        FillParams(Device as BHCommDevice, null);
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key258));
                                    }
                                }
                            }
                        );
                    }
                    else
                    {
                        callback();
                    }
                }
                else
                {
                    callback();
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        private void DownloadHolidayParamsAction(Action callback)
        {
            callback();
        }

        /// <summary>
        /// Uploads keyboard, interlock, personnel count, main engine and read-card sound settings
        /// in one command, following the same single/batch pattern as the time interval upload.
        /// </summary>
        private void UploadOtherParamsAction(Action callback)
        {
            Action<BatchDeviceParamsDialog> action = new Action<BatchDeviceParamsDialog>(
                   delegate(BatchDeviceParamsDialog d)
                   {
                       Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                       {
                           // The five Get* calls are evaluated inside processAction, so their
                           // values are read again each time it runs on a device.
                           YKTCmdHelper.Cmd0x8040009(device,
                               GetKeyboardInfo(),
                               GetInterlockingInfo(),
                               GetPersonnelCountInfo(),
                               GetMainEngineInfo(),
                               GetReadCardSoundInfo(),
                               delegate(Dictionary<int, YKTResultCode> resultDic)
                               {
                                   // The success rule matches the time interval upload: a null or
                                   // empty reply fails, and one error code among the int-keyed
                                   // results fails the whole upload.
                                   if (resultDic != null && resultDic.Count > 0)
                                   {
                                       bool isOK = resultDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                                       if (isOK)
                                       {
                                           FillParams(device as BHCommDevice, null);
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
                               }
                            );
                       };

                       // Same confirmation path as the time interval upload, with its own message
                       // keys.
                       if (Mode != TreeMode.Batches)
                       {
                           string msg = LanguageManager.GetString(CommKey.Comm_Key263);
                           MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                           Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
                           {
                               if (result == DialogResultEx.OK)
                               {
                                   BHCommDevice cloneDevice = GetCloneDevice();
                                   processAction(cloneDevice, delegate(YKTResultCode resultCode)
                                   {
                                       callback();
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key264));
                                       }
                                       else
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key265));
                                       }
                                   }
                                   );
                               }
                               else
                               {
                                   callback();
                               }
                           };
                           MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
                       }
                       else
                       {
                           // callback runs before the batch dialog opens, not when the devices
                           // finish.
                           callback();
                           d = new BatchDeviceParamsDialog(TreeType, processAction);
                           d.ShowDialog(null);
                       }


                   }
               );
            action(null);
        }

        /// <summary>
        /// Reads all function settings from Device and copies them into the panel's bound
        /// properties.
        /// </summary>
        private void DownloadOtherParamsAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key266);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                if (result == DialogResultEx.OK)
                {
                    MJNetDevice device = Device;
                    YKTCmdHelper.Cmd0x8040003(device,
                        delegate(YKTResultCode resultCode, AllFunctionInfo allFuncInfo)
                        {
                            // callback runs as soon as any reply arrives. Success is decided here
                            // by allFuncInfo being non-null; resultCode is not consulted.
                            callback();
                            if (allFuncInfo != null)
                            {
                                // InterlockList must hold at least four entries; indexes 0 to 3
                                // map to DoorLock1 to DoorLock4.
                                InterlockList[0].IsChecked = allFuncInfo.LockInfo.DoorLock1;
                                InterlockList[1].IsChecked = allFuncInfo.LockInfo.DoorLock2;
                                InterlockList[2].IsChecked = allFuncInfo.LockInfo.DoorLock3;
                                InterlockList[3].IsChecked = allFuncInfo.LockInfo.DoorLock4;

                                // The personnel limits are one total upper limit plus, for each of
                                // the four doors, an upper limit and a current count.
                                TotalCountLimit = allFuncInfo.PersonnelLimit.TotalCountUpperLimit;
                                DoorLimit1 = allFuncInfo.PersonnelLimit.DoorUpperLimit1;
                                DoorLimit2 = allFuncInfo.PersonnelLimit.DoorUpperLimit2;
                                DoorLimit3 = allFuncInfo.PersonnelLimit.DoorUpperLimit3;
                                DoorLimit4 = allFuncInfo.PersonnelLimit.DoorUpperLimit4;

                                DoorPersonnel1 = allFuncInfo.PersonnelLimit.DoorCount1;
                                DoorPersonnel2 = allFuncInfo.PersonnelLimit.DoorCount2;
                                DoorPersonnel3 = allFuncInfo.PersonnelLimit.DoorCount3;
                                DoorPersonnel4 = allFuncInfo.PersonnelLimit.DoorCount4;
                                // The main engine fields cover the alarm status, the enter and
                                // leave delays, the two passwords and the alarm duration.
                                UseMainEngine = allFuncInfo.MainInfo.AlarmStatus;
                                EnterSecond = allFuncInfo.MainInfo.EnterDelaySecond;
                                LeaveSecond = allFuncInfo.MainInfo.LeaveDelaySecond;

                                BFPwd = allFuncInfo.MainInfo.BFPwd;
                                CFPwd = allFuncInfo.MainInfo.CFPwd;
                                AlarmSecond = allFuncInfo.MainInfo.AlarmSecond;
                                UseSoundMsg = allFuncInfo.SoundMsgInfo.SoundStatus;
                                SelectedSoundMsgType = allFuncInfo.SoundMsgInfo.MsgOrder;

                                SoundMsgBeginTime = allFuncInfo.SoundMsgInfo.StartTime;
                                SoundMsgEndTime = allFuncInfo.SoundMsgInfo.EndTime;
                                SelectedFQHMode = allFuncInfo.FQH;

                                // Each KeyboardList entry's Tag is a bit mask tested against
                                // KeyboardHead.Head, and an entry is checked only when all bits of
                                // its Tag are set. With Head 0b0101, a Tag of 0b0100 gives 0b0100
                                // and is checked, while a Tag of 0b0010 gives 0 and is unchecked.
                                // A Tag of 0 is always checked.
                                for (int i = 0; i < KeyboardList.Count; i++)
                                {
                                    KeyboardList[i].IsChecked = ((allFuncInfo.KeyboardHead.Head  & KeyboardList[i].Tag) == KeyboardList[i].Tag);
                                }
                                // FillParams runs only after every property above has been set
                                // from the reply.
                                FillParams(Device as BHCommDevice, null);
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key267));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key268));
                            }
                        }
                    );
                }
                else
                {
                    callback();
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        /// <summary>
        /// Uploads the password table through Cmd0x8040018, using the same single/batch pattern.
        /// The numeric first argument is passed unchanged.
        /// </summary>
        private void UploadPasswordTableAction(Action callback)
        {
            Action<BatchDeviceParamsDialog> action = new Action<BatchDeviceParamsDialog>(
                   delegate(BatchDeviceParamsDialog d)
                   {
                       Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                       {
                           // The reply is a single code, so any code that fails IsOK becomes
                           // OperatorFaild.
                           YKTCmdHelper.Cmd0x8040018(8405040, device, delegate(YKTResultCode resultCode)
                                   {
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           FillParams(device as BHCommDevice, null);
                                           resultAction(YKTResultCode.OK);
                                       }
                                       else
                                       {
                                           resultAction(YKTResultCode.OperatorFaild);
                                       }
                                   }
                            );
                       };

                       if (Mode != TreeMode.Batches)
                       {
                           string msg = LanguageManager.GetString(CommKey.Comm_Key269);
                           MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                           Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
                           {
                               if (result == DialogResultEx.OK)
                               {
                                   BHCommDevice cloneDevice = GetCloneDevice();
                                   processAction(cloneDevice, delegate(YKTResultCode resultCode)
                                   {
                                       callback();
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key270));
                                       }
                                       else
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key271));
                                       }
                                   }
                                   );
                               }
                               else
                               {
                                   callback();
                               }
                           };
                           MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
                       }
                       else
                       {
                           callback();
                           d = new BatchDeviceParamsDialog(TreeType, processAction);
                           d.ShowDialog(null);
                       }


                   }
               );
            action(null);
        }

        /// <summary>
        /// Reads the password table into a clone from GetCloneDevice. On OK, the returned
        /// BHCommDevice is parsed with ParseParams, and FillParams is then given the clone.
        /// </summary>
        private void DownloadPasswordTableAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key272);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                if (result == DialogResultEx.OK)
                {
                    BHCommDevice device = GetCloneDevice();

                    // The numeric first argument is passed unchanged, and null is passed as the
                    // third argument.
                    YKTCmdHelper.Cmd0x8040019(8405041, device, null,
                        delegate(YKTResultCode resultCode, BHCommDevice resultObj)
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                ParseParams(resultObj);
                                FillParams(device, null);
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key273)));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key274)));
                            }
                        }
                    );
                }
                else
                {
                    callback();
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        /// <summary>
        /// Reads which speech sounds are switched on, using a clone from GetCloneDevice, and sets
        /// the matching entries of SoundRecordList.
        /// </summary>
        private void DownloadSoundAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key275);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                if (result == DialogResultEx.OK)
                {
                    BHCommDevice device = GetCloneDevice();


                    YKTCmdHelper.Cmd0x804002A(device,
                       delegate(YKTResultCode resultCode, SpeechSoundSwitchInfo resultInfo)
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // resultInfo is read only after an OK code; the loop is bounded by
                                // the reply's own list.
                                for (int i = 0; i < resultInfo.SoundsSwitchList.Count; i++)
                                {
                                    if (SoundRecordList.Count > i)
                                    {
                                        // Values are read from resultInfo; the SoundRecordList.Count
                                        // check stops at the shorter list.
                                        SoundRecordList[i].IsOpen = resultInfo.SoundsSwitchList[i];
                                    }
                                }
                                // FillParams gets the clone that the command was sent with.
                                FillParams(device, null);
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key276)));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key277)));
                            }
                        }
                    );
                }
                else
                {
                    callback();
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        /// <summary>
        /// Sends the on/off state of the speech sounds, following the same single/batch pattern as
        /// the other uploads.
        /// </summary>
        private void UploadSoundAction(Action callback)
        {
            Action<BatchDeviceParamsDialog> action = new Action<BatchDeviceParamsDialog>(
                   delegate(BatchDeviceParamsDialog d)
                   {
                       Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                       {
                           // GetSpeechSoundsInfo is called on each run of processAction, so each
                           // device gets the state at that moment.
                           SpeechSoundSwitchInfo soundInfo = GetSpeechSoundsInfo();
                           YKTCmdHelper.Cmd0x804002B(device, soundInfo, delegate(YKTResultCode resultCode)
                               {
                                   if (YKTResultCodeHelper.IsOK(resultCode))
                                   {
                                       FillParams(device as BHCommDevice, null);
                                       resultAction(YKTResultCode.OK);
                                   }
                                   else
                                   {
                                       resultAction(YKTResultCode.OperatorFaild);
                                   }
                               }
                            );
                       };

                       if (Mode != TreeMode.Batches)
                       {
                           string msg = LanguageManager.GetString(CommKey.Comm_Key278);
                           MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                           Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
                           {
                               if (result == DialogResultEx.OK)
                               {
                                   BHCommDevice cloneDevice = GetCloneDevice();
                                   processAction(cloneDevice, delegate(YKTResultCode resultCode)
                                   {
                                       callback();
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key279));
                                       }
                                       else
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key280));
                                       }
                                   }
                                   );
                               }
                               else
                               {
                                   callback();
                               }
                           };
                           MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
                       }
                       else
                       {
                           callback();
                           d = new BatchDeviceParamsDialog(TreeType, processAction);
                           d.ShowDialog(null);
                       }


                   }
               );
            action(null);
        }

        /// <summary>
        /// Asks the user before refreshing the device's run information.
        /// </summary>
        private void DownloadDevRunInfoRefreshAction(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key282);
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            Action<DialogResultEx> dialogResult = delegate(DialogResultEx result)
            {
                // callback runs before the answer is checked, for OK and Cancel alike. On OK,
                // GetDeviceRunInfo is then called with null and true.
                callback();

                if (result == DialogResultEx.OK)
                {
                    GetDeviceRunInfo(null, true);
                }
            };
            MessageBoxEx.ShowDialog(msg, buttons, dialogResult);
        }

        #endregion

        /// <summary>
        /// Opens a password check against YKTCmdHelper.Communication.Password when the password
        /// option is checked. When the dialog closes, UseBLPassword takes the value of
        /// dialog.IsSuccessed; dialogResultArgs is not read, so only that flag decides the outcome.
        /// </summary>
        private void usePasswod_Checked(object sender, RoutedEventArgs e)
        {
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                {
                    UseBLPassword = dialog.IsSuccessed;
                }
            );
        }
    }
}
