/*
 * Reads and writes per-door settings on a BM-protocol controller: reader and relay types, open
 * duration, option flags, read-card validity schedules, door work mode, timed locking and
 * exit-button schedules. Each handler first checks IsConnect and reports DeviceOffline when it is
 * false, and selects the door by casting doorObj.Tag to a byte port number. Writes copy fields
 * from the BHCommDoor into FC8800 structures and send them in one MessageBagBM. Reads send the
 * port, then copy the reply's structure back into the same doorObj before handing it to the
 * callback. Read-back time lists get Week and Order from their position, eight entries per week.
 * Results reach the caller through resultAction, directly in the first handler and from the
 * CmdHandler reply callback, with a 12000 ms limit, in the others.
 */
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.U20C.Protocol;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 门管理
    /// </summary>
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// Fetches eight separate settings for one door with blocking requests and fills doorObj
        /// from whichever replies came back. A reply that is null or too short leaves the matching
        /// doorObj field as it was.
        /// </summary>
        public override void Msg0xBL804026Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                // Messages 58 and 60 carry no port byte, and their replies are read as lists
                // indexed by port. Every other message here carries the door's port byte.
                MessageBagBM msgGetPortInfo = new MessageBagBM(58, SN, Password);
                MessageBagBM msgGetPortInfoExtend = new MessageBagBM(60, SN, Password);
                MessageBagBM msgGetPort7 = new MessageBagBM(74, SN, Password);
                msgGetPort7.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM msgGetPort10 = new MessageBagBM(79, SN, Password);
                msgGetPort10.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM msgGetLockOCP = new MessageBagBM(82, SN, Password);
                msgGetLockOCP.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM msgGetPortOCP = new MessageBagBM(95, SN, Password);
                msgGetPortOCP.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM msgGetLocalOCP = new MessageBagBM(97, SN, Password);
                msgGetLocalOCP.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM msgGetKeyboardManager = new MessageBagBM(99, SN, Password);
                msgGetKeyboardManager.MessageData.Add((byte)doorObj.Tag);
                // The requests are sent one after another, each waiting up to 5000 ms, so with
                // every device reply missing the call blocks for about 8 × 5000 = 40000 ms before
                // returning.
                MessageBagBM resultMsgGetPort = CmdHandler.SendMessageBagWait(msgGetPortInfo, 5000, true);
                MessageBagBM resultMsgGetPortInfoExtend = CmdHandler.SendMessageBagWait(msgGetPortInfoExtend, 5000, true);
                MessageBagBM resultMsgGetPort7 = CmdHandler.SendMessageBagWait(msgGetPort7, 5000, true);
                MessageBagBM resultMsgGetPort10 = CmdHandler.SendMessageBagWait(msgGetPort10, 5000, true);
                MessageBagBM resultMsgGetLockOCP = CmdHandler.SendMessageBagWait(msgGetLockOCP, 5000, true);
                MessageBagBM resultMsgGetPortOCP = CmdHandler.SendMessageBagWait(msgGetPortOCP, 5000, true);
                MessageBagBM resultMsgGetLocalOCP = CmdHandler.SendMessageBagWait(msgGetLocalOCP, 5000, true);
                MessageBagBM resultMsgGetKeyboardManager = CmdHandler.SendMessageBagWait(msgGetKeyboardManager, 5000, true);
                if (resultMsgGetPort != null && resultMsgGetPort.MessageData.Count > 0)
                {
                    List<FC8800.Struct.ReadCardType> types = resultMsgGetPort.MessageData[0] as List<FC8800.Struct.ReadCardType>;
                    // Tag is used as a 1-based index into the list. For Tag 2 the list needs at
                    // least 2 entries, and types[1] is read. A shorter list skips the assignment.
                    if (types != null && types.Count >= doorObj.Tag)
                    {
                        doorObj.ReadCardType = (int)types[doorObj.Tag - 1];
                    }
                }
                if (resultMsgGetPortInfoExtend != null && resultMsgGetPortInfoExtend.MessageData.Count > 0)
                {
                    List<FC8800.Struct.RelayOutputType> types = resultMsgGetPortInfoExtend.MessageData[0] as List<FC8800.Struct.RelayOutputType>;
                    if (types != null && types.Count >= doorObj.Tag)
                    {
                        doorObj.RelayOutputType = (int)types[doorObj.Tag - 1];
                    }
                }
                // In the per-port replies the value sits at item 1, after item 0, so at least two
                // items are required before reading it.
                if (resultMsgGetPort7 != null && resultMsgGetPort7.MessageData.Count > 1)
                {
                    // The boxed value is unboxed as ushort first, because unboxing must name the
                    // exact stored type, and only then widened to uint.
                    doorObj.OpenDoorSecond = (uint)(ushort)resultMsgGetPort7.MessageData[1];
                }
                if (resultMsgGetPort10 != null && resultMsgGetPort10.MessageData.Count > 1)
                {
                    // The flags at item 1 are unboxed as bool, so each of these replies must hold
                    // a boxed bool there.
                    doorObj.UseIllegalCardReadAlarm = (bool)resultMsgGetPort10.MessageData[1];
                }
                if (resultMsgGetLockOCP != null && resultMsgGetLockOCP.MessageData.Count > 1)
                {
                    doorObj.UseFQH = (bool)resultMsgGetLockOCP.MessageData[1];
                }
                if (resultMsgGetPortOCP != null && resultMsgGetPortOCP.MessageData.Count > 1)
                {
                    doorObj.UseSoundMsg = (bool)resultMsgGetPortOCP.MessageData[1];
                }
                if (resultMsgGetLocalOCP != null && resultMsgGetLocalOCP.MessageData.Count > 1)
                {
                    doorObj.UseTogetherReadCardOpenDoor = (bool)resultMsgGetLocalOCP.MessageData[1];
                }
                if (resultMsgGetKeyboardManager != null && resultMsgGetKeyboardManager.MessageData.Count > 1)
                {
                    doorObj.UseKeyboardManager = (bool)resultMsgGetKeyboardManager.MessageData[1];
                }
                // OK is reported even when some or all replies were missing, so the caller cannot
                // tell which fields were refreshed and which kept their old values.
                resultAction(YKTResultCode.OK, doorObj);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Writes the read-card validity schedule for one door with message 69. A null or empty
        /// list returns ParamsError without sending anything.
        /// </summary>
        public override void Msg0xBL804027Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                if (doorObj.ReadCardValidataTimeList != null && doorObj.ReadCardValidataTimeList.Count > 0)
                {
                    FC8800.Struct.ReadCardValidataInfo info = new FC8800.Struct.ReadCardValidataInfo();
                    // Grouping by Week places entries that share a Week next to each other, each
                    // keeping its list order. Only StartTime, EndTime and Mode are sent, so the
                    // device sees each entry's position, not its Week or Order. Read-back assigns
                    // Week from position, eight entries per week, so positions 1–8 come back as
                    // week 1 and positions 9–16 as week 2.
                    var allTime = doorObj.ReadCardValidataTimeList.GroupBy(c => c.Week).ToDictionary(c => c.Key, c => c.ToList());
                    foreach (var t in allTime)
                    {
                        foreach (var td in t.Value)
                        {
                            // Mode is stored as an int on the door side and converted to the
                            // FC8800 enum for the wire.
                            info.TimeIntervalList.Add(new TimeIntervalInfo(td.StartTime, td.EndTime, (ReadCardValidataMode)td.Mode));
                        }
                    }
                    MessageBagBM msgSetPortReg = new MessageBagBM(69, SN, Password);
                    msgSetPortReg.MessageData.Add((byte)doorObj.Tag);
                    msgSetPortReg.MessageData.Add(info);
                    // The reply is awaited for up to 12000 ms. A timeout is reported as
                    // DevError, and otherwise the device's own result code is passed on.
                    CmdHandler.SendMessageBag(msgSetPortReg, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                        }
                        else
                        {
                            resultAction(YKTResultCode.DevError);
                        }
                    }, 12000);
                }
                else
                {
                    resultAction(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the read-card validity schedule with message 68. The reply holds the
        /// ReadCardValidataInfo at item 1, after the item at index 0.
        /// </summary>
        public override void Msg0xBL804028Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgGetPortReg = new MessageBagBM(68, SN, Password);
                msgGetPortReg.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(msgGetPortReg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            List<ReadCardValidataTimeIntervalInfo> tmp = new List<ReadCardValidataTimeIntervalInfo>();
                            FC8800.Struct.ReadCardValidataInfo info = msgRnd.MessageData[1] as FC8800.Struct.ReadCardValidataInfo;
                            // i counts the week and j the slot within the week, both starting at
                            // 1. Week is stored before the counters move, and after the entry with
                            // j == 8 is stored, j is reset to 0 and then incremented to 1 while i
                            // advances. So the 8th entry is Week 1, Order 8, the 9th is Week 2,
                            // Order 1, and the 17th is Week 3, Order 1.
                            int i = 1, j = 1;
                            ReadCardValidataTimeIntervalInfo t;
                            foreach (var ti in info.TimeIntervalList)
                            {
                                t = new ReadCardValidataTimeIntervalInfo();
                                t.StartTime = ti.StartTime;
                                t.EndTime = ti.EndTime;
                                t.Mode = (int)ti.Mode;
                                t.Order = j;
                                t.Week = i;
                                if (j == 8)
                                {
                                    j = 0;
                                    i++;
                                }
                                j++;
                                tmp.Add(t);
                            }
                            // The door's list is replaced as a whole, not merged with the entries
                            // it held before.
                            doorObj.ReadCardValidataTimeList = tmp;
                            // OK is reported here, not the reply's head result code as in the
                            // other reads.
                            resultAction(YKTResultCode.OK, doorObj);
                        }
                    }
                    else
                    {
                        // A timeout is reported as the converted 无应答 (no answer) code, with doorObj
                        // returned as it was.
                        resultAction(FC8800.Protocol.ResultCodeFC8800.无应答.ToYKTResultCode(), doorObj);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Writes the door work mode with message 71. Unlike the schedule write, the port travels
        /// inside DoorWorkModeInfo rather than as a separate byte. The int OpenDoorMode and
        /// NormallyOpenMode values are cast to the FC8800 enums, and each time entry contributes
        /// only its start and end, so list position carries its week and slot.
        /// </summary>
        public override void Msg0xBL804029Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                DoorWorkModeInfo info = new DoorWorkModeInfo();
                info.Port = (byte)doorObj.Tag;
                info.IsUse = doorObj.UseDoorWorkMode;
                info.DoorMode = (OpenDoorMode)doorObj.OpenDoorMode;
                info.TriggerMode = (NormallyOpenMode)doorObj.NormallyOpenMode;
                FC8800.Struct.TimeIntervalInfoV2 t;
                foreach (var ti in doorObj.DoorWorkModeTimeList)
                {
                    t = new TimeIntervalInfoV2();
                    t.StartTime = ti.StartTime;
                    t.EndTime = ti.EndTime;
                    info.TimeIntervalList.Add(t);
                }
                MessageBagBM msgGetDoorWorkModeInfo = new MessageBagBM(71, SN, Password);
                msgGetDoorWorkModeInfo.MessageData.Add(info);
                CmdHandler.SendMessageBag(msgGetDoorWorkModeInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // A missing reply is detected by msgRnd being null rather than by the timeout
                    // flag, and is reported as Timeout instead of the 无应答 code used by the reads.
                    resultAction(msgRnd == null ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the door work mode with message 70. The reply holds DoorWorkModeInfo at item 0,
        /// and the enabled flag, both modes and the time list are copied back into doorObj.
        /// </summary>
        public override void Msg0xBL804030Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgGetDoorWorkModeInfo = new MessageBagBM(70, SN, Password);
                msgGetDoorWorkModeInfo.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(msgGetDoorWorkModeInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            FC8800.Struct.DoorWorkModeInfo info = msgRnd.MessageData[0] as FC8800.Struct.DoorWorkModeInfo;
                            doorObj.UseDoorWorkMode = info.IsUse;
                            doorObj.OpenDoorMode = (int)info.DoorMode;
                            doorObj.NormallyOpenMode = (int)info.TriggerMode;
                            // Entries are numbered eight per week with the same counter scheme as
                            // the schedule read, so the 9th interval becomes Week 2, Order 1.
                            int i = 1, j = 1;
                            List<BLTimeIntervalInfo> tmps = new List<BLTimeIntervalInfo>();
                            BLTimeIntervalInfo tmp;
                            foreach (var t in info.TimeIntervalList)
                            {
                                tmp = new BLTimeIntervalInfo();
                                tmp.StartTime = t.StartTime;
                                tmp.EndTime = t.EndTime;
                                tmp.Order = j;
                                tmp.Week = i;
                                if (j == 8)
                                {
                                    j = 0;
                                    i++;
                                }
                                j++;
                                tmps.Add(tmp);
                            }
                            doorObj.DoorWorkModeTimeList = tmps;
                            // The reply's head result code is converted and passed on together
                            // with the updated doorObj.
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(FC8800.Protocol.ResultCodeFC8800.无应答.ToYKTResultCode(), doorObj);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Writes the timed door-lock settings with message 72. The port, the enabled flag and the
        /// start and end of each time entry go inside LockedInfo, and list position carries each
        /// entry's week and slot.
        /// </summary>
        public override void Msg0xBL804031Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                FC8800.Struct.LockedInfo info = new FC8800.Struct.LockedInfo();
                info.Port = (byte)doorObj.Tag;
                info.IsUse = doorObj.UseTimingLockedDoor;
                FC8800.Struct.TimeIntervalInfoV2 t;
                foreach (var ti in doorObj.TimingLockedDoorTimeList)
                {
                    t = new TimeIntervalInfoV2();
                    t.StartTime = ti.StartTime;
                    t.EndTime = ti.EndTime;
                    info.TimeIntervalList.Add(t);
                }
                MessageBagBM msgGetPortLockedInfo = new MessageBagBM(72, SN, Password);
                msgGetPortLockedInfo.MessageData.Add(info);
                CmdHandler.SendMessageBag(msgGetPortLockedInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the timed door-lock settings with message 73. The reply holds LockedInfo at item
        /// 0, and its enabled flag and interval list replace the values on doorObj.
        /// </summary>
        public override void Msg0xBL804032Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgGetPortLockedInfo = new MessageBagBM(73, SN, Password);
                msgGetPortLockedInfo.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(msgGetPortLockedInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            FC8800.Struct.LockedInfo info = msgRnd.MessageData[0] as FC8800.Struct.LockedInfo;
                            doorObj.UseTimingLockedDoor = info.IsUse;
                            // Numbering follows the eight-per-week scheme above: entries 1–8 are
                            // week 1 and entry 9 starts week 2.
                            int i = 1, j = 1;
                            List<BLTimeIntervalInfo> tmps = new List<BLTimeIntervalInfo>();
                            BLTimeIntervalInfo tmp;
                            foreach (var t in info.TimeIntervalList)
                            {
                                tmp = new BLTimeIntervalInfo();
                                tmp.StartTime = t.StartTime;
                                tmp.EndTime = t.EndTime;
                                tmp.Order = j;
                                tmp.Week = i;
                                if (j == 8)
                                {
                                    j = 0;
                                    i++;
                                }
                                j++;
                                tmps.Add(tmp);
                            }
                            doorObj.TimingLockedDoorTimeList = tmps;
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(FC8800.Protocol.ResultCodeFC8800.无应答.ToYKTResultCode(), doorObj);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Writes the exit-button settings with message 87. The port, the enabled flag and the
        /// Switch value taken from UseNormallyOpen go inside GoOutDoorSwitchInfo, and the time
        /// entries go into its IntervalTimeInfoList.
        /// </summary>
        public override void Msg0xBL804033Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                FC8800.Struct.GoOutDoorSwitchInfo info = new FC8800.Struct.GoOutDoorSwitchInfo();
                info.Port = (byte)doorObj.Tag;
                info.IsUse = doorObj.UseOutputDoorSwitch;
                info.Switch = doorObj.UseNormallyOpen;
                FC8800.Struct.TimeIntervalInfoV2 t;
                foreach (var ti in doorObj.OutputDoorSwitchTimeList)
                {
                    t = new TimeIntervalInfoV2();
                    t.StartTime = ti.StartTime;
                    t.EndTime = ti.EndTime;
                    info.IntervalTimeInfoList.Add(t);
                }
                MessageBagBM msgSetExitBtnInfo = new MessageBagBM(87, SN, Password);
                msgSetExitBtnInfo.MessageData.Add(info);
                CmdHandler.SendMessageBag(msgSetExitBtnInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the exit-button settings with message 86, whose reply holds GoOutDoorSwitchInfo at
        /// item 0. Only IsUse and the interval list are copied back, so UseNormallyOpen on doorObj
        /// keeps whatever value it had.
        /// </summary>
        public override void Msg0xBL804034Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgGetExitBtnInfo = new MessageBagBM(86, SN, Password);
                msgGetExitBtnInfo.MessageData.Add((byte)doorObj.Tag);
                CmdHandler.SendMessageBag(msgGetExitBtnInfo, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            FC8800.Struct.GoOutDoorSwitchInfo info = msgRnd.MessageData[0] as FC8800.Struct.GoOutDoorSwitchInfo;
                            doorObj.UseOutputDoorSwitch = info.IsUse;
                            // Intervals get Week and Order from their position, eight per week,
                            // matching the other schedule reads in this class.
                            int i = 1, j = 1;
                            List<BLTimeIntervalInfo> tmps = new List<BLTimeIntervalInfo>();
                            BLTimeIntervalInfo tmp;
                            foreach (var t in info.IntervalTimeInfoList)
                            {
                                tmp = new BLTimeIntervalInfo();
                                tmp.StartTime = t.StartTime;
                                tmp.EndTime = t.EndTime;
                                tmp.Order = j;
                                tmp.Week = i;
                                if (j == 8)
                                {
                                    j = 0;
                                    i++;
                                }
                                j++;
                                tmps.Add(tmp);
                            }
                            // The exit-button list on doorObj is replaced by the freshly numbered
                            // list before the result code is passed on.
                            doorObj.OutputDoorSwitchTimeList = tmps;
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), doorObj);
                        }
                    }
                    else
                    {
                        resultAction(FC8800.Protocol.ResultCodeFC8800.无应答.ToYKTResultCode(), doorObj);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
    }
}
