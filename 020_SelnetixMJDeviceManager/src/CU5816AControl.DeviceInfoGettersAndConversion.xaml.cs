/*
 * Converts between the control's editable time, card-group and settings records and the flat info
 * objects exchanged with the device, and fills the control's status properties from device
 * replies. The time-table converters treat a week schedule as 8 numbered slots by 7 days. In the
 * flat form (56 entries) it is stored day by day, 8 slots per day; in the record form it is 8 slot
 * records holding 7 day items each. The device readers send YKTCmdHelper commands and write
 * results into the control's bound properties from the reply callbacks. The Get*Info helpers read
 * the current UI state into request objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.Search;
using Selnetix.FC8800.Protocol;
using Selnetix.Config;
using Selnetix.YKT.Protocol;

namespace Selnetix.MJDeviceManager
{
    #region CU5816AControl

    /// <summary>
    /// CU5816AControl.xaml 的交互逻辑
    /// </summary>
    public partial class CU5816AControl : UserControl, IBindingControl
    {
        #region private Method

        /// <summary>
        /// Regroups a flat 56-entry list into 8 slot records. Entry index is day*8 + slot, both
        /// zero-based. Example: index 19 is day 2 (19/8), slot 3, so it becomes the item with Week
        /// 3 inside the record with Order 4. Any other count, or null, gives an empty list.
        /// </summary>
        private List<TimeIntervalBH804RecordV2> ConvertToTimeInfo(List<TimeIntervalInfoV2> timeInfoList)
        {
            // Key is the 1-based slot number; each value collects that slot's items in day order
            // 1..7.
            Dictionary<int, List<ItemTimeRecord>> orderItemRecField = null;

            orderItemRecField = new Dictionary<int, List<ItemTimeRecord>>();

            List<TimeIntervalBH804RecordV2> recList = new List<TimeIntervalBH804RecordV2>();

            if (timeInfoList != null && timeInfoList.Count == 56)
            {
                // "week" is the day offset (0, 8, ..., 48) and "order" is the zero-based slot. The
                // loop runs column by column: all 7 days of slot 0, then slot 1, and so on. It
                // ends through the break below, not through its own condition.
                for (int week = 0, order = 0; week <= timeInfoList.Count; week += 8)
                {
                    ItemTimeRecord record = new ItemTimeRecord(timeInfoList[week + order].StartTime, timeInfoList[week + order].EndTime);

                    record.Week = week / 8 + 1;

                    if (orderItemRecField.ContainsKey(order + 1))
                    {
                        orderItemRecField[order + 1].Add(record);
                    }
                    else
                    {
                        orderItemRecField.Add(order + 1, new List<ItemTimeRecord>() { record });
                    }

                    // After the last day (offset 48, the seventh), the offset is reset to -8 so
                    // that the increment brings it back to 0 for the next slot.
                    if (week == timeInfoList.Count - 8)
                    {
                        week = -8;
                        order++;
                    }

                    // Once all 8 slots (0..7) have been read, 56 items have been produced and the
                    // loop stops.
                    if (order == 8)
                    {
                        break;
                    }
                }

                // Every key from 1 to 8 was filled above, so these lookups cannot miss when the
                // input had 56 entries.
                for (int i = 0; i < 8; i++)
                {
                    TimeIntervalBH804RecordV2 record = new TimeIntervalBH804RecordV2();
                    record.Order = i + 1;
                    record.Items = new ObservableCollection<ItemTimeRecord>(orderItemRecField[i + 1]);
                    recList.Add(record);
                }
            }

            return recList;
        }

        /// <summary>
        /// Inverse of the method above. It flattens 8 slot records back into 56 entries ordered day
        /// by day, so output index = item index * 8 + record index. Each record must hold at least
        /// 7 items, because items 0..6 are read by position.
        /// </summary>
        private List<TimeIntervalInfoV2> ConvertToTimeInfo(List<TimeIntervalBH804RecordV2> timeInfoList)
        {
            List<TimeIntervalInfoV2> infoList = new List<TimeIntervalInfoV2>();

            if (timeInfoList != null && timeInfoList.Count == 8)
            {
                // "week" here walks the 8 records (slots) and "order" walks the item (day) index.
                // Resetting to -1 after record 7 moves to the next day column.
                for (int week = 0, order = 0; week < timeInfoList.Count; week++)
                {
                    ItemTimeRecord record = timeInfoList[week].Items[order];

                    TimeIntervalInfoV2 info = new TimeIntervalInfoV2();
                    info.StartTime = record.StartTime;
                    info.EndTime = record.EndTime;
                    infoList.Add(info);

                    if (week == timeInfoList.Count - 1)
                    {
                        week = -1;
                        order++;
                    }

                    // Stops after day index 6, so exactly 7 × 8 = 56 entries are written.
                    if (order == 7)
                    {
                        break;
                    }
                }
            }

            return infoList;
        }

        /// <summary>
        /// Copies start and end times from device data into the existing bound items in place, so
        /// the UI keeps the same objects. Matching is by record Order, then by item Week. Source
        /// rows with no matching slot or day are ignored, and only the first match is updated.
        /// </summary>
        private void UpdateTimeInfo(List<BLTimeIntervalInfo> source, ObservableCollection<TimeIntervalBH804RecordV2> target)
        {
            TimeIntervalBH804RecordV2 tmpRecord = null;
            ItemTimeRecord tmpReocrd = null;

            foreach (BLTimeIntervalInfo item in source)
            {
                tmpRecord = target.ToList().Find(c => c.Order == item.Order);
                if (tmpRecord != null)
                {
                    tmpReocrd = tmpRecord.Items.ToList().Find(c => c.Week == item.Week);

                    if (tmpReocrd != null)
                    {
                        tmpReocrd.StartTime = item.StartTime;
                        tmpReocrd.EndTime = item.EndTime;
                    }
                }
            }
        }

        /// <summary>
        /// Reads run statistics from the device with Cmd0x58160002 and shows them through the bound
        /// properties. On failure, every value is reset to zero, "-" or DateTime.MinValue, so stale
        /// data from an earlier read is not left on screen. resultAction is invoked after either
        /// branch, and also when it is null-checked out.
        /// </summary>
        private void GetDeviceRunInfo(Action resultAction = null, bool isShowMsg = false)
        {
            YKTCmdHelper.Cmd0x58160002(Device, (YKTResultCode resultCode, RunInfo runInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        if (isShowMsg)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key307));
                        }

                        this.RunDays = runInfo.RunDays;
                        this.FormatCount = runInfo.FormatCount;
                        this.DogResetCount = runInfo.DogResetCount;
                        this.UPSState = LanguageManager.GetString(runInfo.State);
                        // Temperature arrives as a magnitude plus a sign flag; it is negated when
                        // IsPositiveNum is false.
                        this.DeviceTemperature = runInfo.Temperature.IsPositiveNum ? runInfo.Temperature.Temperature : -runInfo.Temperature.Temperature;
                        this.PowerUpTime = runInfo.StartTime;
                        this.InputVoltage = runInfo.Voltage.Voltage;

                        // An all-zero MAC is treated as unknown. It is read again from the
                        // device's IP with Cmd0x5816001C, stored on Device and then passed to
                        // Cmd0x0005. That chain reports through its own callbacks, and
                        // resultAction below does not wait for its outcome.
                        if (this.Device != null && this.Device.MAC == "00:00:00:00:00:00")
                        {
                            YKTCmdHelper.Cmd0x5816001C(this.Device.IP, (YKTResultCode resultCode2, IPInfo ipInfo) =>
                            {
                                if (!YKTResultCodeHelper.IsOK(resultCode2) || ipInfo == null)
                                    return;
                                Device.MAC = ipInfo.MAC;     
                                YKTCmdHelper.Cmd0x0005((newObj,resultCode3)=>{ }, Device);
                            });
                        }
                    }
                    else
                    {
                        this.RunDays = 0;
                        this.FormatCount = 0;
                        this.DogResetCount = 0;
                        this.UPSState = "-";
                        this.DeviceTemperature = 0;
                        this.PowerUpTime = DateTime.MinValue;
                        this.InputVoltage = 0;

                        if (isShowMsg)
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key308), LanguageManager.GetString(resultCode)));
                        }
                    }

                    if (resultAction != null)
                    {
                        resultAction.Invoke();
                    }

                });
        }

        /// <summary>
        /// Fills SysDateTime from Cmd0x0013, then reads the device clock and starts the on-screen
        /// clock from it. resultAction is required: it is invoked without a null check, exactly
        /// once on each path, including when Device is null or a reply fails.
        /// </summary>
        private void GetTime(Action resultAction)
        {
            YKTCmdHelper.Cmd0x0013((YKTResultCode resultCode, DateTime dTime) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    this.SysDateTime = dTime;
                }

                if (this.Device != null)
                {
                    // The device time is requested only after the first reply arrives, so both
                    // times are set before resultAction runs.
                    YKTCmdHelper.Cmd0x5816001E(Device, (YKTResultCode resultCode2, DateTime devTime) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            this.DevDateTime = devTime;
                            this.clock.Start(devTime);
                        }
                        resultAction.Invoke();
                    });
                }
                else
                {
                    resultAction.Invoke();
                }
            });
        }

        /// <summary>
        /// ORs the flag of every checked Head1..Head6 entry in KeyboardList into one
        /// KeyboardHeadType value. Example: Head1 and Head3 checked gives Head1 | Head3. Entries
        /// with other tags are ignored, and nothing checked leaves None.
        /// </summary>
        private KeyboardInfo GetKeyboardInfo()
        {
            KeyboardInfo info = new KeyboardInfo();
            KeyboardHeadType headType = KeyboardHeadType.None;

            this.KeyboardList.ToList().ForEach(c =>
            {
                switch (c.Tag)
                {
                    case KeyboardHeadType.Head1:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head1;
                        }
                        break;
                    case KeyboardHeadType.Head2:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head2;
                        }
                        break;
                    case KeyboardHeadType.Head3:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head3;
                        }
                        break;
                    case KeyboardHeadType.Head4:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head4;
                        }
                        break;
                    case KeyboardHeadType.Head5:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head5;
                        }
                        break;
                    case KeyboardHeadType.Head6:
                        if (c.IsChecked)
                        {
                            headType |= KeyboardHeadType.Head6;
                        }
                        break;
                    default:
                        break;
                }
            });

            info.Head = headType;

            return info;
        }

        /// <summary>
        /// Packs the current sound-message settings from the bound properties into one request
        /// object.
        /// </summary>
        private ReadCardSoundInfo GetReadCardSoundInfo()
        {
            ReadCardSoundInfo info = new ReadCardSoundInfo();

            info.EndTime = this.SoundMsgEndTime;
            info.MsgOrder = SelectedSoundMsgType;
            info.SoundStatus = UseSoundMsg;
            info.StartTime = SoundMsgBeginTime;

            return info;
        }

        /// <summary>
        /// Produces one switch value per SoundRecordList entry in list order, so the position of
        /// each bool identifies the sound it controls.
        /// </summary>
        private SpeechSoundSwitchInfo GetSpeechSoundsInfo()
        {
            SpeechSoundSwitchInfo info = new SpeechSoundSwitchInfo();
            info.SoundsSwitchList = new List<bool>();

            this.SoundRecordList.ToList().ForEach(c =>
            {
                info.SoundsSwitchList.Add(c.IsOpen);
            });

            return info;
        }

        /// <summary>
        /// Returns null when no device is selected. Otherwise FillParams writes the UI parameters
        /// into the object returned by Clone rather than into Device itself.
        /// </summary>
        private CU5816A GetCloneDevice()
        {
            CU5816A device = null;

            if (this.Device != null)
            {
                device = BaseObject.Clone<CU5816A>(this.Device as CU5816A);

                FillParams(device);
            }

            return device;
        }

        /// <summary>
        /// Reads per-door open times and port states with Cmd0x58160037 and assigns them to
        /// DoorItems by position. The reply is applied only when the time, relay and lock lists are
        /// each strictly longer than DoorItems; otherwise nothing changes.
        /// </summary>
        private void GetDeviceStateAndOpenDoorTime()
        {
            if (Device != null)
            {
                YKTCmdHelper.Cmd0x58160037((resultCode, portInfo, timeList) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        if ((timeList.Count > DoorItems.Count) && (portInfo.RelayOutputStateList.Count > DoorItems.Count)
                            && (portInfo.LockStateList.Count > DoorItems.Count))
                        {
                            int count = 0;
                            foreach (CU5816ADoor item in DoorItems)
                            {
                                item.OpenDoorTime = timeList[count];
                                item.UseLock = portInfo.LockStateList[count];
                                item.RelayOutputType = portInfo.RelayOutputStateList[count] ? RelayOutputType.Output : RelayOutputType.NoOutput;
                                item.UseNormallyOpen = portInfo.NormallyOpenStateList[count];

                                //继电器方式为常开时，点动方式自动设置为持续
                                if (item.RelayOutputType != RelayOutputType.Output)
                                {
                                    // Example: relay reported off but normally-open reported on,
                                    // so RelayOutputType ends up as Output.
                                    if (portInfo.NormallyOpenStateList[count])
                                    {
                                        item.RelayOutputType = RelayOutputType.Output;
                                    }
                                }

                                count++;
                            }
                        }
                    }
                }, this.Device.IP);
            }
        }

        //转换
        private List<ReadCardValidataTimeIntervalInfo> ConvertTo(List<TimeIntervalBH804Record> recordList, bool saveToDataBase = true)
        {
            // Flattens every day record into interval entries; a null list yields an empty one.
            List<ReadCardValidataTimeIntervalInfo> infoList = new List<ReadCardValidataTimeIntervalInfo>();

            if (recordList != null)
            {
                recordList.ForEach(c =>
                    {
                        infoList.AddRange(ConvertTo(c, saveToDataBase));
                    });
            }

            return infoList;
        }

        /// <summary>
        /// 转换时段信息
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private List<ReadCardValidataTimeIntervalInfo> ConvertTo(TimeIntervalBH804Record record, bool saveToDataBase = true)
        {
            // Zero time of day, used to recognise unset intervals.
            TimeSpan ghostTime = new TimeSpan(0, 0, 0);

            List<ReadCardValidataTimeIntervalInfo> tmpList = new List<ReadCardValidataTimeIntervalInfo>();

            foreach (BaseTimeIntervalRecord item in record.Items)
            {
                ReadCardValidataTimeIntervalInfo info = new ReadCardValidataTimeIntervalInfo();

                // Mode is read through this cast, so every item must be a
                // ValidataTimeIntervalRecord.
                ValidataTimeIntervalRecord validataTimeRec = item as ValidataTimeIntervalRecord;

                info.StartTime = item.BeginTime;
                info.EndTime = item.EndTime;

                if (saveToDataBase)
                {
                    // When saving to the database, intervals whose start and end are both 00:00
                    // are dropped. Example: 00:00–00:00 is skipped, but 00:00–08:00 is kept.
                    // Without saving, every item is kept so that positions stay complete.
                    if (info.StartTime != ghostTime || info.EndTime != ghostTime)
                    {
                        info.Order = item.Order;
                        info.Week = record.DayWeek;
                        info.Mode = (int)validataTimeRec.Mode;

                        tmpList.Add(info);
                    }
                }
                else
                {
                    info.Order = item.Order;
                    info.Week = record.DayWeek;
                    info.Mode = (int)validataTimeRec.Mode;
                    tmpList.Add(info);
                }
            }

            return tmpList;
        }

        /// <summary>
        /// Flattens slot records for storage; a null list yields an empty one.
        /// </summary>
        private List<BLTimeIntervalInfo> ConvertToV2(List<TimeIntervalBH804RecordV2> recordList, bool saveToDataBase = true)
        {
            List<BLTimeIntervalInfo> tmpList = new List<BLTimeIntervalInfo>();

            if (recordList != null)
            {
                recordList.ForEach(c =>
                {
                    tmpList.AddRange(ConvertToV2(c, saveToDataBase));
                });
            }

            return tmpList;
        }

        /// <summary>
        /// Same filtering as the older ConvertTo, but Order comes from the record (slot) and Week
        /// from each item (day).
        /// </summary>
        private List<BLTimeIntervalInfo> ConvertToV2(TimeIntervalBH804RecordV2 record, bool saveToDataBase = true)
        {
            TimeSpan ghostTime = new TimeSpan(0, 0, 0);

            List<BLTimeIntervalInfo> tmpList = new List<BLTimeIntervalInfo>();

            foreach (ItemTimeRecord item in record.Items)
            {
                BLTimeIntervalInfo info = new BLTimeIntervalInfo();

                info.StartTime = item.StartTime;
                info.EndTime = item.EndTime;
                info.Order = record.Order;
                info.Week = item.Week;

                if (saveToDataBase)
                {
                    if (info.StartTime != ghostTime || info.EndTime != ghostTime)
                    {
                        tmpList.Add(info);
                    }
                }
                else
                {
                    tmpList.Add(info);
                }
            }

            return tmpList;
        }

        /// <summary>
        /// 转换对象为上传参数对象
        /// </summary>
        /// <param name="timeInfoList"></param>
        /// <returns></returns>
        private List<BLTimeIntervalInfo> ConvertToForUpload(List<TimeIntervalBH804RecordV2> timeInfoList)
        {
            List<BLTimeIntervalInfo> infoList = new List<BLTimeIntervalInfo>();

            if (timeInfoList != null && timeInfoList.Count == 8)
            {
                for (int week = 0, order = 0; week < timeInfoList.Count; week++)
                {
                    ItemTimeRecord record = timeInfoList[week].Items[order];

                    BLTimeIntervalInfo info = new BLTimeIntervalInfo();
                    info.Week = record.Week;
                    info.Order = week + 1;
                    info.StartTime = record.StartTime;
                    info.EndTime = record.EndTime;
                    infoList.Add(info);

                    if (week == timeInfoList.Count - 1)
                    {
                        week = -1;
                        order++;
                    }

                    if (order == 7)
                    {
                        break;
                    }
                }
            }

            return infoList;
        }

        /// <summary>
        /// Conversion runs only if at least one group has items. Groups that yield no valid card
        /// number return null and are left out, so the result may be shorter than the input.
        /// </summary>
        private List<BLMutilCardOpenDoorInfo> ConvertTo(List<MultiCardGroupRecord> recordList)
        {
            List<BLMutilCardOpenDoorInfo> infoList = new List<BLMutilCardOpenDoorInfo>();
            if (recordList != null)
            {
                var notNullRecordList = recordList.FindAll(c => c.Items.Count > 0);
                if (notNullRecordList != null && notNullRecordList.Count > 0)
                {
                    recordList.ForEach(c =>
                        {
                            BLMutilCardOpenDoorInfo temp = ConvertTo(c);
                            if (temp != null)
                            {
                                infoList.Add(temp);
                            }
                        });
                }
            }

            return infoList;
        }

        private List<BLMutilCardOpenDoorInfoByAB> ConvertToV2(List<MultiCardGroupRecord> recordList)
        {
            List<BLMutilCardOpenDoorInfoByAB> infoList = new List<BLMutilCardOpenDoorInfoByAB>();
            if (recordList != null)
            {
                var notNullRecordList = recordList.FindAll(c => c.Items.Count > 0);
                if (notNullRecordList != null && notNullRecordList.Count > 0)
                {
                    recordList.ForEach(c =>
                    {
                        BLMutilCardOpenDoorInfoByAB temp = ConvertToV2(c);
                        if (temp != null)
                        {
                            infoList.Add(temp);
                        }
                    });
                }
            }

            return infoList;
        }

        /// <summary>
        /// Card numbers that do not parse as uint (text, negative, too large) are ignored, and
        /// duplicates are removed by the HashSet. Example: "123", "123", "abc" gives one card, 123.
        /// A group with no valid card returns null.
        /// </summary>
        private BLMutilCardOpenDoorInfo ConvertTo(MultiCardGroupRecord record)
        {
            HashSet<uint> cardNoList = new HashSet<uint>();
            BLMutilCardOpenDoorInfo info = new BLMutilCardOpenDoorInfo();

            record.Items.ToList().ForEach(c =>
            {
                uint cardNo;
                if (uint.TryParse(c.CardNo, out cardNo))
                {
                    cardNoList.Add(cardNo);
                }
            });

            if (cardNoList.Count > 0)
            {
                info.GroupNum = record.GroupNum;
                info.Mode = (int)record.SelectedMode;
                info.CardNoList = cardNoList.ToList();
                return info;
            }

            return null;
        }

        /// <summary>
        /// Same card filtering as ConvertTo, but it carries the group type instead of the open
        /// mode.
        /// </summary>
        private BLMutilCardOpenDoorInfoByAB ConvertToV2(MultiCardGroupRecord record)
        {
            HashSet<uint> cardNoList = new HashSet<uint>();
            BLMutilCardOpenDoorInfoByAB info = new BLMutilCardOpenDoorInfoByAB();

            record.Items.ToList().ForEach(c =>
            {
                uint cardNo;
                if (uint.TryParse(c.CardNo, out cardNo))
                {
                    cardNoList.Add(cardNo);
                }
            });

            if (cardNoList.Count > 0)
            {
                info.GroupType = (int)record.GroupType;
                info.GroupNum = record.GroupNum;
                info.CardNoList = cardNoList.ToList();
                return info;
            }

            return null;
        }
        #endregion


    }

    #endregion

}
