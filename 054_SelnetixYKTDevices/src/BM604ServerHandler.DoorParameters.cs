/*
 * Reads and writes a door's BM-protocol settings and copies them between the device and a
 * BHCommDoor: the door sensor alarm schedule, multi-card open groups, the repeat-card interval and
 * check mode, the duress password, the open-door timeout, and the all-card and auto-register
 * flags. Each handler sends only when IsConnect is true, and otherwise reports DeviceOffline
 * without building a reply. Requests are MessageBagBM objects built with the handler's SN and
 * Password. Each carries the door port from doorObj.Tag, either as a leading byte or in a struct's
 * Port field, and goes to CmdHandler with a reply callback. The two combined parameter calls
 * instead make four blocking SendMessageBagWait calls one after another. Reply result codes pass
 * through ResultCodeConverter, and read handlers write the parsed fields back into the doorObj
 * they were given and return that same object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Config;
using Selnetix.Comm;

namespace Selnetix.YKT.Devices 
{
    public partial class BM604ServerHandler : BH804ServerHandler  //注意这里是继承自BH804
    {
        #region BH604 override

        //门磁
        public override void Msg0xBL804035Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The door sensor alarm switch and its intervals are written with message 0x59,
                // and the read below uses 0x58.
                Selnetix.FC8800.Struct.DoorSensorAlarmInfo info = new Selnetix.FC8800.Struct.DoorSensorAlarmInfo();
                info.Port = (Byte)doorObj.Tag;
                info.IsUse = doorObj.UseDoorSensorAlarm;
                // Only StartTime and EndTime are copied, in list order, so list position is the
                // only placement information sent; the read handler rebuilds Week and Order from
                // that position.
                foreach (var t in doorObj.DoorSensorAlarmTimeList)
                {
                    var item = new Selnetix.FC8800.Struct.TimeIntervalInfoV2();
                    item.StartTime = t.StartTime;
                    item.EndTime = t.EndTime;
                    info.IntervalTimeInfoList.Add(item);
                }
                var MsgToSend = new MessageBagBM(MessageIDBM.RST_BM_0x00000059, SN, Password);
                MsgToSend.MessageData.Add(info);
                CmdHandler.SendMessageBag(MsgToSend,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // The reply header's result code is converted and passed on. This write
                        // and the sensor read both use 12000 as the timeout.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    },
                    12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        //获取门磁
        public override void Msg0xBL804036Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                var MsgToSend = new MessageBagBM(MessageIDBM.RST_BM_0x00000058, SN, Password);
                // The read request carries nothing but the door port byte.
                MsgToSend.MessageData.Add((Byte)doorObj.Tag);
                CmdHandler.SendMessageBag(MsgToSend,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // The first data item is taken as the same DoorSensorAlarmInfo
                                // struct the write sends.
                                var info = msgRnd.MessageData[0] as Selnetix.FC8800.Struct.DoorSensorAlarmInfo;
                                doorObj.UseDoorSensorAlarm = info.IsUse;
                                // Intervals come back as a flat list and are numbered eight per
                                // week, with order running 1 to 8 and week going up after slot 8.
                                // For 16 intervals, items 1–8 get week 1, orders 1–8, and items
                                // 9–16 get week 2, orders 1–8.
                                int week = 1;
                                int order = 1;
                                var items = new List<BLTimeIntervalInfo>();
                                foreach (var t in info.IntervalTimeInfoList)
                                {
                                    var item = new BLTimeIntervalInfo();
                                    item.StartTime = t.StartTime;
                                    item.EndTime = t.EndTime;
                                    item.Order = order;
                                    item.Week = week;
                                    // Order is set to 0 here because the shared increment below
                                    // then makes the next item start at 1 in the new week.
                                    if (order == 8)
                                    {
                                        order = 0;
                                        week++;
                                    }
                                    order++;
                                    items.Add(item);
                                }
                                // The whole schedule on doorObj is replaced, not merged with what
                                // it held before.
                                doorObj.DoorSensorAlarmTimeList = items;
                                resultAction(
                                    ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                            }
                        }
                        else
                        {
                            // On timeout the FC8800 no-reply code 无应答 is converted, and doorObj
                            // goes back unchanged.
                            resultAction(ResultCodeConverter.ToYKTResultCode(Selnetix.FC8800.Protocol.ResultCodeFC8800.无应答), doorObj);
                        }
                    },
                    12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        //设置多卡开门
        public override void Msg0xBL804037Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Each caller group becomes one device group. GroupNum is narrowed to a byte, and
                // Mode is cast to MutilCardMode by its numeric value.
                var info = new List<Selnetix.FC8800.Struct.MutilCardOpenDoorInfoBM>();
               foreach(var t in doorObj.MutilCardOpenDoorInfoList)
               {
                   var item= new  Selnetix.FC8800.Struct.MutilCardOpenDoorInfoBM();
                   item.GroupNum=(Byte)t.GroupNum;
                   item.Mode=(Selnetix.FC8800.Struct.MutilCardMode)t.Mode;
                   // The loop runs over the new struct's CardNoList slots and breaks when the
                   // source list runs out, so the smaller of the two counts is copied. With 3
                   // source cards only slots 0–2 are overwritten, and the other slots keep what
                   // the new struct holds. Source cards beyond the slot count are dropped.
                   for(int iIndex=0;iIndex < item.CardNoList.Count;iIndex++)
                   {
                       if(iIndex>=t.CardNoList.Count)
                       {
                           break;
                       }
                       item.CardNoList[iIndex]=t.CardNoList[iIndex];
                   }
                   info.Add(item);
               }
                //就算没有，也要发，让设备清零
                if (info.Count < 10)
                {
                    // Every group from 1 to 10 that the caller left out is filled in with mode 0 (关闭).
                    // With an empty source list, ten closed groups are sent.
                    for (var i = 1; i <= 10; i++)
                    {
                        // Groups are matched by GroupNum, so only missing numbers are appended,
                        // after the caller's groups. The send order is therefore the caller's
                        // groups first, then the missing numbers in ascending order. This fill
                        // only runs when fewer than 10 groups were given, so with 10 or more given
                        // nothing is added.
                        var item = info.Find(m => m.GroupNum == i);
                        if (item == null)
                        {
                            item = new Selnetix.FC8800.Struct.MutilCardOpenDoorInfoBM();
                            item.GroupNum = (Byte)i;
                            item.Mode = (Selnetix.FC8800.Struct.MutilCardMode)0;
                            info.Add(item);
                        }
                    }
                }
               
                // Each group goes out in its own 0x5C message with the door port in front. next()
                // is reached only after a reply that is neither a timeout nor an error, and the
                // completion lambda then reports OK.
                CommFunction.AsynForeachList(info,
                    (x, next) => {
                        var SendMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000005C, SN, Password);
                        SendMsg.MessageData.Add((Byte)doorObj.Tag);
                        SendMsg.MessageData.Add(x);
                        CmdHandler.SendMessageBag(SendMsg,
                            (comm, msgRnd, msgRst, timeout, data) =>
                            {
                                // The loop stops at the first group that times out or fails, and
                                // that result is handed back instead of 成功.
                                if (timeout)
                                {
                                    resultAction(ResultCodeConverter.ToYKTResultCode(Selnetix.FC8800.Protocol.ResultCodeFC8800.无应答));
                                    return;
                                }
                                // The reply header code decides whether to continue, and
                                // YKTResultCodeHelper.IsError is the only test applied.
                                var code = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
                                if (YKTResultCodeHelper.IsError(code))
                                {
                                    resultAction(code);
                                    return;
                                }
                                next();
                            });
                    },
                    () =>
                    {
                        resultAction(YKTResultCode.OK);
                    });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        //获取多卡开门
        public override void Msg0xBL804038Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                // Groups are read with 0x5D, while the write handler above sends them with 0x5C.
                var MsgToSend = new MessageBagBM(MessageIDBM.RST_BM_0x0000005D, SN, Password);
                MsgToSend.MessageData.Add((Byte)doorObj.Tag);
                // The list lives outside the callback. If the callback runs for several replies to
                // this request, the groups from all of them pile up in this one list.
                var blInfoList = new List<Selnetix.DataStructure.BLMutilCardOpenDoorInfo>();
                CmdHandler.SendMessageBag(MsgToSend,
                   (comm, msgRnd, msgRst, timeout, data) =>
                   {
                       if (!timeout)
                       {
                           if (msgRnd.MessageData.Count > 0)
                           {
                               // Index 1 holds a dictionary keyed by group number, and index 0 is
                               // not read here.
                               var info = msgRnd.MessageData[1] as Dictionary<int, Selnetix.FC8800.Struct.MutilCardOpenDoorInfoBM>;
                               foreach (var i in info)
                               {
                                   var tmp=new List<UInt32>();
                                   i.Value.CardNoList.ForEach(c=>
                                       {
                                           // Card numbers are converted one by one with
                                           // Convert.ToUInt32 into a new list, keeping the reply's
                                           // order.
                                           tmp.Add(System.Convert.ToUInt32(c));
                                       });
                                   var item=new Selnetix.DataStructure.BLMutilCardOpenDoorInfo();
                                   // GroupNum comes from the dictionary key rather than the
                                   // struct, and Mode is stored as the enum's integer value.
                                   item.GroupNum=i.Key;
                                   item.Mode=(int)i.Value.Mode;
                                   item.CardNoList=tmp;
                                   blInfoList.Add(item);
                               }

                               // The result is only handed back when group 10 is present in the
                               // reply, and the read's request ends there. Otherwise doorObj keeps
                               // its old list and resultAction is not called yet.
                               if (info.ContainsKey(10))
                               {
                                    comm.RemoveCallback(msgRst);
                                    // doorObj's list is replaced by every group gathered from all
                                    // replies so far.
                                    doorObj.MutilCardOpenDoorInfoList = blInfoList;

                                resultAction(
                                   ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                               }
                           }
                           else
                           {
                               // A reply with no data ends the request with ParamsError and leaves
                               // doorObj untouched.
                               comm.RemoveCallback(msgRst);
                               resultAction(YKTResultCode.ParamsError, doorObj);
                           }
                       }
                       else
                       {
                           // On timeout the groups gathered so far are not copied to doorObj.
                           resultAction(ResultCodeConverter.ToYKTResultCode(Selnetix.FC8800.Protocol.ResultCodeFC8800.无应答), doorObj);
                       }
                   },
                   12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        //设置门禁参数
        public override void Msg0xBL804039Handler(BHCommDoor doorObj, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            if (IsConnect)
            {
                // Result maps each write message ID to its own outcome, so the caller can see each
                // setting's result apart from the overall code.
                var Result = new Dictionary<int, YKTResultCode>();
                //开门超时
                var doorOpenTimeOutInfo = new Selnetix.FC8800.Struct.OpenDoorTimeoutInfo();
                doorOpenTimeOutInfo.Port = (Byte)doorObj.Tag;
                doorOpenTimeOutInfo.Status = doorObj.UseOpenDoorTimeout;
                // The cast to UInt16 keeps only the low 16 bits in C#'s default unchecked context,
                // so 70000 would be sent as 4464.
                doorOpenTimeOutInfo.TimeoutSecond = (UInt16)doorObj.TimeoutSecond;
                doorOpenTimeOutInfo.RelayOutput = (Selnetix.FC8800.Struct.RelayOutputTypeV2)doorObj.RelayOutputTypeV2;

                //门多卡
                var autoRegisterInfo = new Selnetix.FC8800.Struct.AllCardOpenDoorInfo();
                autoRegisterInfo.Port = (byte)doorObj.Tag;
                autoRegisterInfo.UseAllCardOpenDoor = doorObj.UseFullCardDoor;
                autoRegisterInfo.UseAutoRegister = doorObj.UseAutoRegister;
                // UseAutoRegisterOrder is narrowed to a byte in the same way, so only values 0–255
                // survive unchanged.
                autoRegisterInfo.AutoRegisterOrder = (byte)doorObj.UseAutoRegisterOrder;

                // Write IDs here are 0x4D, 0x50, 0x55 and 0x5A, and Msg0xBL804040Handler reads the
                // same settings with 0x4C, 0x51, 0x54 and 0x5B.
                var OpenDoorIntervalMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000004D, SN, Password);
                OpenDoorIntervalMsg.MessageData.Add((byte)doorObj.Tag);
                OpenDoorIntervalMsg.MessageData.Add(doorObj.UseRepeatCardInterval);
                OpenDoorIntervalMsg.MessageData.Add((Selnetix.FC8800.Struct.CheckMode)doorObj.CheckMode);

                var DuressCodeSetMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000050, SN, Password);
                DuressCodeSetMsg.MessageData.Add((byte)doorObj.Tag);
                DuressCodeSetMsg.MessageData.Add(doorObj.UseDuressAlarmPassword);
                DuressCodeSetMsg.MessageData.Add(doorObj.DuressPasswrod);
                DuressCodeSetMsg.MessageData.Add((Selnetix.FC8800.Struct.AlarmMode)doorObj.DuressAlarmMode);

                var doorOpenTimeOutInfoMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000055, SN, Password);
                doorOpenTimeOutInfoMsg.MessageData.Add(doorOpenTimeOutInfo);

                var autoRigisterInfoMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000005A, SN, Password);
                autoRigisterInfoMsg.MessageData.Add(autoRegisterInfo);

                //默认
                Result.Add(MessageIDBM.RST_BM_0x0000004D, YKTResultCode.Timeout);
                Result.Add(MessageIDBM.RST_BM_0x00000050, YKTResultCode.Timeout);
                Result.Add(MessageIDBM.RST_BM_0x00000055, YKTResultCode.Timeout);
                Result.Add(MessageIDBM.RST_BM_0x0000005A, YKTResultCode.Timeout);
                // The four writes are sent one after another, each waiting with a 5000 timeout
                // before the next begins. A null return counts as no reply, so that entry keeps
                // its default Timeout.
                var ret1 = CmdHandler.SendMessageBagWait(OpenDoorIntervalMsg, 5000, true);
                var ret2 = CmdHandler.SendMessageBagWait(DuressCodeSetMsg, 5000, true);
                var ret3 = CmdHandler.SendMessageBagWait(doorOpenTimeOutInfoMsg, 5000, true);
                var ret4 = CmdHandler.SendMessageBagWait(autoRigisterInfoMsg, 5000, true);

                //重刷判断是否重刷多久
                if (ret1 != null)
                {
                    Result[MessageIDBM.RST_BM_0x0000004D] = ResultCodeConverter.ToYKTResultCode(ret1.Head.ResultCode);
                }
                //胁迫密码
                if (ret2 != null)
                {
                    Result[MessageIDBM.RST_BM_0x00000050] = ResultCodeConverter.ToYKTResultCode(ret2.Head.ResultCode);
                }
                //开门超时
                if (ret3 != null)
                {
                    Result[MessageIDBM.RST_BM_0x00000055] = ResultCodeConverter.ToYKTResultCode(ret3.Head.ResultCode);
                }
                //自动注册
                if (ret4 != null)
                {
                    Result[MessageIDBM.RST_BM_0x0000005A] = ResultCodeConverter.ToYKTResultCode(ret4.Head.ResultCode);
                }
                // OK is reported whatever the four entries hold, so per-setting failures show up
                // only in the dictionary.
                resultAction(YKTResultCode.OK, Result);


            }
            else
            {
                // When offline the dictionary is null, so callers must check the code before
                // reading it.
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        //获取门禁参数
        public override void Msg0xBL804040Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            //请求结果
            var Result = new Dictionary<int, YKTResultCode>();
            // Each read ID starts as Timeout and is overwritten only when its reply is long enough
            // to parse.
            Result.Add(MessageIDBM.RST_BM_0x0000004C, YKTResultCode.Timeout);
            Result.Add(MessageIDBM.RST_BM_0x00000051, YKTResultCode.Timeout);
            Result.Add(MessageIDBM.RST_BM_0x00000054, YKTResultCode.Timeout);
            Result.Add(MessageIDBM.RST_BM_0x0000005B, YKTResultCode.Timeout);

            if (IsConnect)
            {
                //重刷判断是否重刷多久
                var OpenDoorIntervalMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000004C, SN, Password);
                OpenDoorIntervalMsg.MessageData.Add((byte)doorObj.Tag);

                //胁迫密码
                var DuressCodeSetMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000051, SN, Password);
                DuressCodeSetMsg.MessageData.Add((byte)doorObj.Tag);


                //开门超时
                var doorOpenTimeOutInfoMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000054, SN, Password);
                doorOpenTimeOutInfoMsg.MessageData.Add((byte)doorObj.Tag);


                //自动注册
                var autoRigisterInfoMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000005B, SN, Password);
                autoRigisterInfoMsg.MessageData.Add((byte)doorObj.Tag);


                // The reads block one after another with a 5000 timeout each, in the same order as
                // the combined write.
                var ret1 = CmdHandler.SendMessageBagWait(OpenDoorIntervalMsg, 5000, true);
                var ret2 = CmdHandler.SendMessageBagWait(DuressCodeSetMsg, 5000, true);
                var ret3 = CmdHandler.SendMessageBagWait(doorOpenTimeOutInfoMsg, 5000, true);
                var ret4 = CmdHandler.SendMessageBagWait(autoRigisterInfoMsg, 5000, true);

                //重刷判断是否重刷多久
                if (ret1 != null && ret1.MessageData.Count > 2)
                {
                    doorObj.UseRepeatCardInterval = (Boolean)ret1.MessageData[1];
                    doorObj.CheckMode = (Int32)ret1.MessageData[2];
                    Result[MessageIDBM.RST_BM_0x0000004C] = ResultCodeConverter.ToYKTResultCode(ret1.Head.ResultCode);
                }

                //胁迫密码
                if (ret2 != null && ret2.MessageData.Count > 3)
                {
                    // The duress reply needs four items. Indexes 1–3 hold the flag, the password
                    // and the alarm mode, the same order the write sends them after the port.
                    doorObj.UseDuressAlarmPassword = (Boolean)ret2.MessageData[1];
                    doorObj.DuressPasswrod = (UInt32)ret2.MessageData[2];
                    doorObj.DuressAlarmMode = (Int32)ret2.MessageData[3];
                    Result[MessageIDBM.RST_BM_0x00000051] = ResultCodeConverter.ToYKTResultCode(ret2.Head.ResultCode);
                }

                //开门超时
                if (ret3 != null && ret3.MessageData.Count > 0)
                {
                    // Index 0 is the same OpenDoorTimeoutInfo the write sends, and TimeoutSecond
                    // widens from UInt16 to UInt32 without loss.
                    var info = ret3.MessageData[0] as Selnetix.FC8800.Struct.OpenDoorTimeoutInfo;
                    doorObj.UseOpenDoorTimeout = info.Status;
                    doorObj.TimeoutSecond = (UInt32)info.TimeoutSecond;
                    doorObj.RelayOutputTypeV2 = (Int32)info.RelayOutput;
                    Result[MessageIDBM.RST_BM_0x00000054] = ResultCodeConverter.ToYKTResultCode(ret3.Head.ResultCode);
                }

                //自动注册
                if (ret4 != null && ret4.MessageData.Count > 0)
                {
                    // Index 0 is the same AllCardOpenDoorInfo the write sends, and
                    // AutoRegisterOrder widens from byte to Int32.
                    var info = ret4.MessageData[0] as Selnetix.FC8800.Struct.AllCardOpenDoorInfo;
                    doorObj.UseFullCardDoor = info.UseAllCardOpenDoor;
                    doorObj.UseAutoRegister = info.UseAutoRegister;
                    doorObj.UseAutoRegisterOrder = (Int32)info.AutoRegisterOrder;
                    Result[MessageIDBM.RST_BM_0x0000005B] = ResultCodeConverter.ToYKTResultCode(ret4.Head.ResultCode);
                }
                // Any entry that is still an error, including one left at the default Timeout, makes
                // the whole call report Timeout, even when the device returned some other error code.
                if (Result.Values.Count(c => YKTResultCodeHelper.IsError(c)) == 0)
                {
                    resultAction(YKTResultCode.OK, doorObj);
                }
                else
                {
                    // doorObj may already be partly updated here, because each section wrote its
                    // fields as soon as its own reply parsed.
                    resultAction(YKTResultCode.Timeout, doorObj);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        //设置重刷
        public override void Msg0xBL804041Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The payload matches the first write in Msg0xBL804039Handler, but here it is sent
                // through a callback with TimeOutMillSec rather than a blocking 5000 wait.
                var OpenDoorIntervalMsg = new MessageBagBM(MessageIDBM.RST_BM_0x0000004D, SN, Password);
                OpenDoorIntervalMsg.MessageData.Add((byte)doorObj.Tag);
                OpenDoorIntervalMsg.MessageData.Add(doorObj.UseRepeatCardInterval);
                OpenDoorIntervalMsg.MessageData.Add((Selnetix.FC8800.Struct.CheckMode)doorObj.CheckMode);
                CmdHandler.SendMessageBag(OpenDoorIntervalMsg,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // The reply header's result code is converted and passed straight to the
                        // caller.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    },
                    TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        //设置胁迫
        public override void Msg0xBL804042Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Fields go in the order port, flag, DuressPasswrod, alarm mode, which
                // Msg0xBL804040Handler reads back at indexes 1–3 of the 0x51 reply.
                var DuressCodeSetMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000050, SN, Password);
                DuressCodeSetMsg.MessageData.Add((byte)doorObj.Tag);
                DuressCodeSetMsg.MessageData.Add(doorObj.UseDuressAlarmPassword);
                DuressCodeSetMsg.MessageData.Add(doorObj.DuressPasswrod);
                DuressCodeSetMsg.MessageData.Add((Selnetix.FC8800.Struct.AlarmMode)doorObj.DuressAlarmMode);
                CmdHandler.SendMessageBag(DuressCodeSetMsg,
                 (comm, msgRnd, msgRst, timeout, data) =>
                 {
                     resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                 },
                 TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        //设置门超时
        public override void Msg0xBL804043Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // This builds the same struct as the combined write, including the UInt16
                // narrowing of TimeoutSecond.
                var doorOpenTimeOutInfo = new Selnetix.FC8800.Struct.OpenDoorTimeoutInfo();
                doorOpenTimeOutInfo.Port = (Byte)doorObj.Tag;
                doorOpenTimeOutInfo.Status = doorObj.UseOpenDoorTimeout;
                doorOpenTimeOutInfo.TimeoutSecond = (UInt16)doorObj.TimeoutSecond;
                doorOpenTimeOutInfo.RelayOutput = (Selnetix.FC8800.Struct.RelayOutputTypeV2)doorObj.RelayOutputTypeV2;
                var doorOpenTimeOutInfoMsg = new MessageBagBM(MessageIDBM.RST_BM_0x00000055, SN, Password);
                doorOpenTimeOutInfoMsg.MessageData.Add(doorOpenTimeOutInfo);
                CmdHandler.SendMessageBag(doorOpenTimeOutInfoMsg,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    },
                    TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        //自动注册
        public override void Msg0xBL804044Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // One AllCardOpenDoorInfo carries the all-card-open flag, the auto-register flag
                // and its order, so this single 0x5A message sets all three.
                var info = new Selnetix.FC8800.Struct.AllCardOpenDoorInfo();
                info.Port = (byte)doorObj.Tag;
                info.UseAllCardOpenDoor = doorObj.UseFullCardDoor;
                info.UseAutoRegister = doorObj.UseAutoRegister;
                // Only the low byte of UseAutoRegisterOrder is kept, as in the combined write.
                info.AutoRegisterOrder = (byte)doorObj.UseAutoRegisterOrder;

                var MsgToSend = new MessageBagBM(MessageIDBM.RST_BM_0x0000005A, SN, Password);
                MsgToSend.MessageData.Add(info);

                CmdHandler.SendMessageBag(MsgToSend,
                (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                },
                TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        #endregion
    }
}
