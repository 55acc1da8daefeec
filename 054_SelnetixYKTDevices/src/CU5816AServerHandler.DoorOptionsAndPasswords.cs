/*
 * Partial handler methods that turn door and password settings into numbered FC8864 command bags
 * (addressed with the handler's SN and Password), send them through CmdHandler and report back
 * through a resultAction callback. Every public method with a body first checks IsConnect and
 * reports DeviceOffline without sending anything when it is false. The per-door handlers walk the
 * door list with AsynForeachList: each door's reply callback calls nextAction to start the next
 * door, and the final callback runs once the list is done. Read handlers copy the reply into the
 * door or device objects they were given, while write handlers only pass on the mapped result
 * code.
 */
using System;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using Selnetix.Mellatro.Logic;
using Selnetix.Language;
using Selnetix.SmartSite.Struct;
using System.Linq;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Devices
{
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 获取门定时上锁信息
        /// </summary>
        public void Msg0xCU5816019Handler(List<CU5816ADoor> doorObjList, Action<YKTResultCode, List<CU5816ADoor>> resultAction)
        {
            if (IsConnect)
            {
                // Doors are queried one after another, not in parallel: the next door's request is
                // sent only when this door's reply callback calls nextAction, whether or not that
                // reply arrived in time.
                doorObjList.AsynForeachList((doorItem, nextAction) =>
                {
                    MessageBagFC8864 bag = new MessageBagFC8864(62, SN, Password);
                    // The request payload is just the door index narrowed to a byte, so the device
                    // answers for that one door.
                    bag.MessageData.Add((byte)doorItem.Index);
                    CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // On timeout or an empty reply, the door keeps its previous
                        // UseTimingLockedDoor and time list; the loop still moves on.
                        if (!timeout && msgRnd.MessageData.Count > 0)
                        {
                            LockedInfo info = msgRnd.MessageData[0] as LockedInfo;
                            doorItem.UseTimingLockedDoor = info.IsUse;
                            // Intervals arrive as a flat list and are split into groups of eight
                            // per weekday. Order runs 1 to 8; after the eighth it is reset to 0
                            // and then incremented to 1 as Week goes up. So interval 8 gets Week
                            // 1, Order 8 and interval 9 gets Week 2, Order 1.
                            int weekDay = 1;
                            int order = 1;
                            List<BLTimeIntervalInfo> blList = new List<BLTimeIntervalInfo>();
                            foreach (var time in info.TimeIntervalList)
                            {
                                BLTimeIntervalInfo tempInfo = new BLTimeIntervalInfo();
                                tempInfo.StartTime = time.StartTime;
                                tempInfo.EndTime = time.EndTime;
                                tempInfo.Order = order;
                                tempInfo.Week = weekDay;
                                if (order == 8)
                                {
                                    order = 0;
                                    weekDay++;
                                }
                                order++;
                                blList.Add(tempInfo);
                            }
                            // The list is replaced with a new ObservableCollection rather than
                            // edited in place, so any existing collection on the door is dropped.
                            doorItem.TimingLockedDoorTimeList = new ObservableCollection<BLTimeIntervalInfo>(blList);
                        }
                        nextAction();
                    }, 4000);
                }, () =>
                {
                    // The completion callback reports OK for the whole batch even if some doors
                    // timed out; callers tell them apart only by which doors were updated.
                    resultAction(YKTResultCode.OK, doorObjList);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObjList);
            }
        }

        /// <summary>
        /// 设置出门开关
        /// </summary>
        public void Msg0xCU5816020Handler(List<CU5816ADoor> doorObjList, bool useOutputDoorSwitch, bool useNormallyOpen, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Keyed by door index and filled from the reply callbacks. It is passed on empty when
            // the device is offline.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            if (IsConnect)
            {
                doorObjList.AsynForeachList((doorItem, nextAction) =>
                {
                    // Each door's settings are taken from the door object itself: its flag, its
                    // normally-open switch and all of its time intervals, copied as plain start
                    // and end pairs.
                    GoOutDoorSwitchInfo goOutDoorSwitchInfo = new GoOutDoorSwitchInfo();
                    goOutDoorSwitchInfo.Port = (byte)doorItem.Index;
                    goOutDoorSwitchInfo.IsUse = doorItem.UseOutputDoorSwitch;
                    goOutDoorSwitchInfo.Switch = doorItem.UseNormallyOpen;
                    foreach (var time in doorItem.OutputDoorSwitchTimeList)
                    {
                        TimeIntervalInfoV2 tempTime = new TimeIntervalInfoV2();
                        tempTime.StartTime = time.StartTime;
                        tempTime.EndTime = time.EndTime;
                        goOutDoorSwitchInfo.IntervalTimeInfoList.Add(tempTime);
                    }
                    MessageBagFC8864 bag = new MessageBagFC8864(66, SN, Password);
                    bag.MessageData.Add(goOutDoorSwitchInfo);
                    CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // A device error is logged and also recorded in resultDic below; a timeout
                        // is not logged here.
                        if (!timeout && SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        {
                            Log.WriteLog("梯控上传出门开关信息失败 原因：" + LanguageManager.GetString(msgRnd.Head.ResultCode), LogLevel.Error);
                        }
                        // With duplicate door indices in the list, only the first door's result is
                        // kept.
                        if (!resultDic.ContainsKey(doorItem.Index))
                        {
                            // A timeout is stored as Timeout; otherwise the device result code is
                            // mapped to its YKTResultCode.
                            resultDic.Add(doorItem.Index, timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                        }
                        nextAction();
                    }, 4000);
                }, () =>
                {
                    resultAction(YKTResultCode.OK, resultDic);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 获取出门开关
        /// </summary>
        public void Msg0xCU5816021Handler(List<CU5816ADoor> doorObjList, Action<YKTResultCode, List<CU5816ADoor>> resultAction)
        {
            if (IsConnect)
            {
                doorObjList.AsynForeachList((doorItem, nextAction) =>
                {
                    // The request carries only the door index as a byte, like the timed-lock read
                    // above.
                    MessageBagFC8864 bag = new MessageBagFC8864(65, SN, Password);
                    bag.MessageData.Add((byte)doorItem.Index);
                    CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // On timeout or an empty reply the door keeps its earlier switch settings
                        // and the next door is requested.
                        if (!timeout && msgRnd.MessageData.Count > 0)
                        {
                            GoOutDoorSwitchInfo info = msgRnd.MessageData[0] as GoOutDoorSwitchInfo;
                            doorItem.UseOutputDoorSwitch = info.IsUse;
                            doorItem.UseNormallyOpen = info.Switch;
                            // Same grouping as the timed-lock read: eight intervals per weekday,
                            // with Order counting 1 to 8 and Week starting at 1.
                            int weekDay = 1;
                            int order = 1;
                            List<BLTimeIntervalInfo> blList = new List<BLTimeIntervalInfo>();
                            foreach (var time in info.IntervalTimeInfoList)
                            {
                                BLTimeIntervalInfo tempInfo = new BLTimeIntervalInfo();
                                tempInfo.StartTime = time.StartTime;
                                tempInfo.EndTime = time.EndTime;
                                tempInfo.Order = order;
                                tempInfo.Week = weekDay;
                                if (order == 8)
                                {
                                    order = 0;
                                    weekDay++;
                                }
                                order++;
                                blList.Add(tempInfo);
                            }
                            doorItem.OutputDoorSwitchTimeList = new ObservableCollection<BLTimeIntervalInfo>(blList);
                        }
                        nextAction();
                    }, 12000);
                }, () =>
                {
                    resultAction(YKTResultCode.OK, doorObjList);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObjList);
            }
        }

        /// <summary>
        /// 设置防潜入开关
        /// </summary>
        public void Msg0xCU5816022Handler(CU5816A doorObj, Action<YKTResultCode> resultAction)
        {
        }

        /// <summary>
        /// 设置遇阻语音开关
        /// </summary>
        public void Msg0xCU5816023Handler(CU5816A doorObj, Action<YKTResultCode, CU5816A> resultAction)
        {
        }

        /// <summary>
        /// 设置防重刷间隔
        /// </summary>
        public void Msg0xCU5816024Handler(CU5816A doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The payload is two items in this order: the repeat-card flag, then the check
                // mode cast to the CheckMode enum.
                MessageBagFC8864 bag = new MessageBagFC8864(16, SN, Password);
                bag.MessageData.Add(doorObj.UseRepeatCardInterval);
                bag.MessageData.Add((CheckMode)doorObj.CheckMode);

                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {

                    // A timeout is reported as Timeout, as in the password and state handlers
                    // further down.
                    resultAction(timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 门设置胁迫语音提醒
        /// </summary>
        public void Msg0xCU5816025Handler(CU5816A doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Three items are sent in this order: the duress flag, the duress password and the
                // alarm mode cast to AlarmMode.
                MessageBagFC8864 bag = new MessageBagFC8864(28, SN, Password);
                bag.MessageData.Add(doorObj.UseDuressAlarmPassword);
                bag.MessageData.Add(doorObj.DuressPasswrod);
                bag.MessageData.Add((AlarmMode)doorObj.DuressAlarmMode);
                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {

                    resultAction(timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 设置超时未关门报警
        /// </summary>
        public void Msg0xCU5816026Handler(CU5816A doorObj, Action<YKTResultCode> resultAction)
        {

            if (IsConnect)
            {
                // The timeout alarm is packed as one OpenDoorTimeoutInfo holding the on/off
                // status, the timeout in seconds narrowed to ushort and the relay output type.
                OpenDoorTimeoutInfo info = new OpenDoorTimeoutInfo();
                info.Status = doorObj.UseOpenDoorTimeout;
                info.TimeoutSecond = (ushort)doorObj.TimeoutSecond;
                info.RelayOutput = (RelayOutputTypeV2)doorObj.RelayOutputTypeV2;
                MessageBagFC8864 bag = new MessageBagFC8864(71, SN, Password);
                bag.MessageData.Add(info);
                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {

                    resultAction(timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 设置首卡多人开门权限
        /// </summary>
        public void Msg0xCU5816027Handler(CU5816A doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The two first-card modes are sent as separate items, each cast to its own enum,
                // with mode 1 first.
                MessageBagFC8864 bag = new MessageBagFC8864(67, SN, Password);
                bag.MessageData.Add((FirstCardMode1)doorObj.FirstCardMode1);
                bag.MessageData.Add((FirstCardMode2)doorObj.FirstCardMode2);
                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {

                    resultAction(timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取开门密码
        /// </summary>
        public void Msg0xCU5816028Handler(CU5816A device, Action<YKTResultCode, CU5816A> resultAction)
        {
            if (IsConnect)
            {
                // Collects the converted passwords before they are copied into the device's list
                // in addData.
                List<PwdInfo> pwdList = new List<PwdInfo>();
                // The read request carries no payload; the reply holds the whole password set.
                MessageBagFC8864 bag = new MessageBagFC8864(81, SN, Password);
                CmdHandler.SendMessageBag(bag, (comm, mesRnd, mesRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A reply that arrives but reports failure passes its mapped result code
                        // on with the unchanged device.
                        if (mesRnd.Head.IsSucceeded)
                        {
                            // The reply is a list of PwdInfo64. Every password becomes one PwdInfo
                            // that carries the first byte of its Authority.
                            List<PwdInfo64> passPackage = mesRnd.MessageData[0] as List<PwdInfo64>;
                            foreach (var i in passPackage)
                            {
                                    pwdList.Add(new PwdInfo()
                                     {
                                         Authority = i.Authority[0],
                                         Password = i.Password
                                     });
                            }
                            // The device's list is cleared first, so the read replaces the stored
                            // passwords instead of adding to them.
                            device.PasswordList.Clear();
                            // addData reports OK after copying, so on success the callback runs
                            // from there, not from this method.
                            addData(pwdList, device.PasswordList, resultAction);
                            
                        }
                        else
                        {
                            resultAction(mesRnd.Head.ResultCode.ToYKTResultCode(), device);
                        }
                    }
                    else
                    {
                        // The timeout wait for this read is 12000 ms instead of TimeOutMillSec.
                        resultAction(YKTResultCode.Timeout, device);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, device);
            }
        }

        /// <summary>
        /// 把设备读回的开门密码加入密码列表(授权取门位), 然后报告成功
        /// </summary>
        private void addData(List<PwdInfo> pwdList, List<PasswordInfo> passwordList, Action<YKTResultCode, CU5816A> resultAction)
        {
            // Each authority byte is widened to int and each numeric password becomes its decimal
            // text. For example, 123456 becomes "123456".
            pwdList.ForEach(c => passwordList.Add(new PasswordInfo() { Authorize = (int)c.Authority, Password = c.Password.ToString() }));
            // The device passed to the callback is the handler's Device property cast to CU5816A,
            // not the list owner given by the caller.
            resultAction(YKTResultCode.OK, Device as CU5816A);
        }

        /// <summary>
        /// 设置开门密码
        /// </summary>
        public void Msg0xCU5816029Handler(CU5816A devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                List<PwdInfo> pwdInfo = new List<PwdInfo>();
                // Each text password is parsed with uint.Parse. Non-numeric text or a value above
                // 4294967295 throws here, before any command is sent, and resultAction is then not
                // called. Authorize is narrowed to a byte.
                devObj.PasswordList.ForEach(c =>
                {
                    pwdInfo.Add(new PwdInfo()
                    {
                        Authority = (byte)c.Authorize,
                        Password = uint.Parse(c.Password)
                    });
                });
                // Setting takes two commands: bag 80 is sent first, and bag 83 with the full list
                // follows only if bag 80 succeeds.
                MessageBagFC8864 bagRnd = new MessageBagFC8864(80, SN, Password);
                MessageBagFC8864 bagST = new MessageBagFC8864(83, SN, Password);
                bagST.MessageData.Add(pwdInfo);
                // This call blocks the calling thread for up to 5000 ms. A null return is reported
                // as Timeout below.
                MessageBagFC8864 msg = CmdHandler.SendMessageBagWait(bagRnd, 5000, true);
                if (msg != null && msg.Head.IsSucceeded)
                {
                    CmdHandler.SendMessageBag(bagST, (comm, msgRnd, msgRst, timeout, data) =>
                    {

                        resultAction(timeout ? YKTResultCode.Timeout : msgRnd.Head.ResultCode.ToYKTResultCode());
                    }, TimeOutMillSec);
                }
                else
                {
                    // If bag 80 fails, bag 83 is never sent and the first command's result is
                    // reported.
                    resultAction(msg == null ? YKTResultCode.Timeout : msg.Head.ResultCode.ToYKTResultCode());
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 添加开门密码
        /// </summary>
        public void Msg0xCU5816030Handler(CU5816A devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Converted the same way as in the set handler, so a non-numeric password throws
                // before anything is sent.
                List<PwdInfo> pwdInfo = new List<PwdInfo>();
                devObj.PasswordList.ForEach(c =>
                  {
                      pwdInfo.Add(new PwdInfo()
                      {
                          Authority = (byte)c.Authorize,
                          Password = uint.Parse(c.Password)
                      });
                  });
                // Command 84 sends only the passwords in the list and is a single request, unlike
                // the two-step set through 80 and 83.
                MessageBagFC8864 bag = new MessageBagFC8864(84, SN, Password);
                bag.MessageData.Add(pwdInfo);
                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {

                        resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 测试架测试控制板
        /// </summary>
        public void Msg0xCU5816031Handler(DoorAction doorAction, List<byte> doorState, CU5816A devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // A state of 0 means no command was matched. Any DoorAction outside the five
                // listed leaves it at 0 and gets ParamsError without sending anything.
                int state = 0;
                // Maps each test action to its command number: OpenDoor 53, NormallyOpen 55,
                // CloseDoor 56, Lock 57, Unlock 58.
                switch (doorAction)
                {
                    case DoorAction.OpenDoor:
                        state = 53;
                        break;
                    case DoorAction.NormallyOpen:
                        state = 55;
                        break;
                    case DoorAction.CloseDoor:
                        state = 56;
                        break;
                    case DoorAction.Lock:
                        state = 57;
                        break;
                    case DoorAction.Unlock:
                        state = 58;
                        break;
                }
                if (state != 0)
                {
                    MessageBagFC8864 bagStateCmd = new MessageBagFC8864(state, SN, Password);
                    // The caller's doorState bytes are sent unchanged as the payload, whatever the
                    // action.
                    bagStateCmd.MessageData.Add(doorState);
                    CmdHandler.SendMessageBag(bagStateCmd, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                        }
                        else
                        {
                            resultAction(YKTResultCode.Timeout);
                        }
                    }, TimeOutMillSec);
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
        /// 获取授权容量
        /// </summary>
        public void Msg0xCU5816032Handler(Action<YKTResultCode, AuthorizeCapacityInfo> resultAction)
        {
            if (IsConnect)
            {
                // The capacity query has no payload.
                MessageBagFC8864 bag = new MessageBagFC8864(88, SN, Password);
                CmdHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd != null)
                        {
                            // The first reply item is read as AuthorizeCapacityInfo and passed on
                            // together with the mapped result code. If the item is of another
                            // type, the callback receives null.
                            AuthorizeCapacityInfo authorizeCapacityInfo = msgRnd.MessageData[0] as AuthorizeCapacityInfo;
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), authorizeCapacityInfo);
                        }
                        else
                        {
                            resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
    }
}
