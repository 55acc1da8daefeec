/*
 * Reads a controller's full settings over the BM protocol and copies them onto a BHCommDevice.
 * Nine parameter queries go out one after another, each blocking up to 5000 ms, and their replies
 * are kept in locals that fall back to defaults when a reply is null or empty. A tenth request is
 * sent asynchronously. Its callback gathers per-index time-interval replies into a local
 * dictionary and, on the closing reply, writes every value onto the device. After that the device
 * refresh runs, then each door is refreshed in turn, and only then does resultAction receive the
 * outcome.
 */
using System;
using System.Collections.Generic;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        #region 发包
        #region 0x804075 读取主机参数
        /// <summary>
        /// Reads the controller's settings into comDevice, then refreshes the device and each door
        /// in doorList. resultAction reports the outcome: Disconnect when there is no link,
        /// READ_FAIL when a reply carries no data, otherwise the code from the device or
        /// door refresh.
        /// </summary>
        public override void Msg0xBL804075Handler(BHCommDevice comDevice, List<BHCommDoor> doorList, Action<YKTResultCode, BHCommDevice, List<BHCommDoor>> resultAction)
        {
            // A disconnected handler sends nothing and goes straight to the DeviceOffline result
            // at the end of the method.
            if (IsConnect)
            {
                // These locals hold the defaults used when the matching reply is null or carries
                // no data: an empty string, false, or null for the function info.
                string routerAppVersion = "";
                bool isCardExpire = false;
                bool isMonitor = false;
                bool blacklistAlarm = false;
                bool isSurvey = false;
                bool is485 = false;
                bool fireState = false;
                bool smogState = false;
                // This stays null unless the 0x00000007 reply's first item is an AllFunctionInfo.
                // In that case the closing callback reply ends the read with READ_FAIL.
                AllFunctionInfo m_AllFunctionInfo = null;

                // Every request carries the handler's SN and Password.
                MessageBagBM clsFuncInfoBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000007, SN, Password);
                MessageBagBM routerAppVersionBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000005, SN, Password);
                MessageBagBM readCardExpireBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000023, SN, Password);
                MessageBagBM readMonitorBag = new MessageBagBM(MessageIDBM.RST_BM_0x0000002A, SN, Password);
                MessageBagBM readBlacklistAlarmBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000095, SN, Password);
                MessageBagBM readSurveyBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000097, SN, Password);
                MessageBagBM readSwitchBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000099, SN, Password);
                MessageBagBM readFireFightingBag = new MessageBagBM(MessageIDBM.RST_BM_0x0000002D, SN, Password);
                MessageBagBM readSmogBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000030, SN, Password);
                MessageBagBM readHolidayBag = new MessageBagBM(MessageIDBM.RST_BM_0x00000076, SN, Password);
                // The nine reads run strictly in sequence on the calling thread, each waiting up
                // to 5000 ms, so their waits add up before the asynchronous request is sent.
                var clsFuncInfoResult = CmdHandler.SendMessageBagWait(clsFuncInfoBag, 5000, true);
                var routerAppVersionResult = CmdHandler.SendMessageBagWait(routerAppVersionBag, 5000, true);
                var readCardExpireResult = CmdHandler.SendMessageBagWait(readCardExpireBag, 5000, true);
                var readMonitorResult = CmdHandler.SendMessageBagWait(readMonitorBag, 5000, true);
                var readBlacklistAlarmResult = CmdHandler.SendMessageBagWait(readBlacklistAlarmBag, 5000, true);
                var readSurveyResult = CmdHandler.SendMessageBagWait(readSurveyBag, 5000, true);
                var readSwitchResult = CmdHandler.SendMessageBagWait(readSwitchBag, 5000, true);
                var readFireFightingResult = CmdHandler.SendMessageBagWait(readFireFightingBag, 5000, true);
                var readSmogResult = CmdHandler.SendMessageBagWait(readSmogBag, 5000, true);
                // The asynchronous callback fills this, keyed by the controller index from each
                // 0x00001075 reply. The delegate captures it, so it must exist before
                // SendMessageBag is called.
                Dictionary<int, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic = new Dictionary<int, List<TimeIntervalInfoV2>>();
                if (clsFuncInfoResult != null && clsFuncInfoResult.MessageData.Count > 0)
                {
                    // The 'as' cast leaves m_AllFunctionInfo null when the first item is of
                    // another type, which later yields READ_FAIL.
                    m_AllFunctionInfo = clsFuncInfoResult.MessageData[0] as AllFunctionInfo;
                }
                if (routerAppVersionResult != null && routerAppVersionResult.MessageData.Count > 0)
                {
                    // Unlike the function info, this cast and the bool casts below are direct. A
                    // first item of the wrong type therefore throws instead of leaving the default
                    // in place.
                    routerAppVersion = (string)routerAppVersionResult.MessageData[0];
                }
                if (readCardExpireResult != null && readCardExpireResult.MessageData.Count > 0)
                {
                    isCardExpire = (bool)readCardExpireResult.MessageData[0];
                }
                if (readMonitorResult != null && readMonitorResult.MessageData.Count > 0)
                {
                    isMonitor = (bool)readMonitorResult.MessageData[0];
                }
                if (readBlacklistAlarmResult != null && readBlacklistAlarmResult.MessageData.Count > 0)
                {
                    blacklistAlarm = (bool)readBlacklistAlarmResult.MessageData[0];
                }
                if (readSurveyResult != null && readSurveyResult.MessageData.Count > 0)
                {
                    isSurvey = (bool)readSurveyResult.MessageData[0];
                }
                if (readSwitchResult != null && readSwitchResult.MessageData.Count > 0)
                {
                    is485 = (bool)readSwitchResult.MessageData[0];
                }
                if (readFireFightingResult != null && readFireFightingResult.MessageData.Count > 0)
                {
                    fireState = (bool)readFireFightingResult.MessageData[0];
                }
                if (readSmogResult != null && readSmogResult.MessageData.Count > 0)
                {
                    smogState = (bool)readSmogResult.MessageData[0];
                }
                // The callback can run several times for one request: once per 0x00001075 reply
                // and once for 0x00001076, which does the final work. Any other message ID falls
                // through the switch with no effect. The 15000 argument is the wait for this
                // request.
                CmdHandler.SendMessageBag(readHolidayBag, delegate (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                    {
                        int msgID = msgRnd.Head.MsgID;
                        switch (msgID)
                        {
                            case MessageIDBM.RND_BM_0x00001075://读取节假日返回
                                // The index arrives boxed as a ushort, so it must be unboxed as
                                // ushort before it widens to int.
                                int controllerIndex = (ushort)msgRnd.MessageData[0];
                                List<TimeIntervalInfoV2> list = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
                                // For a repeated index the first list is kept and later ones are
                                // dropped.
                                if (!openDoorTimeIntervalDic.ContainsKey(controllerIndex))
                                {
                                    openDoorTimeIntervalDic.Add(controllerIndex, list);
                                }
                                break;
                            case MessageIDBM.RND_BM_0x00001076://读取功能信息返回
                                // Reporting READ_FAIL here ends the read without touching
                                // comDevice or the doors.
                                if (m_AllFunctionInfo == null)
                                {
                                    resultAction(YKTResultCode.READ_FAIL, comDevice, doorList);
                                    break;
                                }
                                // Several flags are assigned twice, and the second block wins.
                                // UseCardBecomeDueRemind therefore ends with the function-info
                                // value rather than isCardExpire, while the other repeated fields
                                // get the same local again.
                                comDevice.UseCardBecomeDueRemind = isCardExpire;
                                comDevice.UseMonitor = isMonitor;
                                comDevice.UseBlackListAlarm = blacklistAlarm;
                                comDevice.UseAntiDetection = isSurvey;
                                comDevice.UseChecked485 = is485;
                                comDevice.UseFireFightingAlarm = fireState;
                                comDevice.UseSmogAlarm = smogState;
                                comDevice.SaveRecordMode = (int)m_AllFunctionInfo.RecordMode;
                                comDevice.FQHMode = (int)m_AllFunctionInfo.FQH;
                                comDevice.ReadCardTimeIntervalSecond = (int)m_AllFunctionInfo.ReadCardIntervalSecond;
                                comDevice.UseReadCardValidata = (int)m_AllFunctionInfo.ReadCardValidata;
                                comDevice.UseMainBoardBuzzer = m_AllFunctionInfo.MainBoardBuzzer;
                                comDevice.UseCardBecomeDueRemind = m_AllFunctionInfo.CardBecomeDueRemind;
                                comDevice.UseMonitor = isMonitor;
                                comDevice.UseBlackListAlarm = blacklistAlarm;
                                comDevice.UseAntiDetection = isSurvey;
                                comDevice.UseChecked485 = is485;
                                comDevice.UseFireFightingAlarm = fireState;
                                comDevice.CurrentFireFightingAlarmType = (int)m_AllFunctionInfo.FireFightingAlarm;
                                comDevice.UseSmogAlarm = smogState;
                                comDevice.CurrentSmogAlarmType = (int)m_AllFunctionInfo.SmogAlarm;
                                comDevice.KeyboardHead = (int)m_AllFunctionInfo.KeyboardHead.Head;
                                // Interlock is written at indexes 0 to 3 directly, so it must
                                // already hold at least four slots.
                                comDevice.Interlock[0] = m_AllFunctionInfo.LockInfo.DoorLock1;
                                comDevice.Interlock[1] = m_AllFunctionInfo.LockInfo.DoorLock2;
                                comDevice.Interlock[2] = m_AllFunctionInfo.LockInfo.DoorLock3;
                                comDevice.Interlock[3] = m_AllFunctionInfo.LockInfo.DoorLock4;
                                comDevice.TotalCountLimit = m_AllFunctionInfo.PersonnelLimit.TotalCountUpperLimit;
                                comDevice.DoorLimit1 = m_AllFunctionInfo.PersonnelLimit.DoorUpperLimit1;
                                comDevice.DoorLimit2 = m_AllFunctionInfo.PersonnelLimit.DoorUpperLimit2;
                                comDevice.DoorLimit3 = m_AllFunctionInfo.PersonnelLimit.DoorUpperLimit3;
                                comDevice.DoorLimit4 = m_AllFunctionInfo.PersonnelLimit.DoorUpperLimit4;
                                comDevice.DoorPersonnel1 = m_AllFunctionInfo.PersonnelLimit.DoorCount1;
                                comDevice.DoorPersonnel2 = m_AllFunctionInfo.PersonnelLimit.DoorCount2;
                                comDevice.DoorPersonnel3 = m_AllFunctionInfo.PersonnelLimit.DoorCount3;
                                comDevice.DoorPersonnel4 = m_AllFunctionInfo.PersonnelLimit.DoorCount4;
                                comDevice.UseMainEngine = m_AllFunctionInfo.MainInfo.AlarmStatus;
                                comDevice.EnterSecond = (int)m_AllFunctionInfo.MainInfo.EnterDelaySecond;
                                comDevice.LeaveSecond = (int)m_AllFunctionInfo.MainInfo.LeaveDelaySecond;
                                comDevice.BFPwd = m_AllFunctionInfo.MainInfo.BFPwd;
                                comDevice.CFPwd = m_AllFunctionInfo.MainInfo.CFPwd;
                                comDevice.AlarmSecond = (uint)m_AllFunctionInfo.MainInfo.AlarmSecond;
                                comDevice.UseSoundMsg = m_AllFunctionInfo.SoundMsgInfo.SoundStatus;
                                comDevice.SoundMsgBeginTime = m_AllFunctionInfo.SoundMsgInfo.StartTime;
                                comDevice.SoundMsgEndTime = m_AllFunctionInfo.SoundMsgInfo.EndTime;
                                comDevice.SoundSwitch = m_AllFunctionInfo.SoundInfo.SoundsSwitchList;
                                // A slot whose start and end are both 00:00:00 counts as unused.
                                TimeSpan emptyTime = new TimeSpan(0, 0, 0);
                                foreach (var item in openDoorTimeIntervalDic)
                                {
                                    // Each list is read as consecutive groups of eight slots:
                                    // order runs 1 to 8 within a week, and week advances after
                                    // every eighth slot. For example, the entry at position 0
                                    // becomes week 1 order 1, position 8 becomes week 2 order 1,
                                    // and position 17 becomes week 3 order 2.
                                    int week = 1;
                                    int order = 1;
                                    if (item.Value.Count > 0)
                                    {

                                        foreach (var i in item.Value)
                                        {
                                            // Unused slots are skipped but still advance order, so
                                            // the slots after them keep their week and order
                                            // positions.
                                            if (!(i.StartTime == emptyTime && i.EndTime == emptyTime))
                                            {
                                                BLOpenDoorTimeInterval time = new BLOpenDoorTimeInterval();
                                                time.StartTime = i.StartTime;
                                                time.EndTime = i.EndTime;
                                                time.Week = week;
                                                time.Order = order;
                                                // Entries are appended to whatever
                                                // OpenDoorTimeIntervalList already holds for the
                                                // index. Nothing here clears it first.
                                                if (!comDevice.OpenDoorTimeIntervalList.ContainsKey(item.Key))
                                                {
                                                    comDevice.OpenDoorTimeIntervalList.Add(item.Key, new List<BLOpenDoorTimeInterval>() { time });
                                                }
                                                else
                                                {
                                                    comDevice.OpenDoorTimeIntervalList[item.Key].Add(time);
                                                }
                                            }
                                            ++order;
                                            if (order > 8)
                                            {
                                                ++week;
                                                order = 1;
                                            }
                                        }
                                    }
                                }
                                // The device refresh runs only after all fields are copied. If it
                                // fails, its code is passed on together with the original
                                // comDevice.
                                Msg0xBL804051Handler(comDevice, delegate (YKTResultCode resultCode, BHCommDevice newDevice)
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // Doors are refreshed one after another: each door's
                                        // callback calls nextAction to start the next, and the
                                        // final delegate runs once the list is done. Door result
                                        // codes are not checked, so OK is reported even when a
                                        // door refresh fails.
                                        Selnetix.Comm.CommFunction.AsynForeachList(doorList, delegate (BHCommDoor door, Action nextAction)
                                        {
                                            Msg0xBL804076Handler(door, delegate (YKTResultCode doorResultCode, BHCommDoor newDoor)
                                            {
                                                nextAction();
                                            });
                                        }, delegate
                                        {
                                            // On success the device object handed back by the
                                            // refresh is reported, which need not be comDevice.
                                            resultAction(YKTResultCode.OK, newDevice, doorList);
                                        });
                                    }
                                    else
                                    {
                                        resultAction(resultCode, comDevice, doorList);
                                    }
                                });
                                break;
                        }
                    }
                    else
                    {
                        // A reply with no data, including a timeout where msgRnd is null, ends the
                        // whole read with READ_FAIL.
                        resultAction(YKTResultCode.READ_FAIL, comDevice, doorList);
                    }
                }, 15000, null);
                // Returning here keeps the DeviceOffline report below for the disconnected case
                // only.
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, comDevice, doorList);
        }
        #endregion
        #endregion
    }
}
