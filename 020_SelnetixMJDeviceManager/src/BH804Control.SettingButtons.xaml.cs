/*
 * Button handlers for a BH804 settings panel each send one group of settings to a controller and
 * report how it went. Each handler builds an action that sends one YKTCmdHelper command to a given
 * MJNetDevice. When YKTResultCodeHelper.IsOK accepts the result, most actions call FillParams on
 * that device, and every action then passes the code on to a callback the caller supplies. Mode
 * decides who runs the action: in TreeMode.Batches it goes to a BatchDeviceParamsDialog built with
 * TreeType; otherwise it runs once against Device, and the result becomes a localized success or
 * failure message box. The trigger handlers and Save first require DeviceNode.ObjectInfo to be a
 * BHCommDevice, and Save calls FillParams directly once Check passes.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.MJDeviceManager
{
    public partial class BH804Control : UserControl,IBindingControl
    {
        /// <summary>
        /// Sends Password2 as the device password after checking that it parses as an int and is at
        /// least four characters long; each failed check shows its own message, and nothing is
        /// sent.
        /// </summary>
        private void btnSetPassword_Click(object sender, RoutedEventArgs e)
        {
            // The action has the same shape as in every handler here: a device plus a result
            // callback. Single-device and batch paths can therefore share it, and only the
            // callback differs.
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // The password command takes device.IP, unlike the settings commands further down,
                // which take the whole device. The Password2 string is sent, not the parsed int,
                // so "0042" keeps its leading zeros.
                YKTCmdHelper.Cmd0x804001C(device.IP, Password2, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success this refreshes the device the action was given, not
                            // necessarily Device. In batch mode that is whichever device the
                            // dialog passes in. A device that is not a BHCommDevice reaches
                            // FillParams as null through the as cast. The null callback means no
                            // further reply is wanted.
                            FillParams(device as BHCommDevice, null);
                        }
                        // The callback runs on both success and failure, so whoever invoked the
                        // action always hears back with the raw code.
                        resultAction(resultCode);
                    }
                );
            };
            // value only receives the TryParse output; the string form is what gets sent.
            int value = 0;
            // Only digit strings get through: int.TryParse rejects "12a4", which shows
            // Comm_Key286. A null or whitespace-only value is turned away here as well. TryParse
            // accepts a leading sign, so "-123" passes both
            // checks and is sent as is.
            if (int.TryParse(Password2, out value))
            {
                // The length check runs on the string, so a sign counts as a character. "123"
                // parses but has length 3 and gets Comm_Key285, while "1234" passes.
                if (Password2.Length >= 4)
                {
                    // Batch mode gives the action to the dialog and shows no message here. Any
                    // per-device reporting in that mode comes from the dialog's own callback.
                    if (Mode == TreeMode.Batches)
                    {
                        BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                        opeDialog.ShowDialog();
                    }
                    else
                    {
                        // Single-device path: runs the action once against Device, and this
                        // callback turns the result code into a message box.
                        action(Device, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                                }
                                else
                                {
                                    // The failure text is the Comm_Key284 format with the
                                    // localized name of the result code put into it, so the user
                                    // sees why the device refused.
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                                }
                            }
                        );
                    }
                }
                else
                {
                    // Reached when Password2 parses but has fewer than four characters.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key285));
                }
            }
            else
            {
                // Reached for any Password2 that int.TryParse rejects, including digit strings too
                // large for an int.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key286));
            }
        }

        /// <summary>
        /// Resets the password to DEFAULT_PWD. Unlike btnSetPassword_Click it does no validation
        /// and always proceeds to send.
        /// </summary>
        private void btnSetDefaultPassword_Click(object sender, RoutedEventArgs e)
        {
            // Same action shape as the custom password handler. Only the value sent differs, so
            // the two stay in step if either is changed.
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // Uses the same command as btnSetPassword_Click, also addressed by device.IP.
                YKTCmdHelper.Cmd0x804001C(device.IP, DEFAULT_PWD, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            // The batch/single split repeats the one in btnSetPassword_Click, minus the input
            // checks.
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                // Outcome messages reuse Comm_Key283/284, the same texts as the other settings
                // handlers.
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the keyboard settings that GetKeyboardInfo builds from the panel, to one device or
        /// to a batch.
        /// </summary>
        private void btnSetKeyboardInfo_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // GetKeyboardInfo is called inside the action, so it reads the panel again each
                // time the action runs. In batch mode that means once per device invocation, at
                // send time rather than at click time.
                YKTCmdHelper.Cmd0x804000E(device, GetKeyboardInfo(), (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the interlock settings built by GetInterlockingInfo, using the shared batch/single
        /// pattern.
        /// </summary>
        private void btnSetInterlock_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // Like the other getters here, GetInterlockingInfo is evaluated each time the
                // action runs, not once when the button is clicked.
                YKTCmdHelper.Cmd0x804000F(device, GetInterlockingInfo(), (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the personnel-limit settings built by GetPersonnelCountInfo, using the shared
        /// batch/single pattern.
        /// </summary>
        private void btnPersonnelLimit_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // A success refreshes the same device through FillParams before the result goes
                // back to the caller, so the caller reacts after the refresh has been started.
                YKTCmdHelper.Cmd0x8040010(device, GetPersonnelCountInfo(), (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the main-engine settings built by GetMainEngineInfo, using the shared batch/single
        /// pattern.
        /// </summary>
        private void btnSetMainEngineInfo_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // Command 0x8040011 carries the GetMainEngineInfo result, which is read at the
                // moment the action runs.
                YKTCmdHelper.Cmd0x8040011(device, GetMainEngineInfo(), (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the card-read sound settings built by GetReadCardSoundInfo, using the shared
        /// batch/single pattern.
        /// </summary>
        private void btnSetReadCardSound_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // As elsewhere, FillParams runs only on an OK code; a failed send leaves the
                // device's parameters as they were.
                YKTCmdHelper.Cmd0x8040012(device, GetReadCardSoundInfo(), (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the fire-fighting alarm mode currently selected on the panel.
        /// </summary>
        private void btn_SetFireMode_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // SelectedFireFightingAlarmType is read when the action runs, so changing the
                // selection while a batch is in progress affects the devices handled after the
                // change.
                YKTCmdHelper.Cmd0x8040013(device, SelectedFireFightingAlarmType, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the selected smoke alarm type, using the shared batch/single pattern with one
        /// extra step on the single-device path.
        /// </summary>
        private void btn_SetSmog_Click(object sender, RoutedEventArgs e)
        {
            // The action is declared first and assigned on the next line; the body does not refer
            // to action itself, so behaviour matches the one-step form used in the other handlers.
            Action<MJNetDevice, Action<YKTResultCode>> action = null;
            action = (device, resultAction) =>
            {
                // Command 0x8040014 carries SelectedSmogAlarmType, which is read when the action
                // runs.
                YKTCmdHelper.Cmd0x8040014(device, SelectedSmogAlarmType, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                // The single-device path hands Device to the action, so the inner FillParams and
                // the one in this callback both target the same device.
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success FillParams runs on Device here as well as inside the
                            // action, so a single-device smoke update triggers it twice before the
                            // success message.
                            FillParams(Device as BHCommDevice, null);
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the selected bandit alarm type, using the shared batch/single pattern.
        /// </summary>
        private void btn_SetBandit_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // Command 0x8040015 carries SelectedBanditAlarmType; a success refreshes the
                // device through FillParams.
                YKTCmdHelper.Cmd0x8040015(device, SelectedBanditAlarmType, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Sends the selected discard alarm type through command 0x804000B, the same command
        /// btnRemoveTrigger_Click uses with a type taken from the button instead.
        /// </summary>
        private void btn_SetDiscardAlarm_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // SelectedDiscardAlarmType is read when the action runs, as with the other
                // selection-based handlers.
                YKTCmdHelper.Cmd0x804000B(device, SelectedDiscardAlarmType, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as BHCommDevice, null);
                        }
                        resultAction(resultCode);
                    }
                );
            };
            if (Mode == TreeMode.Batches)
            {
                BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                opeDialog.ShowDialog();
            }
            else
            {
                action(Device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key283));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key284), LanguageManager.GetString(resultCode)));
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Raises the alarm type stored in the clicked PathButton's Tag on the device. It needs a
        /// BHCommDevice node selected, and unlike the settings handlers it does not call FillParams
        /// afterwards.
        /// </summary>
        private void btnTrigger_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                // The Tag text must be the integer value of a DeviceAlarmType. It is parsed inside
                // the action, so it is parsed again on each run, and sender is captured for as
                // long as the action is kept.
                int value = int.Parse((sender as PathButton).Tag.ToString());
                // The cast does not check that the number is a defined DeviceAlarmType member; any
                // int is passed through as is.
                DeviceAlarmType type = (DeviceAlarmType)value;
                // The result goes straight to resultAction with no FillParams step, since raising
                // a trigger changes no stored parameters here.
                YKTCmdHelper.Cmd0x804000A(device, type, (resultCode) =>
                    {
                        resultAction(resultCode);
                    }
                );
            };
            // The node check guards both modes, so even batch mode needs a BHCommDevice node to be
            // selected first. Otherwise only Comm_Key289 is shown.
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo as BHCommDevice != null)
            {
                if (Mode == TreeMode.Batches)
                {
                    BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                    opeDialog.ShowDialog();
                }
                else
                {
                    action(Device, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Triggering uses its own message pair, Comm_Key287/288, instead
                                // of the settings texts.
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key287));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key288), LanguageManager.GetString(resultCode)));
                            }
                        }
                    );
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        /// <summary>
        /// Clears the alarm type stored in the clicked PathButton's Tag. It mirrors
        /// btnTrigger_Click but sends command 0x804000B.
        /// </summary>
        private void btnRemoveTrigger_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> action = (device, resultAction) =>
            {
                int value = int.Parse((sender as PathButton).Tag.ToString());
                DeviceAlarmType type = (DeviceAlarmType)value;
                // Same command as btn_SetDiscardAlarm_Click, but the alarm type comes from the
                // button Tag rather than from a selection, and no FillParams follows.
                YKTCmdHelper.Cmd0x804000B(device, type, (resultCode) =>
                    {
                        resultAction(resultCode);
                    }
                );
            };
            // Same node guard as btnTrigger_Click; without a selected BHCommDevice, neither batch
            // nor single mode runs.
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo as BHCommDevice != null)
            {
                if (Mode == TreeMode.Batches)
                {
                    BatchDeviceParamsDialog opeDialog = new BatchDeviceParamsDialog(TreeType, action);
                    opeDialog.ShowDialog();
                }
                else
                {
                    action(Device, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key290));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key291), LanguageManager.GetString(resultCode)));
                            }
                        }
                    );
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }

        }

        /// <summary>
        /// Runs FillParams on the selected BHCommDevice with a callback, and shows the outcome once
        /// the call reports back.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The node is checked and cast again below; only a BHCommDevice gets past this point.
            if (DeviceNode != null && DeviceNode.ObjectInfo != null && DeviceNode.ObjectInfo as BHCommDevice != null)
            {
                BHCommDevice device = DeviceNode.ObjectInfo as BHCommDevice;
                // When Check returns false nothing is sent and no message is shown from this
                // handler.
                if (Check())
                {
                    // This is the only FillParams call in these handlers that passes a callback
                    // instead of null, so it is the only one whose result the user sees directly.
                    FillParams(device, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292));
                            }
                            else
                            {
                                // The save failure uses Comm_Key293 with the localized result
                                // code, in the same format pattern as Comm_Key284 above.
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key293), LanguageManager.GetString(resultCode)));
                            }
                        }
                    );
                }
            }
            else
            {
                // Shared "no suitable device selected" message, the same one the trigger handlers
                // use.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }
    }
}
