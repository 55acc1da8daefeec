/*
 * Runs the confirm-then-send actions of a CU5816A device panel. Each method first asks with an
 * OK/Cancel dialog, then calls YKTCmdHelper commands. On a good reply it writes the result into
 * the panel's bound state, such as DoorItems or SoundRecordList, and calls FillParams to refresh
 * the shown parameters. The Action passed in runs when the user cancels, when a check such as a
 * null Device or an empty door selection stops the request, or once the first device reply
 * arrives, usually before the result message is shown. Outcomes are reported with localized
 * strings from LanguageManager.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.MJDeviceManager
{
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Sends the panel's holiday list to the device in two steps: first Cmd0x58160029 with the
        /// device, then, only if that returns OK, the converted list through Cmd0x58160007
        /// addressed by IP. The callback runs as soon as the first command replies, so the caller
        /// is released before the second step completes. A non-OK reply to the first command ends
        /// the action after the callback with no result dialog.
        /// </summary>
        private void UploadHolidayParamsAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key257), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (HolidayList != null)
                    {//写节假日命令单独下载，不需要进设备中读取抽卡参数
                        // ConvertToHolidayV2 turns the bound HolidayList into the HolidayInfo list
                        // the send command takes; its result is checked for null and empty below,
                        // not here.
                        List<HolidayInfo> tmpList = this.ConvertToHolidayV2(HolidayList.ToList());
                        YKTCmdHelper.Cmd0x58160029(Device, (resultCode) => {//FolidayFile0x58160029
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A null or empty converted list skips the send step and is
                                // reported as success. For example, a HolidayList with no entries
                                // still runs the first device command, refreshes the panel and
                                // shows Comm_Key258.
                                if (tmpList != null && tmpList.Count > 0)
                                {
                                    YKTCmdHelper.Cmd0x58160007(Device.IP, tmpList, (resultCode2) => {//0x58160007:发送FolidayFile
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                        {//更新抽卡参数
                                            this.FillParams(Device as CU5816A, null);
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key258));
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key259));
                                        }

                                    });
                                }
                                else
                                {//更新抽卡参数
                                    this.FillParams(Device as CU5816A, null);
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key258));
                                }
                            }
                        });
                    }
                    else
                    {
                        // With no HolidayList bound, nothing is sent and no dialog is shown; only
                        // the callback runs.
                        callback();
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Reads the special sound switch states from the device into SoundRecordList. The request
        /// goes to a clone from GetCloneDevice, and FillParams later refreshes from that same
        /// clone, not from Device.
        /// </summary>
        private void DownloadSoundAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key275), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    var tmpDevice = GetCloneDevice();
                  YKTCmdHelper.Cmd0x5816002A(tmpDevice, (resultCode, resultInfo) => {//GetSpeciallSoundSwitchInfoRequest
                        callback();
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // The loop copies the reply's switches into the panel.
                            for (int i = 0; i < resultInfo.SoundsSwitchList.Count; i++)
                            {
                                // Only indexes present on both sides are copied. With 8 switches
                                // in the reply and 6 records, records 0 to 5 are set and the last
                                // 2 reply values are dropped; with fewer switches than records,
                                // the extra records keep their current IsOpen.
                                if (this.SoundRecordList.Count > i)
                                {
                                    this.SoundRecordList[i].IsOpen = resultInfo.SoundsSwitchList[i];
                                }
                            }
                            //更新语音参数
                            this.FillParams(tmpDevice, null);
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key276)));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key277)));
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
        /// Writes the sound switch settings from GetSpeechSoundsInfo to one device or to a batch of
        /// devices. processAction is the shared per-device step: it sends Cmd0x5816002B and reduces
        /// the reply to OK or OperatorFaild, so its callers see only success or a generic failure,
        /// not the device's own code.
        /// </summary>
        private void UploadSoundAction(Action callback)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) => {
                var speechSoundInfo = this.GetSpeechSoundsInfo();
                YKTCmdHelper.Cmd0x5816002B(device, speechSoundInfo, (resultCode) => {//UpdateSpeechSoundSwitchRequest
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Refreshing uses device as CU5816A, so a device of another type reaches
                        // FillParams as null.
                        this.FillParams(device as CU5816A, null);
                        resultAction(YKTResultCode.OK);
                    }
                    else
                    {
                        resultAction(YKTResultCode.OperatorFaild);
                    }
                });
            };
            // Outside Normal mode the upload targets a clone of this panel's device after
            // confirmation. In Normal mode the same processAction is handed to
            // BatchDeviceParamsDialog together with the tree type, and this method shows no
            // confirmation dialog.
            if (this.Mode != TreeMode.Normal)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key278), MessageBoxButtons.OKCancel, (dialogResult) => {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        var tmpDevice = this.GetCloneDevice();
                        processAction(tmpDevice, (resultCode) => {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key279));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key280));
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
                // The callback runs before the batch dialog opens, so the caller is not held while
                // the user works in that dialog.
                callback();
                BatchDeviceParamsDialog batchWindow = new BatchDeviceParamsDialog(this.TreeType, processAction);
                batchWindow.ShowDialog(null);
            }
        }
        /// <summary>
        /// Asks before refreshing running info. The callback runs right after the dialog closes,
        /// whatever was chosen, and the refresh itself is left to GetDeviceRunInfo with its second
        /// argument set to true.
        /// </summary>
        private void DownloadDevRunInfoRefreshAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key282), MessageBoxButtons.OKCancel, (dialogResult) => {
                callback();
                if (dialogResult == DialogResultEx.OK)
                {
                    this.GetDeviceRunInfo(null, true);
                }
            });
        }
        /// <summary>
        /// Writes the read-card parameter to the device with Cmd0x58160016, passing the numeric
        /// argument through as it stands. A null Device stops before any command and shows
        /// Comm_Key366, the same message the door actions below show for a missing device.
        /// </summary>
        private void UploadReadCardValidaAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key371), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        YKTCmdHelper.Cmd0x58160016(0x00804018, Device as CU5816A, (resultCode) => {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key372)));
                            }
                            else
                            {
                                // The failure text is formatted with the localized name of
                                // resultCode, so the user sees the device's reason and not just a
                                // generic failure.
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
        /// <summary>
        /// Reads the read-card parameters back with Cmd0x58160017. An OK code with a null object is
        /// reported on its own with Comm_Key376, apart from a non-OK code, which shows Comm_Key377.
        /// </summary>
        private void DownloadReadCardValidaAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key374), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        YKTCmdHelper.Cmd0x58160017(0x05816019, Device as CU5816A, (resultCode, resultObj) => {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObj != null)
                                {
                                    // ParseParams runs first on the reply, then FillParams
                                    // refreshes from that same reply object rather than from
                                    // Device.
                                    this.ParseParams(resultObj);
                                    //更新刷卡后开门参数
                                    this.FillParams(resultObj, null);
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

        /// <summary>
        /// Sends the door working mode to the checked doors. Only the MutilCard and FirstCard open
        /// modes lead to a command; any other SelectedOpenDoorMode reaches the default case, which
        /// sends nothing and shows nothing.
        /// </summary>
        private void UploadDoorWorkTypeAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key378), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        // FindAll returns an empty list rather than null when no door is checked,
                        // so the Count test is what routes an empty selection to Comm_Key2967.
                        var itemList = this.DoorItems.ToList().FindAll((c) => { return c.IsChecked; });
                        if (itemList != null && itemList.Count > 0)
                        {
                            switch (this.SelectedOpenDoorMode)
                            {
                                case OpenDoorMode.MutilCard:
                                case OpenDoorMode.FirstCard:
                                    // The argument array carries the IP, the three mode settings
                                    // and the checked doors. Of the reply, the action uses only
                                    // resultCode and how many values in resultDic are not OK.
                                    YKTCmdHelper.Cmd0x58160038((resultCode, resultDic) => {//SetDoorPatternInfoRequest
                                        callback();
                                        if (YKTResultCodeHelper.IsOK(resultCode))
                                        {
                                            // Success needs every value in resultDic to be OK.
                                            // With three doors where one returns a failure code,
                                            // failCount is 1, the failure message appears and no
                                            // local door item is changed, not even the two the
                                            // device accepted.
                                            int failCount = resultDic.Values.ToList().Count(c => c != YKTResultCode.OK);
                                            if (failCount == 0)
                                            {
                                                // Only after full success are the checked local
                                                // items given the panel's current mode values, which
                                                // keeps DoorItems matching what was sent to the
                                                // device.
                                                itemList.ForEach((c) => {
                                                    c.UseDoorWorkMode = this.UseDoorWorkMode;
                                                    c.OpenDoorMode = this.SelectedOpenDoorMode;
                                                    c.NormallyOpenMode = this.SelectedNormallyOpenMode;
                                                });
                                                //更新开门方式
                                                this.FillParams(this.Device as CU5816A, null);
                                                MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key364))));
                                            }
                                            else
                                            {
                                                MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key365))));
                                            }
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key365))));
                                        }
                                    }, new object[] { this.Device.IP, this.UseDoorWorkMode, this.SelectedOpenDoorMode, this.SelectedNormallyOpenMode, itemList });
                                    break;
                                default:
                                    break;
                            }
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
        /// Reads door working modes back with Cmd0x58160039, passing the IP and the current
        /// DoorItems list. On a non-null reply, DoorItems is replaced by a new collection built
        /// from the reply list rather than updated item by item.
        /// </summary>
        private void DownloadDoorWorkTypeAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key381), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        YKTCmdHelper.Cmd0x58160039((resultCode, resultObjList) => {//GetDoorPatternInfosRequest
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultObjList != null)
                                {
                                    this.DoorItems = new ObservableCollection<CU5816ADoor>(resultObjList);
                                    //更新开门方式
                                    this.FillParams(this.Device as CU5816A, null);
                                    MessageBoxEx.ShowDialog(( string.Format(LanguageManager.GetString(CommKey.Comm_Key382))));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key383))));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key384), LanguageManager.GetString(resultCode))));
                            }

                        }, new object[] { this.Device.IP, this.DoorItems.ToList() });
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
        /// Sets the timed interlock flag for the checked doors with Cmd0x5816003A. The checked
        /// filter decides whether the command is sent and which local items are updated afterwards,
        /// while the argument array carries the IP, UseTimingLockedDoor and the whole DoorItems
        /// list.
        /// </summary>
        private void UploadInterlockDoorAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key385), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        var itemList = this.DoorItems.ToList().FindAll((c) => { return c.IsChecked; });
                        if (itemList != null && itemList.Count > 0)
                        {
                            YKTCmdHelper.Cmd0x5816003A((resultCode, resultDic) => {//SetDoorInterlockRequest
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // As with door working mode, a single non-OK value in
                                    // resultDic makes the whole upload a failure and leaves
                                    // UseTimingLockedDoor unchanged on every local item.
                                    int failCount = resultDic.Values.ToList().Count(c => c != YKTResultCode.OK);
                                    if (failCount == 0)
                                    {
                                        itemList.ForEach((c) => {
                                            c.UseTimingLockedDoor = this.UseTimingLockedDoor;
                                        });
                                        //更新联锁方式
                                        this.FillParams(this.Device as CU5816A, null);
                                        MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key386))));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key387))));
                                    }
                                }
                                else
                                {
                                    // Unlike the partial-failure branch above, this branch passes
                                    // the localized result code into Comm_Key387's format.
                                    MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key387), LanguageManager.GetString(resultCode))));
                                }

                            }, new object[] { this.Device.IP, this.UseTimingLockedDoor, this.DoorItems.ToList() });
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
        /// Reads interlock settings back with Cmd0x5816003B in the same way as the door working
        /// mode download: the reply list becomes a new DoorItems collection, then FillParams
        /// refreshes from Device as CU5816A.
        /// </summary>
        private void DownloadInterlockDoorAction(Action callback)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key388), MessageBoxButtons.OKCancel, (dialogResult) => {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.Device != null)
                    {
                        YKTCmdHelper.Cmd0x5816003B((resultCode, resultObjList) => {//GetDoorInterlockInfoRequest
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A null list with an OK code is reported with Comm_Key390, apart
                                // from the non-OK case, which shows Comm_Key391 with the localized
                                // code.
                                if (resultObjList != null)
                                {
                                    this.DoorItems = new ObservableCollection<CU5816ADoor>(resultObjList);
                                    //更新联锁方式
                                    this.FillParams(this.Device as CU5816A, null);
                                    MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key389))));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key390))));
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog((string.Format(LanguageManager.GetString(CommKey.Comm_Key391), LanguageManager.GetString(resultCode))));
                            }

                        }, new object[] { this.Device.IP, this.DoorItems.ToList() });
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
    }
}
