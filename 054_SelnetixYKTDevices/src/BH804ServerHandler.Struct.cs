/*
 * Reads and writes per-door settings on a connected device and maps the replies back onto a
 * BHCommDoor. Every handler checks IsConnect first. If it is false, the caller gets DeviceOffline
 * and nothing is sent. Otherwise the handler builds a MessageBagBM stamped with the shared SN and
 * Password and passes it to CmdHandler.SendMessageBag, with a callback and the same 12000 wait
 * value each time. The callback reports through resultAction. Write handlers copy the door's
 * interval lists into protocol structures. Read handlers send only the door's port byte and
 * rebuild those lists, numbering the intervals by position, eight per week. The multi-card write
 * pads to ten groups and sends one message per group, in sequence.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.FC8800.Protocol;
using Selnetix.BM.Protocol;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {

        #region 请求数据处理 0xBL804028 - 请求获取读卡器有效时段

        /// <summary>
        /// 请求获取读卡器有效时段
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804028Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            // IsConnect decides the whole path. When it is false, no message is built and the
            // caller gets DeviceOffline with the door object unchanged.
            if (IsConnect)
            {
                //构建交互包
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000044, SN, Password);

                // The request body is a single byte: the door's Tag cast to byte, which serves as
                // the port number.
                Msg.MessageData.Add((byte)doorObj.Tag);

                // The callback gets the reply as msgRnd and a timeout flag. Every branch that
                // produces a result reports it through resultAction, since the call itself returns
                // nothing.
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {

                    if (!timeout)
                    {
                        // Index 1 is read below, so the reply must hold at least two items. Item 0
                        // is not used by this handler.
                        if (msgRnd.MessageData.Count > 1)
                        {
                            List<ReadCardValidataTimeIntervalInfo> list = new List<ReadCardValidataTimeIntervalInfo>();
                            // The second reply item is taken as the ReadCardValidataInfo whose
                            // TimeIntervalList is converted.
                            ReadCardValidataInfo cardValidataInfo = msgRnd.MessageData[1] as ReadCardValidataInfo;
                            // Intervals carry no week or slot of their own, so both are derived
                            // from position. week starts at 1 and Order runs 1 to 8 within each
                            // week.
                            int week = 1;
                            int Order = 1;
                            foreach(TimeIntervalInfo info in cardValidataInfo.TimeIntervalList)
                            {
                                // Mode is stored as an int, and the current week and Order are
                                // attached before they advance.
                                ReadCardValidataTimeIntervalInfo convert = new ReadCardValidataTimeIntervalInfo()
                                {
                                    StartTime = info.StartTime,
                                    EndTime = info.EndTime,
                                    Mode = (int)info.Mode,
                                    Order = Order,
                                    Week = week
                                };
                                // After the eighth slot, Order is set to 0 so the increment below
                                // returns it to 1, and week moves on. Example: the 8th interval
                                // gets Week 1, Order 8; the 9th gets Week 2, Order 1; the 17th
                                // gets Week 3, Order 1.
                                if (8 == Order)
                                {
                                    Order = 0;
                                    week++;
                                }
                                Order++;
                                list.Add(convert);
                            }
                            // The door's list is replaced by the new list rather than merged with
                            // the old one.
                            doorObj.ReadCardValidataTimeList = list;
                            // Success is reported as a fixed OK here. The other read handlers
                            // convert the result code from the reply header instead.
                            resultAction(YKTResultCode.OK, doorObj);
                        }
                    }
                    else
                    {
                        // A timeout is reported as the converted 无应答 code. The door object is
                        // returned without its list being changed.
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region 下发数据处理 0xBL804029 - 下发定时开常开

        /// <summary>
        /// 下发定时开常开
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804029Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                //3.构建交互命令包
                DoorWorkModeInfo doorWorkModeInfo = new DoorWorkModeInfo();
                // Port, enable flag and both modes are copied from the door. The two int modes are
                // cast to the protocol enums OpenDoorMode and NormallyOpenMode.
                doorWorkModeInfo.Port = (byte)doorObj.Tag;
                doorWorkModeInfo.IsUse = doorObj.UseDoorWorkMode;
                doorWorkModeInfo.DoorMode = (OpenDoorMode)doorObj.OpenDoorMode;
                doorWorkModeInfo.TriggerMode = (NormallyOpenMode)doorObj.NormallyOpenMode;
                // Only StartTime and EndTime are sent; the Week and Order of each
                // BLTimeIntervalInfo are not. An interval's position in DoorWorkModeTimeList
                // therefore decides its slot, and Msg0xBL804030Handler rebuilds Week and Order
                // from that position, eight per week.
                foreach(BLTimeIntervalInfo info in doorObj.DoorWorkModeTimeList)
                {
                    TimeIntervalInfoV2 tiInfo = new TimeIntervalInfoV2();
                    tiInfo.StartTime = info.StartTime;
                    tiInfo.EndTime = info.EndTime;
                    doorWorkModeInfo.TimeIntervalList.Add(tiInfo);
                }
                // The filled DoorWorkModeInfo is the only body item of the write message.
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000047, SN, Password);
                Msg.MessageData.Add(doorWorkModeInfo);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    // The device result code in the reply header is passed through unchanged in
                    // meaning. A timeout leaves no reply and is reported as 65537 (Timeout).
                    resultAction(msgRnd == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region 请求数据处理 0xBL804030 - 请求定时开常开

        /// <summary>
        /// 请求定时开常开
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804030Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                //构建交互包
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000046, SN, Password);

                Msg.MessageData.Add((byte)doorObj.Tag);

                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {

                    if (!timeout)
                    {
                        // Item 0 of the reply is read as the DoorWorkModeInfo, so the reply must
                        // hold at least one item.
                        if (msgRnd.MessageData.Count > 0)
                        {
                            DoorWorkModeInfo doorWorkModeInfo = msgRnd.MessageData[0] as DoorWorkModeInfo;
                            // The enable flag and both modes are written back to the door as ints,
                            // reversing the casts made in Msg0xBL804029Handler.
                            doorObj.UseDoorWorkMode = doorWorkModeInfo.IsUse;
                            doorObj.OpenDoorMode = (int)doorWorkModeInfo.DoorMode;
                            doorObj.NormallyOpenMode = (int)doorWorkModeInfo.TriggerMode;

                            // The numbering matches the reader-period conversion: Order 1 to 8
                            // within a week, then the next week.
                            int week = 1;
                            int Order = 1;
                            List<BLTimeIntervalInfo> list = new List<BLTimeIntervalInfo>();
                            foreach (TimeIntervalInfoV2 info in doorWorkModeInfo.TimeIntervalList)
                            {
                                BLTimeIntervalInfo convert = new BLTimeIntervalInfo()
                                {
                                    StartTime = info.StartTime,
                                    EndTime = info.EndTime,
                                    Order = Order,
                                    Week = week
                                };
                                // Example: with 10 intervals, the first eight fill Week 1 and the
                                // 9th and 10th become Week 2, Orders 1 and 2.
                                if (8 == Order)
                                {
                                    Order = 0;
                                    week++;
                                }
                                Order++;
                                list.Add(convert);
                            }
                            // The door's previous DoorWorkModeTimeList is discarded and replaced
                            // by this freshly numbered list.
                            doorObj.DoorWorkModeTimeList = list;
                            // The device's own result code from the reply header is converted and
                            // passed on with the updated door. A device-side error therefore
                            // reaches the caller even though the fields above were already
                            // overwritten.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                        }
                    }
                    else
                    {
                        // On timeout the door's mode fields and list keep their earlier values.
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region 下发数据处理 0xBL804031 - 下发定时锁门

        /// <summary>
        /// 下发定时锁门
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804031Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                //3.构建交互命令包
                LockedInfo lockedInfo = new LockedInfo();
                lockedInfo.Port = (byte)doorObj.Tag;
                // This structure carries a port, an enable flag and intervals, but no door or
                // trigger modes.
                lockedInfo.IsUse = doorObj.UseTimingLockedDoor;
                // As in the other writes, only start and end times are sent. The list order alone
                // fixes each interval's slot on the device.
                foreach (BLTimeIntervalInfo info in doorObj.TimingLockedDoorTimeList)
                {
                    TimeIntervalInfoV2 tiInfo = new TimeIntervalInfoV2();
                    tiInfo.StartTime = info.StartTime;
                    tiInfo.EndTime = info.EndTime;
                    lockedInfo.TimeIntervalList.Add(tiInfo);
                }
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000048, SN, Password);
                Msg.MessageData.Add(lockedInfo);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    // A write gets no data back. The converted code from the reply header is the
                    // only result given to the caller.
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region 请求数据处理 0xBL804032 - 请求定时锁门

        /// <summary>
        /// 请求定时锁门
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804032Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                //构建交互包
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000049, SN, Password);
                // As in the other reads, the request body is only the door's port byte.
                Msg.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // Item 0 is read as LockedInfo. Only its enable flag and intervals are
                            // copied back to the door.
                            LockedInfo lockedInfo = msgRnd.MessageData[0] as LockedInfo;
                            doorObj.UseTimingLockedDoor = lockedInfo.IsUse;
                            // Intervals are numbered eight per week, exactly as in
                            // Msg0xBL804030Handler.
                            int week = 1;
                            int Order = 1;
                            List<BLTimeIntervalInfo> list = new List<BLTimeIntervalInfo>();
                            foreach (TimeIntervalInfoV2 info in lockedInfo.TimeIntervalList)
                            {
                                BLTimeIntervalInfo convert = new BLTimeIntervalInfo()
                                {
                                    StartTime = info.StartTime,
                                    EndTime = info.EndTime,
                                    Order = Order,
                                    Week = week
                                };
                                if (8 == Order)
                                {
                                    Order = 0;
                                    week++;
                                }
                                Order++;
                                list.Add(convert);
                            }
                            // The previous timed-lock list is replaced whole, and the converted
                            // device result code goes to the caller with the door.
                            doorObj.TimingLockedDoorTimeList = list;
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region 下发数据处理 0xBL804033 - 下发出门按钮

        /// <summary>
        /// 下发出门按钮
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804033Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                //3.构建交互命令包
                GoOutDoorSwitchInfo goOutDoorSwitchInfo = new GoOutDoorSwitchInfo();
                goOutDoorSwitchInfo.Port = (byte)doorObj.Tag;
                // Port and enable flag come from the door as in the other writes. The structure's
                // Switch value is taken from UseNormallyOpen.
                goOutDoorSwitchInfo.IsUse = doorObj.UseOutputDoorSwitch;
                goOutDoorSwitchInfo.Switch = doorObj.UseNormallyOpen;
                // In this structure the intervals go into IntervalTimeInfoList, and again only
                // start and end times are copied.
                foreach (BLTimeIntervalInfo info in doorObj.OutputDoorSwitchTimeList)
                {
                    TimeIntervalInfoV2 tiInfo = new TimeIntervalInfoV2();
                    tiInfo.StartTime = info.StartTime;
                    tiInfo.EndTime = info.EndTime;
                    goOutDoorSwitchInfo.IntervalTimeInfoList.Add(tiInfo);
                }
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000057, SN, Password);
                Msg.MessageData.Add(goOutDoorSwitchInfo);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region 请求数据处理 0xBL804034 - 请求出门按钮

        /// <summary>
        /// 请求出门按钮
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804034Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                //构建交互包
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000056, SN, Password);

                Msg.MessageData.Add((byte)doorObj.Tag);

                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {

                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // Item 0 of the reply is read as GoOutDoorSwitchInfo. Its IsUse flag
                            // and its intervals are copied back to the door.
                            GoOutDoorSwitchInfo goOutDoorSwitchInfo = msgRnd.MessageData[0] as GoOutDoorSwitchInfo;

                            doorObj.UseOutputDoorSwitch = goOutDoorSwitchInfo.IsUse;

                            // Same positional numbering as the other reads: eight intervals per
                            // week, Order 1 to 8.
                            int week = 1;
                            int Order = 1;
                            List<BLTimeIntervalInfo> list = new List<BLTimeIntervalInfo>();
                            foreach (TimeIntervalInfoV2 info in goOutDoorSwitchInfo.IntervalTimeInfoList)
                            {
                                BLTimeIntervalInfo convert = new BLTimeIntervalInfo()
                                {
                                    StartTime = info.StartTime,
                                    EndTime = info.EndTime,
                                    Order = Order,
                                    Week = week
                                };
                                if (8 == Order)
                                {
                                    Order = 0;
                                    week++;
                                }
                                Order++;
                                list.Add(convert);
                            }
                            // The old OutputDoorSwitchTimeList is replaced rather than merged.
                            doorObj.OutputDoorSwitchTimeList = list;
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region 下发数据处理 0xBL804035 - 下发门磁报警

        /// <summary>
        /// 下发门磁报警
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804035Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                //3.构建交互命令包
                DoorSensorAlarmInfo doorSensorAlarmInfo = new DoorSensorAlarmInfo();
                doorSensorAlarmInfo.Port = (byte)doorObj.Tag;
                // Built in the same shape as the GoOutDoorSwitchInfo write: port byte, enable
                // flag, then start and end times in list order.
                doorSensorAlarmInfo.IsUse = doorObj.UseDoorSensorAlarm;
                foreach (BLTimeIntervalInfo info in doorObj.DoorSensorAlarmTimeList)
                {
                    TimeIntervalInfoV2 tiInfo = new TimeIntervalInfoV2();
                    tiInfo.StartTime = info.StartTime;
                    tiInfo.EndTime = info.EndTime;
                    doorSensorAlarmInfo.IntervalTimeInfoList.Add(tiInfo);
                }
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000059, SN, Password);
                Msg.MessageData.Add(doorSensorAlarmInfo);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region 请求数据处理 0xBL804036 - 请求门磁报警

        /// <summary>
        /// 请求门磁报警
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804036Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                //构建交互包
                MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x00000058, SN, Password);
                Msg.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(Msg,
                (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // Item 0 is read as DoorSensorAlarmInfo. Its flag and its renumbered
                            // intervals replace the door's values.
                            DoorSensorAlarmInfo doorSensorAlarmInfo = msgRnd.MessageData[0] as DoorSensorAlarmInfo;
                            doorObj.UseDoorSensorAlarm = doorSensorAlarmInfo.IsUse;
                            int week = 1;
                            int Order = 1;

                            List<BLTimeIntervalInfo> list = new List<BLTimeIntervalInfo>();
                            foreach (TimeIntervalInfoV2 info in doorSensorAlarmInfo.IntervalTimeInfoList)
                            {
                                BLTimeIntervalInfo convert = new BLTimeIntervalInfo()
                                {
                                    StartTime = info.StartTime,
                                    EndTime = info.EndTime,
                                    Order = Order,
                                    Week = week
                                };
                                // Example: 16 intervals fill Weeks 1 and 2 with Orders 1 to 8
                                // each, and no Week 3 entry is made.
                                if (8 == Order)
                                {
                                    Order = 0;
                                    week++;
                                }
                                Order++;
                                list.Add(convert);
                            }
                            // The old list is swapped out only after the whole reply has been
                            // converted.
                            doorObj.DoorSensorAlarmTimeList = list;
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                },
                1000 * 12, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region 下发数据处理 0xBL804037 - 下发多卡开门

        /// <summary>
        /// 下发多卡开门
        /// </summary>
        /// <param name="doorObj">门</param>
        /// <param name="resultAction">获取结果事件</param>
        public virtual void Msg0xBL804037Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

                // Every caller group is converted to a protocol structure before any message is
                // sent.
                List<MutilCardOpenDoorInfoBM> mutilCards = new List<MutilCardOpenDoorInfoBM>();
                foreach (BLMutilCardOpenDoorInfo info in doorObj.MutilCardOpenDoorInfoList)
                {
                    MutilCardOpenDoorInfoBM household = new MutilCardOpenDoorInfoBM();
                    // GroupNum is cast to byte and Mode to MutilCardMode, with no further checks
                    // on either value.
                    household.GroupNum = (byte)info.GroupNum;
                    household.Mode = (MutilCardMode)info.Mode;
                    // The loop runs over the slots already present in the new structure's
                    // CardNoList and fills them by index. It breaks when the caller has fewer
                    // cards, so the remaining slots keep their initial values, and caller cards
                    // beyond the slot count are not copied. Example: with 3 caller cards, slots 0
                    // to 2 are set and the loop breaks at i = 3.
                    for (int i = 0; i < household.CardNoList.Count; i++)
                    {
                        if (i >= info.CardNoList.Count)
                        {
                            break;
                        }
                        household.CardNoList[i] = info.CardNoList[i];
                    }
                    mutilCards.Add(household);
                }
                // The device is given all ten groups. Any group number from 1 to 10 that the
                // caller did not supply is added with Mode 0, so that group is cleared on the
                // device. If the caller already has ten or more entries, no padding is done.
                if (mutilCards.Count < 10)
                {
                    // Groups are matched by number, not by position. Caller entries stay first,
                    // and any absent numbers are appended in ascending order. Example: if the
                    // caller supplies groups 2 and 5, groups 1, 3, 4 and 6 to 10 are added, giving
                    // ten entries.
                    for (int i = 1; i <= 10; i++)
                    {
                        // Find runs immediately inside this iteration, so the lambda compares
                        // against the current value of i.
                        var card = mutilCards.Find(e => { return e.GroupNum == i; });
                        if (null == card)
                        {
                            var add = new MutilCardOpenDoorInfoBM();
                            add.GroupNum = (byte)i;
                            add.Mode = (MutilCardMode)0;
                            mutilCards.Add(add);
                        }
                    }
                }
                //3.构建交互命令包
                CommFunction.AsynForeachList(mutilCards, (t, s) =>
                {
                    // A new message is built for each group because each write carries exactly one
                    // group, after the door's number.
                    MessageBagBM Msg = new MessageBagBM(MessageIDBM.RST_BM_0x0000005C, SN, Password);
                    // The body holds the door's port byte first and the group structure second.
                    Msg.MessageData.Add((byte)doorObj.Tag);
                    // t is the current group supplied by AsynForeachList.
                    Msg.MessageData.Add(t);
                    CmdHandler.SendMessageBag(Msg,
                    (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data) =>
                    {
                        // The sequence stops at the first group that times out or fails, and
                        // that result is handed back instead of OK.
                        if (timeout)
                        {
                            resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答));
                            return;
                        }
                        // A reply that arrived in time has its header code converted.
                        // YKTResultCodeHelper.IsError then decides whether to stop or continue.
                        var code = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
                        if (YKTResultCodeHelper.IsError(code))
                        {
                            resultAction(code);
                            return;
                        }
                        // Calling s() lets AsynForeachList go on to the next group. The final
                        // action, which reports OK, is reached only after the last group has
                        // passed this point.
                        s();

                    },
                    1000 * 12, null);
                }, () => { resultAction(YKTResultCode.OK); });
            }
            else
            {
                // When the device is offline, no group is converted for sending and the caller
                // gets DeviceOffline once.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion
    }
}
