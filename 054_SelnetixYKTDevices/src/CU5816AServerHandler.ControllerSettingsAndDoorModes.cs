/*
 * Sends configuration and query commands to a CU5816A device as MessageBagFC8864 messages and
 * reports each outcome through a caller-supplied callback. Every method first checks IsConnect. It
 * then builds a message from a command code plus SN and Password, adds at most one payload item,
 * and passes it to CmdHandler.SendMessageBag together with a reply callback. The reply callbacks
 * turn a timeout or the reply header's ResultCode into a YKTResultCode, and most of them log
 * device-side errors. The door methods walk a door list through CommFunction.AsynForeachList with
 * one command per door, and the query methods rebuild week and slot numbers for time intervals
 * from their position in the reply.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 智能摄像机服务端通讯处理类
    /// </summary>
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {

        #region Msg0xCU5816010Handler

        /// <summary>
        /// 智能摄像机解除报警
        /// </summary>
        /// <param name="alarmType"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816010Handler(AlarmType alarmType, Action<YKTResultCode> resultAction)
        {
            // Every handler checks the connection first and reports DeviceOffline
            // synchronously, without sending anything.
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagFC8864 cmdMsg = null;
            // The message is created right here, so it is never null when the check below runs.
            // The MsgError branch is never reached.
            cmdMsg = new MessageBagFC8864(0x28, SN, Password);
            // The alarm type is sent as a 16-bit unsigned value, so the enum's numeric value must
            // fit in 0 to 65535 to reach the device unchanged.
            cmdMsg.MessageData.Add((UInt16)alarmType);
            if (cmdMsg != null)
            {
                // 12000 is the reply wait handed to SendMessageBag for single-device commands,
                // while the per-door commands further down pass 4000 for each door.
                CmdHandler.SendMessageBag(cmdMsg, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction(YKTResultCode.Timeout);
                        return;
                    }
                    // An error code is only logged here. The same code is still converted and
                    // returned on the next line, so callers see a device rejection as a non-OK
                    // code, distinct from Timeout.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("解除报警失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                12000);
            }
            else
            {
                resultAction(YKTResultCode.MsgError);
            }
        }

        #endregion

        #region Msg0xCU5816011Handler

        /// <summary>
        /// 智能摄像机设置键盘参数
        /// </summary>
        /// <param name="keyboardInfo"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816011Handler(KeyboardInfo keyboardInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            // Command 0x0a carries the whole KeyboardInfo object as its only payload item, and its
            // reply is handled exactly like the alarm release reply.
            MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x0a, SN, Password);
            cmdMsg.MessageData.Add(keyboardInfo);
            CmdHandler.SendMessageBag(cmdMsg, (comm, msgRnd, msgRst, isTimeout, userData) =>
            {
                if (isTimeout)
                {
                    resultAction(YKTResultCode.Timeout);
                    return;
                }
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Log.WriteLog(string.Format("设置键盘参数失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            },
                12000);
        }

        #endregion

        #region Msg0xCU5816012Handler

        /// <summary>
        /// 智能摄像机设置定时读卡播报语音
        /// </summary>
        /// <param name="readCardSoundInfo"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816012Handler(ReadCardSoundInfo readCardSoundInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            // Command 0x20 carries the ReadCardSoundInfo object as its only payload, with the same
            // timeout, logging and conversion steps as the other setters.
            MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x20, SN, Password);
            cmdMsg.MessageData.Add(readCardSoundInfo);
            CmdHandler.SendMessageBag(cmdMsg, (comm, msgRnd, msgRst, isTimeout, userData) =>
            {
                if (isTimeout)
                {
                    resultAction(YKTResultCode.Timeout);
                    return;
                }
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Log.WriteLog(string.Format("定时读卡播报语音消息失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            },
                12000);
        }

        #endregion

        #region Msg0xCU5816013Handler

        /// <summary>
        /// 智能摄像机设置消防报警模式
        /// </summary>
        /// <param name="fireType"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816013Handler(FireFightingAlarmType fireType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            // Command 0x0C carries the FireFightingAlarmType value as its only payload.
            MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x0C, SN, Password);
            cmdMsg.MessageData.Add(fireType);
            CmdHandler.SendMessageBag(cmdMsg, (comm, msgRnd, msgRst, isTimeout, userData) =>
            {
                if (isTimeout)
                {
                    resultAction(YKTResultCode.Timeout);
                    return;
                }
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Log.WriteLog(string.Format("设置消防报警模式失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            },
                12000);
        }

        #endregion

        #region Msg0xCU5816014Handler

        /// <summary>
        /// 智能摄像机设置韦根有效时间
        /// </summary>
        /// <param name="devObj"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816014Handler(CU5816A devObj, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            // An empty or null interval list is rejected with ParamsError before anything is sent,
            // so the device's stored intervals are left as they were.
            if (devObj.ReadCardValidataTimeList == null || devObj.ReadCardValidataTimeList.Count <= 0)
            {
                resultAction(YKTResultCode.ParamsError);
                return;
            }
            ReadCardValidataInfo cardValidata = new ReadCardValidataInfo();
            // Grouping by Week keeps every interval of one week next to each other in the outgoing
            // list, whatever order the caller's list had. Within a week, the caller's list order
            // is kept.
            var groupedStockList = devObj.ReadCardValidataTimeList.GroupBy(c => c.Week).ToDictionary(c => c.Key, c => c.ToList());
            foreach (var itemWeek in groupedStockList)
            {
                foreach (var itemTime in itemWeek.Value)
                {
                    // Only start, end and mode go into the message, and Week and Order are
                    // dropped. The query command restores them purely from position, eight
                    // intervals per week, so the position of an interval in this list decides
                    // which week it reads back under. Mode is cast from int to
                    // ReadCardValidataMode without a range check.
                    cardValidata.TimeIntervalList.Add(new TimeIntervalInfo(itemTime.StartTime, itemTime.EndTime, (ReadCardValidataMode)itemTime.Mode));
                }
            }
            MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x18, SN, Password);
            cmdMsg.MessageData.Add(cardValidata);
            // Unlike the other setters, this reply callback writes no log entry on a device error.
            // It only converts the result code.
            CmdHandler.SendMessageBag(cmdMsg,
                (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                    else
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                },
                12000);
        }

        #endregion

        #region Msg0xCU5816015Handler

        /// <summary>
        /// 智能摄像机查询韦根有效时间
        /// </summary>
        /// <param name="devObj"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816015Handler(CU5816A devObj, Action<YKTResultCode, CU5816A> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, devObj);
                return;
            }
            // The query carries no payload, and the reply's first data item is expected to be a
            // ReadCardValidataInfo.
            var cmdMsg = new MessageBagFC8864(0x19, SN, Password);
            CmdHandler.SendMessageBag(cmdMsg,
                (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A reply with no data gets the device's result code with devObj
                        // unchanged.
                        if (msgRnd.MessageData.Count > 0)
                        {
                            List<ReadCardValidataTimeIntervalInfo> timeList = new List<ReadCardValidataTimeIntervalInfo>();
                            var item = msgRnd.MessageData[0] as ReadCardValidataInfo;
                            // Week and slot numbers are not in the reply, so they are rebuilt from
                            // position. For example, with 16 intervals the first eight get week 1
                            // and orders 1 to 8, and the ninth gets week 2 and order 1.
                            int week = 1;
                            int order = 1;
                            foreach (var itemTime in item.TimeIntervalList)
                            {
                                var newItem = new ReadCardValidataTimeIntervalInfo();
                                newItem.StartTime = itemTime.StartTime;
                                newItem.EndTime = itemTime.EndTime;
                                newItem.Mode = (int)itemTime.Mode;
                                newItem.Order = order;
                                newItem.Week = week;
                                // When order reaches 8 it is set to 0 and then raised to 1 on the
                                // next line, so the following interval starts a new week at slot
                                // 1.
                                if (order == 8)
                                {
                                    order = 0;
                                    week = week + 1;
                                }
                                order = order + 1;
                                timeList.Add(newItem);
                            }
                            // The existing list on devObj is replaced, not merged, so any
                            // intervals the device did not return are lost from devObj.
                            devObj.ReadCardValidataTimeList = timeList;
                            resultAction(YKTResultCode.OK, devObj);
                        }
                        else
                        {
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), devObj);
                        }
                    }
                    else
                    {
                        // A timeout is reported as the converted 无应答 code, not as
                        // Timeout as in the set call. devObj is passed back unchanged.
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), devObj);
                    }
                },
                12000);
        }

        #endregion

        #region Msg0xCU5816016Handler

        /// <summary>
        /// 智能摄像机设置门的工作方式
        /// </summary>
        /// <param name="doorObjList"></param>
        /// <param name="useDoorWorkMode"></param>
        /// <param name="selectedOpenDoorMode"></param>
        /// <param name="selectedNormallyOpenMode"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816016Handler(List<CU5816ADoor> doorObjList, bool useDoorWorkMode, OpenDoorMode selectedOpenDoorMode, NormallyOpenMode selectedNormallyOpenMode, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // The result dictionary is created before the connection check, so even the offline
            // path passes back an empty dictionary rather than null.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
                return;
            }
            // The per-item callback sends one command per door. The final callback passed as the
            // third argument is the one that reports the overall result.
            CommFunction.AsynForeachList(doorObjList,
                (doorItem, nextAction) =>
                {
                    DoorWorkModeInfo doorWorkModeInfo = new DoorWorkModeInfo();
                    // The door's Index is narrowed to a byte for the port field, so an index above
                    // 255 wraps. For example, 2 gives port 2, but 258 also gives port 2.
                    doorWorkModeInfo.Port = (byte)doorItem.Index;
                    // The same enable flag, open mode and normally-open mode are applied to every
                    // door, and only the time intervals differ per door.
                    doorWorkModeInfo.IsUse = useDoorWorkMode;
                    doorWorkModeInfo.DoorMode = selectedOpenDoorMode;
                    doorWorkModeInfo.TriggerMode = selectedNormallyOpenMode;
                    // Only start and end times are copied. Week and Order from the door's list are
                    // not sent, and the query rebuilds them from position, eight per week.
                    foreach (var timeItem in doorItem.DoorWorkModeTimeList)
                    {
                        var newItem = new TimeIntervalInfoV2();
                        newItem.StartTime = timeItem.StartTime;
                        newItem.EndTime = timeItem.EndTime;
                        doorWorkModeInfo.TimeIntervalList.Add(newItem);
                    }
                    MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x3c, SN, Password);
                    cmdMsg.MessageData.Add(doorWorkModeInfo);
                    CmdHandler.SendMessageBag(cmdMsg,
                        (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            // A timed-out door is recorded as Timeout.
                            if (!timeout && SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                            {
                                Log.WriteLog("梯控上传门的工作方式失败 原因：" + Language.LanguageManager.GetString(msgRnd.Head.ResultCode), LogLevel.Error);
                            }
                            // If two doors share an Index, the first reply recorded for that Index
                            // is kept and later ones are ignored.
                            if (!resultDic.ContainsKey(doorItem.Index))
                            {
                                resultDic.Add(doorItem.Index, timeout ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                            }
                            // nextAction is called on every path, including timeout and device
                            // error, so one failing door does not stop the remaining doors from
                            // being sent.
                            nextAction();
                        },
                        4000);
                },
                () =>
                {
                    // The overall code is always OK here, even when every door failed. Per-door
                    // success has to be read from resultDic.
                    resultAction(YKTResultCode.OK, resultDic);
                });
        }

        #endregion

        #region Msg0xCU5816017Handler

        /// <summary>
        /// 智能摄像机查询门的工作方式
        /// </summary>
        /// <param name="doorObjList"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816017Handler(List<CU5816ADoor> doorObjList, Action<YKTResultCode, List<CU5816ADoor>> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, doorObjList);
                return;
            }
            CommFunction.AsynForeachList(doorObjList,
                (doorItem, nextAction) =>
                {
                    MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x3b, SN, Password);
                    // The query payload is the door index narrowed to a byte, the same port
                    // numbering the setter uses.
                    cmdMsg.MessageData.Add((byte)doorItem.Index);
                    CmdHandler.SendMessageBag(cmdMsg,
                        (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            if (!timeout)
                            {
                                // On a timeout or an empty reply, this door keeps its current
                                // values and no per-door failure is reported to the caller.
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    // The door object from the caller's list is updated in place,
                                    // so the list passed to resultAction is the same list, now
                                    // holding the device's values.
                                    var doorItemInfo = msgRnd.MessageData[0] as DoorWorkModeInfo;
                                    doorItem.OpenDoorMode = doorItemInfo.DoorMode;
                                    doorItem.UseDoorWorkMode = doorItemInfo.IsUse;
                                    doorItem.NormallyOpenMode = doorItemInfo.TriggerMode;
                                    // Slots are numbered from position just as in the card
                                    // validity query: eight intervals per week, with order running
                                    // from 1 to 8 and then week moving on.
                                    int week = 1;
                                    int order = 1;
                                    List<BLTimeIntervalInfo> timeList = new List<BLTimeIntervalInfo>();
                                    BLTimeIntervalInfo timeInfo;
                                    foreach (var timeItem in doorItemInfo.TimeIntervalList)
                                    {
                                        timeInfo = new BLTimeIntervalInfo();
                                        timeInfo.StartTime = timeItem.StartTime;
                                        timeInfo.EndTime = timeItem.EndTime;
                                        timeInfo.Order = order;
                                        timeInfo.Week = week;
                                        if (order == 8) { order = 0; week = week + 1; }
                                        order = order + 1;
                                        timeList.Add(timeInfo);
                                    }
                                    // A new ObservableCollection instance is assigned, so anything
                                    // holding a reference to the old collection does not see these
                                    // intervals.
                                    doorItem.DoorWorkModeTimeList = new System.Collections.ObjectModel.ObservableCollection<BLTimeIntervalInfo>(timeList);
                                }
                            }
                            nextAction();
                        },
                        4000);
                },
                () =>
                {
                    // OK is reported once every door has been tried, whether or not any individual
                    // query succeeded.
                    resultAction(YKTResultCode.OK, doorObjList);
                });
        }

        #endregion

        #region Msg0xCU5816018Handler

        /// <summary>
        /// 智能摄像机设置门在指定时间内锁定门
        /// </summary>
        /// <param name="doorObjList"></param>
        /// <param name="useTimingLockedDoor"></param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816018Handler(List<CU5816ADoor> doorObjList, bool useTimingLockedDoor, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // As in the door mode setter, the dictionary exists before the connection check so the
            // offline path still returns an empty, non-null dictionary.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
                return;
            }
            CommFunction.AsynForeachList(doorObjList,
                (doorItem, nextAction) =>
                {
                    // The lock info uses the same byte-narrowed port numbering, and the same
                    // enable flag applies to every door in the list.
                    LockedInfo lockInfo = new LockedInfo();
                    lockInfo.Port = (byte)doorItem.Index;
                    lockInfo.IsUse = useTimingLockedDoor;
                    // Only start and end times from TimingLockedDoorTimeList are sent, and each
                    // door's own list decides its lock intervals.
                    foreach (var timeItem in doorItem.TimingLockedDoorTimeList)
                    {
                        var newItem = new TimeIntervalInfoV2();
                        newItem.StartTime = timeItem.StartTime;
                        newItem.EndTime = timeItem.EndTime;
                        lockInfo.TimeIntervalList.Add(newItem);
                    }
                    MessageBagFC8864 cmdMsg = new MessageBagFC8864(0x3d, SN, Password);
                    cmdMsg.MessageData.Add(lockInfo);
                    CmdHandler.SendMessageBag(cmdMsg,
                        (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            if (!timeout && SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                            {
                                Log.WriteLog("梯控上传门的定时锁定门失败 原因：" + Language.LanguageManager.GetString(msgRnd.Head.ResultCode), LogLevel.Error);
                            }
                            // A duplicate door Index keeps the first recorded result. Timeouts are
                            // stored as Timeout, and other replies are stored as the converted
                            // device code.
                            if (!resultDic.ContainsKey(doorItem.Index))
                            {
                                resultDic.Add(doorItem.Index, timeout ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                            }
                            // Moving on to the next door happens on every reply path, so a timeout
                            // on one door costs its 4000 wait but does not stop the rest.
                            nextAction();
                        },
                        4000);
                },
                () =>
                {
                    // The overall result is OK regardless of the per-door outcomes collected in
                    // resultDic.
                    resultAction(YKTResultCode.OK, resultDic);
                });
        }

        #endregion

    }
}
