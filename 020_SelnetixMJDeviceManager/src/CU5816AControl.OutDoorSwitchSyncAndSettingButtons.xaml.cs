/*
 * Sends device settings for a CU5816A controller from this control's buttons and shows the outcome
 * in message boxes. The output-door switch upload and download methods first ask for a Yes/No
 * confirmation. They then call the command helper against Device.IP and hand control back to the
 * caller through a callback. Most setting buttons build one action that takes a device and a
 * result handler. In single-device mode the action runs on Device with a message on completion. In
 * batch mode the same action is handed to BatchDeviceParamsDialog instead. After a successful
 * write, FillParams is called with the device before the result is passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using System.Collections.ObjectModel;
using Selnetix.Config;

namespace Selnetix.MJDeviceManager
{
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// 上传输出口开关
        /// </summary>
        /// <param name="callback">上传后需要调用的委托</param>
        private void UploadOutDoorSwitchAction(Action callback)
        {
            // All the work happens inside the confirmation dialog's callback. Each branch calls
            // callback once: when the user declines, when Device is null, when no door is checked,
            // or, on the command path, when the command's result arrives. The caller can therefore
            // rely on being released on every outcome shown here.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key392), MessageBoxButtons.YesNO, (DialogResultEx dialogResult) => {
                if (dialogResult == DialogResultEx.Yes)
                {
                    if (Device != null)
                    {
                        // DoorItems is copied to a list and filtered on IsChecked. If no door is
                        // checked, nothing is sent and the Comm_Key2967 message is shown.
                        List<CU5816ADoor> doorList = DoorItems.ToList();
                        var checkedList = doorList.FindAll(c => c.IsChecked);
                        if (checkedList != null && checkedList.Count > 0)
                        {
                            // callback runs first, before any result is examined. Success needs
                            // two things: the overall resultCode must pass
                            // YKTResultCodeHelper.IsOK, and every value in the per-entry
                            // dictionary must equal YKTResultCode.OK.
                            Action<YKTResultCode, Dictionary<int, YKTResultCode>> setOutDoorSwitchCallback = (resultCode, resultDic) =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // For example, a dictionary of {1: OK, 2: OK} gives failCount
                                    // 0 and counts as success. If any single entry is not OK,
                                    // failCount is at least 1 and the Comm_Key394 message is
                                    // shown.
                                    var failCount = resultDic.Values.ToList().Count(c => c != YKTResultCode.OK);
                                    if (failCount == 0)
                                    {
                                        // The local door objects are changed only after full
                                        // success. The checked doors take the control's current
                                        // UseOutputDoorSwitch and UseNormallyOpen values, so the
                                        // list matches what was sent. On any failure the items
                                        // keep their old flags.
                                        checkedList.ForEach(c =>
                                        {
                                            c.UseOutputDoorSwitch = UseOutputDoorSwitch;
                                            c.UseNormallyOpen = UseNormallyOpen;
                                        });
                                            
                                        FillParams(Device as CU5816A);

                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key393)));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key394)));
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key394), LanguageManager.GetString(resultCode)));
                                }
                            };
                            // The whole doorList goes to the command, not just checkedList. The
                            // two switch flags are passed once, as single values shared by the
                            // call, and the local update above touches only the checked doors.
                            YKTCmdHelper.Cmd0x5816003C(setOutDoorSwitchCallback, Device.IP, UseOutputDoorSwitch, UseNormallyOpen, doorList);
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2967));
                        }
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

        /// <summary>
        /// 下载输出口开关
        /// </summary>
        private void DownloadOutDoorSwitchAction(Action callback)
        {
            // This has the same confirm-then-command shape as the upload, asking with Comm_Key395.
            // Every branch again calls callback once, and on the command path that happens when
            // the result arrives.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key395), MessageBoxButtons.YesNO, (DialogResultEx dialogResult) => {
                if (dialogResult == DialogResultEx.Yes)
                {
                    if (Device != null)
                    {

                        // callback runs first. When the result is OK and the list is not null,
                        // DoorItems is replaced by a new ObservableCollection built from the
                        // returned list, rather than being updated in place. Anything still
                        // holding the old collection instance will not see the new items.
                        Action<YKTResultCode, List<CU5816ADoor>> getOutDoorSwitchCallback = (resultCode, resultObjList) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A successful result code with a null list counts as a failure
                                // and shows Comm_Key397. DoorItems is left unchanged in that case.
                                if (resultObjList != null)
                                {
                                    DoorItems = new ObservableCollection<CU5816ADoor>(resultObjList);
                                    FillParams(Device as CU5816A);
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
                        };
                        // The current DoorItems are passed to the command as a list snapshot,
                        // taken at the moment of the call.
                        YKTCmdHelper.Cmd0x5816003D(getOutDoorSwitchCallback, Device.IP,DoorItems.ToList());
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

        /// <summary>
        /// The dialog validates against the password held by YKTCmdHelper.Communication.
        /// UseBLPassword takes the dialog's IsSuccessed value whichever way the dialog is closed.
        /// </summary>
        private void usePasswod_Checked(object sender, RoutedEventArgs e)
        {
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog((DialogResultEventArgs dialogResultArgs) =>
            {
                UseBLPassword = dialog.IsSuccessed;
            });
        }

        private void btnSetPassword_Click(object sender, RoutedEventArgs e)
        {
            // This is the per-device unit of work, and the same delegate serves single and batch
            // mode. Password2 is read when the action runs, not when it is built. On an OK result
            // FillParams is called with the device before resultAction, so the caller's handler
            // runs after it.
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                YKTCmdHelper.Cmd0x5816001C(device.IP, Password2,
                    resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as CU5816A);
                        }
                        resultAction(resultCode);
                    });
            };

            int _result;
            // The password must parse as an int, and then be at least 4 characters long. A null
            // or blank password, or a digit string too large for int, such as "12345678901",
            // fails the first test and is rejected with Comm_Key286.
            if (int.TryParse(Password2, out _result))
            {
                // The length test counts characters, not digits. For example, "123" parses but is
                // rejected with Comm_Key285, "1234" passes, and "-123" also passes because the
                // sign counts toward the length of four.
                if (Password2.Length >= 4)
                {
                    // In single-device mode the action runs on Device, and the outcome is shown
                    // with Comm_Key283 or Comm_Key284. Comm_Key284 is filled with the localized
                    // result-code text.
                    if (Mode != TreeMode.Batches)
                    {
                        action(Device, resultCode =>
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
                        // In batch mode the action is handed to BatchDeviceParamsDialog along with
                        // TreeType. Nothing runs or is reported from this method in that mode.
                        BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                        dialog.ShowDialog(null);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key285));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key286));
            }
        }

        private void btnSetDefaultPassword_Click(object sender, RoutedEventArgs e)
        {
            // This sends DEFAULT_PWD through the same command as btnSetPassword_Click. Unlike that
            // handler, it does no parse or length check before sending.
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                YKTCmdHelper.Cmd0x5816001C(device.IP, DEFAULT_PWD,
                          resultCode =>
                          {
                              if (YKTResultCodeHelper.IsOK(resultCode))
                              {
                                  FillParams(device as CU5816A);
                              }
                              resultAction(resultCode);
                          });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
            
        }

        private void btnSetKeyboardInfo_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // GetKeyboardInfo() is evaluated inside the action. Each run, including each run
                // from the batch dialog, reads the control's state at that moment, not at the time
                // of the click.
                YKTCmdHelper.Cmd0x5816000E(device, GetKeyboardInfo(),
                           resultCode =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   FillParams(device as CU5816A);
                               }
                               resultAction(resultCode);
                           });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
        }

        private void btnSetInterlock_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnPersonnelLimit_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSetMainEngineInfo_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSetReadCardSound_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // GetReadCardSoundInfo() is called each time the action runs, so the values sent
                // are the ones current at that time.
                YKTCmdHelper.Cmd0x58160012(device, GetReadCardSoundInfo(),
                           resultCode =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   FillParams(device as CU5816A);
                               }
                               resultAction(resultCode);
                           });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
        }

        private void btn_SetFireMode_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // SelectedFireFightingAlarmType is read when the action runs. In batch mode a
                // change made while the dialog is open can therefore reach later devices.
                YKTCmdHelper.Cmd0x58160013(device, SelectedFireFightingAlarmType,
                           resultCode =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   FillParams(device as CU5816A);
                               }
                               resultAction(resultCode);
                           });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
        }

        private void btn_SetSmog_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btn_SetBandit_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // SelectedBanditAlarmType is read at run time, the same way the other setting
                // buttons read their values.
                YKTCmdHelper.Cmd0x58160015(device, SelectedBanditAlarmType,
                           resultCode =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   FillParams(device as CU5816A);
                               }
                               resultAction(resultCode);
                           });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
        }

        private void btn_SetDiscardAlarm_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // This uses the same command as btnRemoveTrigger_Click, but takes the alarm type
                // from SelectedDiscardAlarmType rather than from a button tag.
                YKTCmdHelper.Cmd0x5816000B(device, SelectedDiscardAlarmType,
                           resultCode =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode))
                               {
                                   FillParams(device as CU5816A);
                               }
                               resultAction(resultCode);
                           });
            };
            if (Mode != TreeMode.Batches)
            {
                action(Device, resultCode =>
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
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                dialog.ShowDialog(null);
            }
        }

        private void btnTrigger_Click(object sender, RoutedEventArgs e)
        {
            // The action has no FillParams step, so a trigger only reports its result code. The
            // sender is captured, and its Tag is parsed on every run.
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // The button's Tag must hold an integer string, or int.Parse throws. For example,
                // a Tag of "3" becomes (DeviceAlarmType)3 without any range check.
                int deviceAlarmType = int.Parse((sender as PathButton).Tag.ToString());
                DeviceAlarmType alarmType = (DeviceAlarmType)deviceAlarmType;
                YKTCmdHelper.Cmd0x5816000A(device, alarmType,
                            resultCode =>
                            {
                                resultAction(resultCode);
                            });
            };
            // The command is only sent when the selected tree node holds a CU5816A. Otherwise
            // Comm_Key289 is shown, whatever the mode.
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo is CU5816A)
            {
                if (Mode != TreeMode.Batches)
                {
                    action(Device, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Success and failure here use Comm_Key287 and Comm_Key288, not the
                            // Comm_Key283 and Comm_Key284 messages of the setting buttons.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key287));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key288), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
                else
                {
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                    dialog.ShowDialog(null);
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        private void btnRemoveTrigger_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // The alarm type comes from the button tag the same way as in btnTrigger_Click.
                // Cmd0x5816000B is then called with that type.
                int deviceAlarmType = int.Parse((sender as PathButton).Tag.ToString());
                DeviceAlarmType alarmType = (DeviceAlarmType)deviceAlarmType;
                YKTCmdHelper.Cmd0x5816000B(device, alarmType,
                            resultCode =>
                            {
                                resultAction(resultCode);
                            });
            };
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo is CU5816A)
            {
                if (Mode != TreeMode.Batches)
                {
                    action(Device, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Results are reported with Comm_Key290 and Comm_Key291.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key290));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key291), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
                else
                {
                    BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, action);
                    dialog.ShowDialog(null);
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving requires that the selected node holds a CU5816A. There is no batch branch, so
            // only this one device is handled.
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo is CU5816A)
            {
                CU5816A selectedDevice = DeviceNode.ObjectInfo as CU5816A;
                // If Check() returns false, nothing is sent and this method shows no message.
                if (Check())
                {
                    // This calls the FillParams overload that takes a result callback. Comm_Key292
                    // is shown on an OK code, and Comm_Key293 with the result-code text otherwise.
                    FillParams(selectedDevice, resultCode =>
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
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        private void btnAllDownload_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
