/*
 * Gathers the device-facing data for the control. It converts time-segment tables between a flat
 * 56-entry list and eight per-segment records of seven days, in both directions. Device requests
 * go through YKTCmdHelper, and their callbacks copy run status and clock readings into the
 * control's properties. Later requests are nested inside earlier callbacks, so each one starts
 * only after the previous reply arrives. The remaining getters read the control's current
 * properties and lists into settings objects, and GetCloneDevice copies Device so FillParams can
 * write those settings into the copy.
 */
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.Language;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804Control.xaml 的交互逻辑
    /// </summary>
    public partial class BH804Control : UserControl, IBindingControl
    {
        #region 常见时间段解析

        /// <summary>
        /// 将时间段集合解析为周时间集合
        /// </summary>
        /// <param name="timeInfoList"></param>
        /// <returns></returns>
        private List<TimeIntervalBH804RecordV2> ConvertToTimeInfo(List<TimeIntervalInfoV2> timeInfoList)
        {
            var dicTime = new Dictionary<int, List<ItemTimeRecord>>();
            var resultList = new List<TimeIntervalBH804RecordV2>();
            // Only a list of exactly 56 entries, seven days of eight segments stored day-major so
            // that entry day*8+segment holds one slot, is converted; null or any other size
            // returns an empty list.
            if (timeInfoList != null && timeInfoList.Count == 7 * 8)
            {
                // The counter m is the segment and i steps by 8 through the days, so reading index
                // i+m collects one segment across all seven days; e.g. m=2, i=16 reads entry 18 as
                // Week 3 of segment key 3.
                for (int i = 0, m = 0;; i += 8)
                {
                    var itemTime = new ItemTimeRecord(timeInfoList[i + m].StartTime, timeInfoList[i + m].EndTime);
                    itemTime.Week = (i / 8) + 1;
                    if (dicTime.ContainsKey(m + 1))
                    {
                        dicTime[m + 1].Add(itemTime);

                    }
                    else
                    {
                        dicTime.Add(m + 1, new List<ItemTimeRecord> { itemTime });
                    }
                    // After the last day (i=48), i is reset to -8 so the increment brings it back
                    // to 0 and the next segment starts; the loop ends once m reaches 8, before any
                    // index past 55 is read.
                    if (i == timeInfoList.Count - 8)
                    {
                        i = -8;
                        m++;
                    }
                    if (m == 8 )
                        break;
                }
                // At this point keys 1 to 8 all exist, each holding seven items in day order, so
                // record Order i+1 takes segment i+1.
                for (int i = 0; i < 8; i++)
                {
                    var item = new TimeIntervalBH804RecordV2();
                    item.Order = i + 1;
                    item.Items = new ObservableCollection<ItemTimeRecord>(dicTime[i + 1]);
                    resultList.Add(item);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 将周时间段集合解析为时间段集合
        /// </summary>
        /// <param name="timeInfoList"></param>
        /// <returns></returns>
        private List<TimeIntervalInfoV2> ConvertToTimeInfo(List<TimeIntervalBH804RecordV2> timeInfoList)
        {
            var resultList = new List<TimeIntervalInfoV2>();
            // This is the reverse of the overload above: eight records are flattened back to 56
            // entries in day-major order, and null or any other count gives an empty list. Each
            // record must hold at least seven items.
            if (timeInfoList != null && timeInfoList.Count == 8)
            {
                // i walks the records and j the item (day) index, so each output position is
                // j*8+i; e.g. j=2, i=3 puts record 4's third item at position 19.
                for (int i = 0, j = 0;; i++)
                {
                    var itemTime = timeInfoList[i].Items[j];

                    var info = new TimeIntervalInfoV2();

                    info.StartTime = itemTime.StartTime;
                    info.EndTime = itemTime.EndTime;
                    resultList.Add(info);

                    // Wrapping i to -1 after the eighth record moves on to the next day, and
                    // stopping at j==7 means only the first seven items of each record are used.
                    if (i == timeInfoList.Count - 1)
                    {
                        i =-1;
                        j++;
                    }
                    if (j == 7)
                        break;
                }
            }
            return resultList;
        }

        #endregion

        /// <summary>
        /// Requests run status for Device. On success the callback fills the run-info properties;
        /// on failure it resets them. In both cases it can show a result message when isShowMsg is
        /// set, and it calls resultAction at the end.
        /// </summary>
        private void GetDeviceRunInfo(Action resultAction = null, bool isShowMsg = false)
        {
            YKTCmdHelper.Cmd0x8040002(Device, (resultCode, runInfo) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (isShowMsg)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key307));   
                    }
                    RunDays = runInfo.RunDays;
                    FormatCount = runInfo.FormatCount;
                    DogResetCount = runInfo.DogResetCount;
                    UPSState = LanguageManager.GetString(runInfo.State);
                    // The device reports an unsigned reading with a separate sign flag, so any
                    // flag value other than true negates it; e.g. 12 with the flag false gives
                    // -12.
                    DeviceTemperature = (runInfo.Temperature.IsPositiveNum == true ? runInfo.Temperature.Temperature : -runInfo.Temperature.Temperature);
                    PowerUpTime = runInfo.StartTime;
                    InputVoltage = runInfo.Voltage.Voltage;
                    // An all-zero MAC is looked up by the device IP and stored on Device, after
                    // which Cmd0x0005 is sent with Device and its reply is ignored. A failed
                    // lookup or a null reply leaves the MAC unchanged.
                    if (Device != null && Device.MAC == "00:00:00:00:00:00")
                    {
                        YKTCmdHelper.Cmd0x804001C(Device.IP, (resultCode2, ipInfo) =>
                        {
                          
                            if (!YKTResultCodeHelper.IsOK(resultCode2) || ipInfo == null)
                                return;
                            Device.MAC = ipInfo.MAC;
                            YKTCmdHelper.Cmd0x0005((newObj, resultCode3) =>
                            {
                               
                            }, Device);
                           
                        });
                    }
                }
                else
                {
                    // On failure the shown values fall back to placeholders: zeros, "-" for the
                    // state and DateTime.MinValue for the power-up time.
                    RunDays = 0;
                    FormatCount = 0;
                    DogResetCount = 0;
                    UPSState = "-";
                    DeviceTemperature = 0;
                    PowerUpTime = DateTime.MinValue;
                    InputVoltage = 0;
                    if (isShowMsg)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key308), LanguageManager.GetString(resultCode)));     
                    }
                }
                // This runs after the callback's own property updates and is not chained to the
                // nested MAC requests.
                if (resultAction != null)
                    resultAction();
            });
        }

        #region 时钟相关

        /// <summary>
        /// 获取时间
        /// </summary>
        private void GetTime()
        {
            // The device-time request is issued from inside this callback, so it starts only after
            // the first reply. It is sent even when that reply is not OK, as long as Device is
            // set.
            YKTCmdHelper.Cmd0x0013((resultCode, dTime) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    SysDateTime = dTime;
                }
                if (Device != null)
                {
                    YKTCmdHelper.Cmd0x804001E(Device, (resultCode2, devTime) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            // The clock is started from the device's own time only on a successful
                            // reply; otherwise DevDateTime and the clock keep their previous
                            // state.
                            DevDateTime = devTime;
                            clock.Start(devTime);
                        }
                    });
                }
            });
        }
        #endregion

        #region 常规设置
        private KeyboardInfo GetKeyboardInfo()
        {
            // Each checked keypad with head 1 to 4 adds its flag. Other heads are ignored. If
            // none are checked, the result is None.
            KeyboardHeadType headType = KeyboardHeadType.None;
            KeyboardList.ToList().ForEach(c => {
                switch (c.Tag)
                {
                    case KeyboardHeadType.Head1:
                        headType = c.IsChecked == true ? headType | KeyboardHeadType.Head1 : headType;
                        break;
                    case KeyboardHeadType.Head2:
                        headType = c.IsChecked == true ? headType | KeyboardHeadType.Head2 : headType;
                        break;
                    case KeyboardHeadType.Head3:
                        headType = c.IsChecked == true ? headType | KeyboardHeadType.Head3 : headType;
                        break;
                    case KeyboardHeadType.Head4:
                        headType = c.IsChecked == true ? headType | KeyboardHeadType.Head4 : headType;
                        break;
                    default:
                        break;
                }
            });
            KeyboardInfo info = new KeyboardInfo()
            {
                 Head= headType,
            };
            return info;
        }
        #endregion

        #region 联锁控制
        private InterlockingInfo GetInterlockingInfo()
        {
            // Reads the first four InterlockList entries by position, so the list needs at least
            // four items and their order maps to door locks 1 to 4.
            var info = new InterlockingInfo()
            {
                DoorLock1 = this.InterlockList[0].IsChecked,
                DoorLock2 = this.InterlockList[1].IsChecked,
                DoorLock3 = this.InterlockList[2].IsChecked,
                DoorLock4 = this.InterlockList[3].IsChecked,
            };
            return info;
        }

        private PersonnelCountInfo GetPersonnelCountInfo()
        {
            // Copies the settings into one object as they stand, pairing TotalCountLimit with the
            // total limit, DoorLimitN with DoorUpperLimitN and DoorPersonnelN with DoorCountN.
            PersonnelCountInfo info = new PersonnelCountInfo()
            {
                TotalCountUpperLimit = TotalCountLimit,
                DoorUpperLimit1=DoorLimit1,
                DoorUpperLimit2 = DoorLimit2,
                DoorUpperLimit3 = DoorLimit3,
                DoorUpperLimit4 = DoorLimit4,
                DoorCount1=DoorPersonnel1,
                DoorCount2=DoorPersonnel2,
                DoorCount3=DoorPersonnel3,
                DoorCount4=DoorPersonnel4
            };
            return info;
        }
        #endregion

        #region 消防联动

        private MainEngineInfo GetMainEngineInfo()
        {
            // The cast narrows AlarmSecond to ushort and the enter and leave seconds to byte, so
            // values above 255 do not fit the delay fields; in an unchecked context 300 would
            // become 44.
            var info = new MainEngineInfo()
            {
                AlarmSecond = (ushort)AlarmSecond,
                AlarmStatus = UseMainEngine,
                BFPwd = BFPwd,
                CFPwd = CFPwd,
                EnterDelaySecond = (byte)EnterSecond,
                LeaveDelaySecond = (byte)LeaveSecond,
            };
            return info;
        }


        #endregion 

        #region 读卡音访问

        //读卡音设置
        private ReadCardSoundInfo GetReadCardSoundInfo()
        {
           // Builds the read-card sound settings from the bound properties: the selected message
           // type becomes MsgOrder, and the begin and end times bound the period.
           var info = new ReadCardSoundInfo() {
               EndTime = SoundMsgEndTime,
               MsgOrder = SelectedSoundMsgType,
               SoundStatus = UseSoundMsg,
               StartTime = SoundMsgBeginTime,
           };
           return info;
        }

        //语音播报
        private SpeechSoundSwitchInfo GetSpeechSoundsInfo()
        {
            var info = new SpeechSoundSwitchInfo();
            info.SoundsSwitchList = new List<bool>();
            // Adds one switch per SoundRecordList entry in list order, so a switch is identified
            // by its position rather than by any key.
            SoundRecordList.ToList().ForEach(c=> 
            { 
                info.SoundsSwitchList.Add(c.IsOpen);
            });
            return info;
        }
        #endregion

        private BHCommDevice GetCloneDevice()
        {
            BHCommDevice resultDevice = null;
            if (Device != null)
            {
                // FillParams writes the control's settings into a clone rather than into Device
                // itself; when Device is null the method returns null.
                resultDevice = BaseObject.Clone<BHCommDevice>(Device as BHCommDevice);
                this.FillParams(resultDevice, null);
            }

            return resultDevice;
        }

    }
}
