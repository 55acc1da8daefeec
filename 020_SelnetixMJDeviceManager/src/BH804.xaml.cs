/*
 * Code-behind for a WPF user control that edits one access-control device's settings: open-door
 * time interval groups, holidays, a password list, function and alarm parameters, and the device
 * clock. Its state lives in dependency properties and in dictionaries of time intervals keyed by
 * group, which the grid, button and selection handlers read and rewrite. Device traffic goes
 * through YKTCmdHelper commands that answer by callback. Each send or read first asks the user to
 * confirm with MessageBoxEx and then reports the outcome in a localized dialog. The upload
 * handlers build one processAction that either a batch dialog receives or that runs once on the
 * object from GetCloneDevice, and every branch, cancel included, calls the caller's callback.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace Selnetix.MJDeviceManager
{
    public partial class BH804Control : UserControl, IBindingControl
    {
        /// <summary>
        /// List shown in the password grid; it can be null, so the add and remove handlers check it
        /// before use, and the add handler caps it at 100 entries.
        /// </summary>
        public ObservableCollection<PasswordInfo> PasswordList
        {
            get { return (ObservableCollection<PasswordInfo>)this.GetValue(PasswordListProperty); }
            set { this.SetValue(PasswordListProperty, value); }
        }

        /// <summary>
        /// Like the other properties of this control, IP2 is stored in a dependency property so
        /// bindings see changes; the getter casts, so the stored value must have the declared type.
        /// </summary>
        public string IP2
        {
            get { return (string)this.GetValue(IP2Property); }
            set { this.SetValue(IP2Property, value); }
        }

        public int Port2
        {
            get { return (int)this.GetValue(Port2Property); }
            set { this.SetValue(Port2Property, value); }
        }

        public string Password2
        {
            get { return (string)this.GetValue(Password2Property); }
            set { this.SetValue(Password2Property, value); }
        }

        public bool UseBLPassword
        {
            get { return (bool)this.GetValue(UseBLPasswordProperty); }
            set { this.SetValue(UseBLPasswordProperty, value); }
        }

        /// <summary>
        /// Mode decides how the upload handlers run: TreeMode.Batches hands the work to a batch
        /// dialog, and any other value sends to the current device after a confirmation.
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)this.GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Refreshed from OpenDoorTimeIntervalNameDic whenever the selected interval group changes,
        /// and set to an empty string when that group has no stored name.
        /// </summary>
        public string TimeIntervalName
        {
            get { return (string)this.GetValue(TimeIntervalNameProperty); }
            set { this.SetValue(TimeIntervalNameProperty, value); }
        }

        public Visibility BHParameterVisibility
        {
            get { return (Visibility)this.GetValue(BHParameterVisibilityProperty); }
            set { this.SetValue(BHParameterVisibilityProperty, value); }
        }

        private void BH804Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing on the first Loaded event makes this handler run only once, even if
            // the control raises Loaded again later.
            this.Loaded -= BH804Control_Loaded;
        }
        #region 开门时段
        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            // Copies the start and end times of the group now on screen (OpenDoorTimeIntervalList)
            // into the group chosen as paste target (SelectedTimeIntervalGroup2); nothing happens
            // and no message appears if the target group has no dictionary entry.
            if (this.OpenDoorTimeIntervalDic.ContainsKey(this.SelectedTimeIntervalGroup2))
            {
                // The new collection holds the same elements as the dictionary entry, so the Items
                // collections reached through it are the ones the dictionary stores and the writes
                // below change the stored group.
                ObservableCollection<TimeIntervalBH804RecordV2> dicTimeIntervalList = new ObservableCollection<TimeIntervalBH804RecordV2>(this.OpenDoorTimeIntervalDic[this.SelectedTimeIntervalGroup2]);
                // Indexes day by day and slot by slot over the source, so the target must have at
                // least as many days and, per day, as many slots as the source, or the indexer
                // throws; for example 7 days of 4 slots each copies 28 start/end pairs.
                for (int i = 0; i < this.OpenDoorTimeIntervalList.Count; ++i)//每一天
                {
                    ObservableCollection<ItemTimeRecord> dicItemTimeRecordList = dicTimeIntervalList[i].Items;
                    ObservableCollection<ItemTimeRecord> currentTimeIntervalList = this.OpenDoorTimeIntervalList[i].Items;
                    for (int j = 0; j < currentTimeIntervalList.Count; ++j)
                    {
                        dicItemTimeRecordList[j].StartTime = currentTimeIntervalList[j].StartTime;
                        dicItemTimeRecordList[j].EndTime = currentTimeIntervalList[j].EndTime;
                    }
                }
                // The confirmation is shown only after every day and slot has been copied.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key231));
            }
        }
        #endregion
        #region 特殊日期
        private void btnAddHoliday_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens in add mode with no record; the new holiday is appended only when
            // the user closes it with OK, and Cancel leaves HolidayList unchanged.
            EditHolidayDialog dialog = new EditHolidayDialog(BusinessType.Add, null);
            dialog.ShowDialog((dialogArgs) =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    this.HolidayList.Add(dialog.CurrentRecord);
                }
            });
        }
        #endregion     
        #region 开门时段
        private void openDoorTimeInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loads the chosen group's days as a new collection; when the group key is missing,
            // the list keeps showing the previous group while the name below is still updated.
            if (this.OpenDoorTimeIntervalDic.ContainsKey(this.SelectedTimeIntervalGroup))
            {
                this.OpenDoorTimeIntervalList = new ObservableCollection<TimeIntervalBH804RecordV2>(this.OpenDoorTimeIntervalDic[this.SelectedTimeIntervalGroup]);
            }
            // The name dictionary is keyed by the group cast to int, whereas the interval
            // dictionary is keyed by the group value itself.
            if (this.OpenDoorTimeIntervalNameDic.ContainsKey((int)this.SelectedTimeIntervalGroup))
            {
                this.TimeIntervalName = this.OpenDoorTimeIntervalNameDic[(int)this.SelectedTimeIntervalGroup];
            }
            else
            {
                this.TimeIntervalName = string.Empty;
            }
        }
        #endregion
        #region 设备时间
        #region 同步设备时间
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless the user confirms with OK.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.OKCancel, (dialogResultEx) =>
            {
                if (dialogResultEx == DialogResultEx.OK)
                {
                    MJNetDevice device = this.Device;
                    YKTCmdHelper.Cmd0x804001F(device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success the local clock display restarts from the PC's current
                            // time and both shown times are set to it; each DateTime.Now call
                            // reads the clock afresh, so the three values can differ slightly.
                            this.clock.Start(System.DateTime.Now);
                            this.DevDateTime = System.DateTime.Now;
                            this.SysDateTime = System.DateTime.Now;
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key233));
                        }
                        else
                        {
                            // The failure text embeds the localized description of the returned
                            // result code.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key234), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
            });
        }
        #endregion
        #region 上传设备时间
        private void upload_Click()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key235), MessageBoxButtons.OKCancel, (dialogResult) =>
            {

            });
        }
        #endregion
        #endregion
        #region 密码
        private void btnRemovePassword_Click(object sender, RoutedEventArgs e)
        {
            // Reads the row's PasswordInfo from the Tag of the clicked PathButton; when IndexOf
            // returns -1 because the item is not in the list, nothing is removed.
            PasswordInfo password = (sender as PathButton).Tag as PasswordInfo;
            if (this.PasswordList != null && this.PasswordList.Count > 0)
            {
                int index = this.PasswordList.IndexOf(password);
                if (index != -1)
                {
                    this.PasswordList.RemoveAt(index);
                }
            }
        }

        private void btnAddPwd_Click(object sender, RoutedEventArgs e)
        {

            // A blank row is added only while the list holds fewer than 100 entries; a null list
            // or one with 100 or more entries shows Comm_Key237 instead.
            if (this.PasswordList != null && this.PasswordList.Count < 100)
            {
                // A new row is refused while any existing row has an empty or whitespace password;
                // for example rows "1234" and "" give a count of 1, so the warning shows and
                // nothing is added.
                int count = this.PasswordList.ToList().Count(c => string.IsNullOrWhiteSpace(c.Password));
                if (count > 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key236));
                    return;
                }
                this.PasswordList.Add(new PasswordInfo());
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key237));
            }
        }
        #endregion
        #region 函数功能配置
        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            // Any change to the shared function configuration reapplies the expander visibility
            // for this device type.
            this.FunctionConfig();
        }
        private void FunctionConfig()
        {
            // Uses the first FuncList entry whose DevTypeID equals this control's TreeType and
            // stops there; with no match, expander and border visibility stay as they were.
            foreach (var functionInfo in DeviceFunctionConfig.Single.FuncList)
            {
                if (functionInfo.DevTypeID == (int)TreeType)
                {
                    functionInfo.DevFuncItems.ToList().ForEach(c =>
                    {
                        // Each function item's Tag names the expander it controls; tags with no
                        // entry in ExpanderDic are skipped.
                        if (ExpanderDic.ContainsKey(c.Tag))
                        {
                            ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                        }
                    });
                    // The surrounding border stays visible only while at least one function of
                    // this device type is checked; for example 0 of 5 checked collapses it.
                    this.border.Visibility = functionInfo.DevFuncItems.ToList().Count(c => c.IsChecked) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }
        }
        #endregion

        #region 右键菜单

        private void holiday_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow finds the data item under the cursor; null means the click hit no row, and
            // then the menu is left empty.
            BaseNotifyPropertyChanged currentObject = this.holidayGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            //1 构造右键菜单
            ContextMenu cm = null;
            // A fresh menu is built on every right-click so its delete action closes over the rows
            // chosen at this moment.
            cm = new ContextMenu();
            //2 创建菜单
            MenuItem mi = null;
            List<HolidayRecordV2> recordList = new List<HolidayRecordV2>();
            if (currentObject != null)
            {
                // With only one row selected, or when the clicked row lies outside the selection,
                // just that row is targeted; clicking inside a selection of two or more targets
                // all selected rows.
                if (this.holidayGrid.SelectedItems.Count == 1 || !this.holidayGrid.SelectedItems.Contains(currentObject))
                {
                    recordList.Add(currentObject as HolidayRecordV2);
                }
                else
                {
                    foreach (HolidayRecordV2 record in this.holidayGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }
                if (recordList.Count >= 1)
                {
                    #region
                    mi = new MenuItem();
                    mi.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    mi.Click += (o, ex) =>
                    {
                        recordList.ForEach(c =>
                        {
                            // Removes the exact record objects taken from the grid from
                            // HolidayList.
                            this.HolidayList.Remove(c);
                        });
                    };
                    cm.Items.Add(mi);
                    #endregion
                }
            }
            //3 显示右键菜单
            this.holidayGrid.ContextMenu = cm;
        }
        private void password_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseNotifyPropertyChanged currentObject = this.passwordGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            //1 构造右键菜单
            ContextMenu cm = null;
            cm = new ContextMenu();
            //2 创建菜单
            MenuItem mi = null;

            List<PasswordInfo> recordList = new List<PasswordInfo>();
            #region
            // Clear-all is added before any row check, so it appears even when the click misses
            // every row.
            mi = new MenuItem();
            mi.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            mi.Click += (o, ex) =>
            {
                this.PasswordList.Clear();
            };
            cm.Items.Add(mi);
            #endregion
            if (currentObject != null)
            {
                // Same targeting rule as the holiday menu: a single selection or a click outside
                // the selection targets only the clicked row.
                if (this.passwordGrid.SelectedItems.Count == 1 || !this.passwordGrid.SelectedItems.Contains(currentObject))
                {
                    recordList.Add(currentObject as PasswordInfo);
                }
                else
                {
                    foreach (PasswordInfo record in this.passwordGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }
                if (recordList.Count >= 1)
                {
                    #region
                    mi = new MenuItem();
                    mi.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                    mi.Click += (o, ex) =>
                    {
                        recordList.ForEach(c =>
                        {
                            // Rows are matched by password text, not by object: each targeted
                            // record removes the first row with equal text, so two targeted rows
                            // both reading "1234" remove the first two rows with that text.
                            int index = this.PasswordList.ToList().FindIndex(d => d.Password == c.Password);
                            if (index != -1)
                            {
                                this.PasswordList.RemoveAt(index);
                            }
                        });
                    };
                    cm.Items.Add(mi);
                    #endregion
                }
            }
            //3 显示右键菜单
            this.passwordGrid.ContextMenu = cm;
        }
        #endregion
        #region 设备参数批量下载
        private void UploadFuncParamsAction(Action callback)
        {
            // Sends the function parameters on the form to one device and reduces the per-item
            // result dictionary to one code: OK only when the dictionary is non-empty and holds no
            // error code, OperatorFaild otherwise, including for null.
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                // ReadCardTimeIntervalSecond is cast to ushort, so it must lie within 0 to 65535
                // to reach the device unchanged.
                YKTCmdHelper.Cmd0x8040004(device, this.SelectedSaveRecordMode, this.SelectedFQHMode, (ushort)this.ReadCardTimeIntervalSecond, this.SelectedReadCardDataValidataMode, this.UseMainBoardBuzzer, this.UseCardBecomeDueRemind, this.UseMonitor, this.UseBlackListAlarm, this.UseAntiDetection, this.UseChecked485, (resultDic) =>
                {
                    if (resultDic != null && resultDic.Count > 0)
                    {
                        bool isOK = resultDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                        if (isOK)
                        {
                            // After a successful send, the device object receives the sent values
                            // through FillParams before OK is reported.
                            this.FillParams(device as BHCommDevice, null);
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
            // In batch mode the caller's callback runs at once and the batch dialog is handed
            // processAction together with the device type.
            if (this.Mode == TreeMode.Batches)
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog(null);
            }
            else
            {
                string confirmMessage = LanguageManager.GetString(CommKey.Comm_Key238);
                MessageBoxButtons confirmButtons = MessageBoxButtons.OKCancel;
                Action<DialogResultEx> confirmDialogResultAction = (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // Single mode runs processAction on the object GetCloneDevice returns.
                        BHCommDevice currentObj = this.GetCloneDevice();
                        processAction(currentObj, (resultCode) =>
                        {
                            // The callback runs before the result message, whether the send worked
                            // or not.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key239));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key240));
                            }
                        });
                    }
                    else
                    {
                        // Cancel still runs the callback, so the caller is released on every
                        // branch.
                        callback();
                    }
                };
                MessageBoxEx.ShowDialog(confirmMessage, confirmButtons, confirmDialogResultAction);
            }
        }
        private void DownloadFuncParamsAction(Action callback)
        {
            // Reads the function parameters back from the current device after the user confirms.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key241), MessageBoxButtons.OKCancel,
                 (dialogResult) =>
                 {
                     if (dialogResult == DialogResultEx.OK)
                     {
                         BHCommDevice device = this.Device as BHCommDevice;
                         // This overload of Cmd0x8040004 takes only the device and reports a
                         // result dictionary together with a device object.
                         YKTCmdHelper.Cmd0x8040004(device, (resultCodeDic, resultDevObj) =>
                         {
                             // The callback runs first, before the outcome is examined, so the
                             // caller is released whether the read worked or not.
                             callback();
                             if (resultCodeDic != null && resultCodeDic.Count > 0)
                             {
                                 // Success needs a non-empty dictionary with no error code; the
                                 // returned device object then goes through ParseParams and
                                 // FillParams, in that order.
                                 bool isOK = resultCodeDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                                 if (isOK)
                                 {
                                     this.ParseParams(resultDevObj);
                                     this.FillParams(resultDevObj, null);
                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key242));
                                 }
                                 else
                                 {
                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key243));
                                 }
                             }
                             else
                             {
                                 // A null or empty result dictionary gets its own message,
                                 // separate from the one for error codes.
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
        private void UploadAlarmParamsAction(Action callback)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                // Same pattern as the function upload, carrying the fire-fighting, smog and bandit
                // alarm types selected on the form.
                YKTCmdHelper.Cmd0x8040005(device, this.SelectedFireFightingAlarmType, this.SelectedSmogAlarmType, this.SelectedBanditAlarmType, (resultDic) =>
                {
                    if (resultDic != null && resultDic.Count > 0)
                    {
                        bool isOK = resultDic.Values.ToList().Count(c => YKTResultCodeHelper.IsError(c)) == 0;
                        if (isOK)
                        {
                            // After a successful send, the device object receives the sent values
                            // through FillParams before OK is reported.
                            this.FillParams(device as BHCommDevice, null);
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
            // In batch mode the callback runs at once and the batch dialog is handed
            // processAction, as in the function upload.
            if (this.Mode == TreeMode.Batches)
            {
                callback();
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(TreeType, processAction);
                dialog.ShowDialog(null);
            }
            else
            {
                string confirmMessage = LanguageManager.GetString(CommKey.Comm_Key245);
                MessageBoxButtons confirmButtons = MessageBoxButtons.OKCancel;
                Action<DialogResultEx> confirmDialogResultAction = (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // Single mode runs processAction on the object GetCloneDevice returns,
                        // after the user confirms.
                        BHCommDevice currentObj = this.GetCloneDevice();
                        processAction(currentObj, (resultCode) =>
                        {
                            // The callback runs before the result message on both success and
                            // failure.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key246));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key247));
                            }
                        });
                    }
                    else
                    {
                        callback();
                    }
                };
                MessageBoxEx.ShowDialog(confirmMessage, confirmButtons, confirmDialogResultAction);
            }
        }

        private void DownloadAlarmParamsAction(Action callback)
        {
            // Reads the alarm types back from the current device after the user confirms.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key248), MessageBoxButtons.OKCancel,
               (dialogResult) =>
               {
                   if (dialogResult == DialogResultEx.OK)
                   {
                       MJNetDevice device = this.Device;
                       // Cmd0x8040003 returns a result code and a function-info object; success is
                       // judged only by that object being non-null, and the result code is not
                       // consulted.
                       YKTCmdHelper.Cmd0x8040003(device, (resultCode, allFuncInfo) =>
                       {
                           // The callback runs before the reply is examined, matching the function
                           // download.
                           callback();
                           if (allFuncInfo != null)
                           {
                               // The fire-fighting, smog and bandit alarm types are copied from the
                               // reply before the stored parameters are refreshed.
                               this.SelectedFireFightingAlarmType = allFuncInfo.FireFightingAlarm;
                               this.SelectedSmogAlarmType = allFuncInfo.SmogAlarm;
                               this.SelectedBanditAlarmType = allFuncInfo.BanditAlarm;
                               // Unlike the function download, ParseParams is not called and
                               // FillParams receives this.Device rather than a returned device
                               // object.
                               this.FillParams(this.Device as BHCommDevice, null);
                               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key249));
                           }
                           else
                           {
                               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key250));
                           }

                       });
                   }
                   else
                   {
                       // Cancel still runs the callback, so the caller is released without any
                       // device traffic.
                       callback();
                   }
               });
        }
        #endregion
    }
}
