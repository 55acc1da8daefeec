/*
 * Sets one door's open-validity mode on a connected device and gathers a device-and-door overview.
 * All work is done by exchanging MessageBagBM messages through CmdHandler, and results come back
 * through callbacks rather than return values. The mode setter chains its steps: a call to
 * Msg0xBL804029Handler, then one or two raw messages, then, for two of the modes, a further
 * handler. Each step starts only from the previous step's success callback, so the first failure
 * ends the chain and is the code reported. The overview runs nine blocking queries, then an
 * asynchronous one whose replies fill a per-door dictionary and finally comDevice, before the
 * device and each door are refreshed in turn. All three methods report DeviceOffline at once and
 * send nothing when IsConnect is false.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        #region 设置命令

        /// <summary>
        /// Reports a single outcome through resultAction: either the code of the last step in the
        /// chain for the door's mode, or the first failure along the way.
        /// </summary>
        public virtual void Msg0xBL804073Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {

            if (IsConnect)
            {
                #region 报文

                // Command 138 carries the door number taken from Tag, the open-valid mode and the
                // two brush-card counts. It is built up front but sent only in the AAndBValid and
                // FixedValid branches.
                MessageBagBM m_MsgBag0x008A = new MessageBagBM(138, SN, Password);
                m_MsgBag0x008A.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x008A.MessageData.Add((OpenDoorValidMode)doorObj.OpenDoorValidMode);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToA);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToB);


                // Command 104 carries the door number, the brush-card mode and the FQHCheck
                // setting. Each of the three mode branches sends it, but only after its earlier
                // steps succeed.
                MessageBagBM m_MsgBag0x0068 = new MessageBagBM(104, SN, Password);
                m_MsgBag0x0068.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x0068.MessageData.Add((BrushCardMode)doorObj.BrushCardMode);
                m_MsgBag0x0068.MessageData.Add((FQHCheck)doorObj.FQHCheck);

                #endregion 报文

                //开门模式(读卡器有效,按钮有效,两者结合)
                switch ((OpenDoorValidMode)doorObj.OpenDoorValidMode)
                {
                    // Enabled chain: the Msg0xBL804029Handler step, then command 104 (command 138
                    // is never sent here), then Msg0xBL804037Handler, whose code is passed on
                    // unchanged.
                    case OpenDoorValidMode.Enabled:
                        Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x0068, (comm3, msgRnd3, msgRst3, timeout3, data3) =>
                                {
                                    // A null reply counts as a failure and is reported as Timeout.
                                    // A reply whose converted head code is not OK is reported with
                                    // that code, and the chain stops here.
                                    if (msgRnd3 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd3.Head.ResultCode)))
                                    {
                                        Msg0xBL804037Handler(doorObj, resultCode4 => { resultAction(resultCode4); });
                                    }
                                    else
                                    {
                                        resultAction(msgRnd3 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd3.Head.ResultCode));
                                    }
                                }, 12000);
                            }
                            else
                            {
                                // When the first handler fails, its code is passed on unchanged
                                // and neither message is sent.
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // AAndBValid runs the longest chain: the Msg0xBL804029Handler step, command
                    // 138, command 104, then Msg0xBL804071Handler, whose code becomes the final
                    // result.
                    case OpenDoorValidMode.AAndBValid:
                        Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x008A, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                                {
                                    // Command 104 goes out only after command 138 is acknowledged
                                    // with an OK code, so the device receives the two in that
                                    // order.
                                    if (msgRnd2 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                    {
                                        CmdHandler.SendMessageBag(m_MsgBag0x0068, (comm3, msgRnd3, msgRst3, timeout3, data3) =>
                                        {
                                            if (msgRnd3 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd3.Head.ResultCode)))
                                            {
                                                Msg0xBL804071Handler(doorObj, resultCode4 => { resultAction(resultCode4); });
                                            }
                                            else
                                            {
                                                resultAction(msgRnd3 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd3.Head.ResultCode));
                                            }
                                        }, 12000);
                                    }
                                    else
                                    {
                                        resultAction(msgRnd2 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                    }
                                }, 12000);
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // FixedValid sends the same two commands as AAndBValid. It finishes with
                    // command 104's own outcome instead of calling a further handler.
                    case OpenDoorValidMode.FixedValid:
                        Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x008A, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                                {
                                    if (msgRnd2 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                    {
                                        CmdHandler.SendMessageBag(m_MsgBag0x0068, (comm3, msgRnd3, msgRst3, timeout3, data3) =>
                                        {
                                            // Unlike the other branches, this one reports any
                                            // non-null reply's converted code directly, OK or not.
                                            // A missing reply gives Timeout.
                                            resultAction(msgRnd3 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd3.Head.ResultCode));
                                        }, 12000);
                                    }
                                    else
                                    {
                                        resultAction(msgRnd2 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                    }
                                }, 12000);
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // Any other mode value sends nothing and reports Unkown.
                    default:
                        resultAction(YKTResultCode.Unkown);
                        break;
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }


        /// <summary>
        /// 修改自定义短语序号
        /// </summary>
        public virtual void Msg0xBL804074Handler(Action<YKTResultCode> resultAction)
        {
            // Command 52 is sent with no data. The outcome depends on the callback's timeout flag,
            // not on a null check of the reply: when the flag is false, the reply's head result
            // code is converted and reported.
            if (IsConnect)
            {
                MessageBagBM m_MsgBag0x0034 = new MessageBagBM(52, SN, Password);
                CmdHandler.SendMessageBag(m_MsgBag0x0034, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        // A timed-out exchange is reported as Timeout without reading the reply.
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion
        #region 查询命令
        /// <summary>
        /// 1.2.4.概要信息
        /// </summary>
        public virtual void Msg0xBL804075Handler(BHCommDevice comDevice, List<BHCommDoor> doorList, Action<YKTResultCode, BHCommDevice, List<BHCommDoor>> resultAction)
        {
            // Fills comDevice from the device's replies, then refreshes the device and every door
            // in doorList. The caller receives the result code together with the device object and
            // the same doorList instance.
            if (IsConnect)
            {
                // These defaults stand whenever a query gets no reply or an empty one: an empty
                // version string, all flags false and m_AllFunctionInfo null.
                string mainFirmwareVersion = string.Empty;
                bool isCardExpire = false;
                bool isMonitor = false;
                bool blacklistAlarm = false;
                bool isSurvey = false;
                bool is485 = false;
                bool fireState = false;
                bool smogState = false;

                AllFunctionInfo m_AllFunctionInfo = null;
                // Keyed by door number and filled by the per-door replies to the holiday query.
                // The lambda below captures it, so it keeps accumulating across callbacks after
                // this method has returned, and it is read when the closing reply arrives.
                Dictionary<int, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic = new Dictionary<int, List<TimeIntervalInfoV2>>();
                #region 报文
                // Each of these bags is a bare query identified only by its command number; none
                // carries data of its own.
                MessageBagBM m_AllFunctionInfoMsgBag = new MessageBagBM(7, SN, Password);

                MessageBagBM m_MainFirmwareVersionMsgBag = new MessageBagBM(5, SN, Password);//主程序版本

                MessageBagBM m_IsCardExpireMsgBag = new MessageBagBM(35, SN, Password);  //卡有效期到期提示

                MessageBagBM m_MonitorMsgBag = new MessageBagBM(42, SN, Password);//监控

                MessageBagBM m_IsSurveyMsgBag = new MessageBagBM(149, SN, Password);

                MessageBagBM m_Is485MsgBag = new MessageBagBM(151, SN, Password);

                MessageBagBM m_FireStateMsgBag = new MessageBagBM(153, SN, Password);

                MessageBagBM m_BlacklistAlarmMsgBag = new MessageBagBM(45, SN, Password);

                MessageBagBM m_SmogStateMsgBag = new MessageBagBM(48, SN, Password);//烟雾报警状态

                MessageBagBM m_HolidayInfoMsgBag = new MessageBagBM(118, SN, Password);

                #endregion 报文

                //所有功能配置
                MessageBagBM m_AllFunctionInfoMessageBox = CmdHandler.SendMessageBagWait(m_AllFunctionInfoMsgBag, 5000, true);
                //主程序版本
                MessageBagBM m_MainFirmwareVersionMessageBox = CmdHandler.SendMessageBagWait(m_MainFirmwareVersionMsgBag, 5000, true);
                //卡有效期到期提示
                MessageBagBM m_IsCardExpireMessageBox = CmdHandler.SendMessageBagWait(m_IsCardExpireMsgBag, 5000, true);
                //监控功能
                MessageBagBM m_MonitorMessageBox = CmdHandler.SendMessageBagWait(m_MonitorMsgBag, 5000, true);
                // The nine queries run one after another on the calling thread, each waiting up to
                // 5000 for its reply. An unresponsive device can therefore hold this method for
                // nine such waits before the holiday query is even sent.
                MessageBagBM m_IsSurveyMessageBox = CmdHandler.SendMessageBagWait(m_IsSurveyMsgBag, 5000, true);
                MessageBagBM m_Is485MessageBox = CmdHandler.SendMessageBagWait(m_Is485MsgBag, 5000, true);
                MessageBagBM m_FireStateMessageBox = CmdHandler.SendMessageBagWait(m_FireStateMsgBag, 5000, true);
                MessageBagBM m_BlacklistAlarmMessageBox = CmdHandler.SendMessageBagWait(m_BlacklistAlarmMsgBag, 5000, true);
                //烟雾报警
                MessageBagBM m_SmogStateMessageBox = CmdHandler.SendMessageBagWait(m_SmogStateMsgBag, 5000, true);

                #region 解析数据

                // Only the first data item of each reply is used, and only if a reply came back
                // with at least one item. m_AllFunctionInfo is read with as, so an item of another
                // type leaves it null. The other fields use direct casts, which expect the item to
                // already be a string or a bool.
                if (m_AllFunctionInfoMessageBox != null && m_AllFunctionInfoMessageBox.MessageData.Count > 0)
                {
                    m_AllFunctionInfo = m_AllFunctionInfoMessageBox.MessageData[0] as AllFunctionInfo;
                }
                if (m_MainFirmwareVersionMessageBox != null && m_MainFirmwareVersionMessageBox.MessageData.Count > 0)
                {
                    mainFirmwareVersion = (string)m_MainFirmwareVersionMessageBox.MessageData[0];
                }
                if (m_IsCardExpireMessageBox != null && m_IsCardExpireMessageBox.MessageData.Count > 0)
                {
                    isCardExpire = (bool)m_IsCardExpireMessageBox.MessageData[0];
                }
                if (m_MonitorMessageBox != null && m_MonitorMessageBox.MessageData.Count > 0)
                {
                    isMonitor = (bool)m_MonitorMessageBox.MessageData[0];
                }
                if (m_IsSurveyMessageBox != null && m_IsSurveyMessageBox.MessageData.Count > 0)
                {
                    blacklistAlarm = (bool)m_IsSurveyMessageBox.MessageData[0];
                }
                if (m_Is485MessageBox != null && m_Is485MessageBox.MessageData.Count > 0)
                {
                    isSurvey = (bool)m_Is485MessageBox.MessageData[0];
                }
                if (m_FireStateMessageBox != null && m_FireStateMessageBox.MessageData.Count > 0)
                {
                    is485 = (bool)m_FireStateMessageBox.MessageData[0];
                }
                if (m_BlacklistAlarmMessageBox != null && m_BlacklistAlarmMessageBox.MessageData.Count > 0)
                {
                    fireState = (bool)m_BlacklistAlarmMessageBox.MessageData[0];
                }
                if (m_SmogStateMessageBox != null && m_SmogStateMessageBox.MessageData.Count > 0)
                {
                    smogState = (bool)m_SmogStateMessageBox.MessageData[0];
                }
                #endregion 解析数据
                // The holiday query (command 118) is asynchronous with a 15000 wait. Its one
                // callback serves both the per-door interval replies and a closing reply, telling
                // them apart by the reply's message ID.
                CmdHandler.SendMessageBag(m_HolidayInfoMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // A null reply, or one with no data items, ends the whole overview with
                    // Unkown, and comDevice is left without the all-functions fields.
                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                    {

                        int msgId = msgRnd.Head.MsgID;
                        switch (msgId)
                        {
                            // Per-door reply: item 0 is the door number, unboxed as ushort and
                            // widened to int, and item 1 is that door's interval list. If the same
                            // door arrives twice, the first list is kept and later ones are
                            // dropped.
                            case 0x1075:
                                {
                                    int door = (ushort)msgRnd.MessageData[0];
                                    List<TimeIntervalInfoV2> openDoorTimeIntervalList = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
                                    if (!openDoorTimeIntervalDic.ContainsKey(door))
                                    {
                                        openDoorTimeIntervalDic.Add(door, openDoorTimeIntervalList);
                                    }
                                }
                                break;
                            // Closing reply: copies the collected flags and the all-functions data
                            // into comDevice, converts the stored intervals, then hands off to
                            // Msg0xBL804051Handler. Message IDs other than these two fall through
                            // the switch and do nothing.
                            case 0x1076:
                                {
                                    // Without the all-functions data, nothing is copied into
                                    // comDevice. The break leaves the switch, so no refresh
                                    // follows.
                                    if (m_AllFunctionInfo == null)
                                    {
                                        resultAction(YKTResultCode.Unkown, comDevice, doorList);
                                        break;
                                    }
                                    // These flags come from the individual queries. Most of them
                                    // are assigned again below with the same values.
                                    comDevice.UseCardBecomeDueRemind = isCardExpire;
                                    comDevice.UseMonitor = isMonitor;
                                    comDevice.UseBlackListAlarm = blacklistAlarm;
                                    comDevice.UseAntiDetection = isSurvey;
                                    comDevice.UseChecked485 = is485;
                                    comDevice.UseFireFightingAlarm = fireState; //烟感
                                    comDevice.UseSmogAlarm = smogState;  //烟雾
                                    // m_AllFunctionInfo is null when the all-functions query got
                                    // no usable reply; that case ends above with code 65551.
                                    comDevice.SaveRecordMode = (int)m_AllFunctionInfo.RecordMode;//存储记录模式
                                    comDevice.FQHMode = (int)m_AllFunctionInfo.FQH;//防回潮
                                    comDevice.ReadCardTimeIntervalSecond = (int)m_AllFunctionInfo.ReadCardIntervalSecond;
                                    comDevice.UseReadCardValidata = (int)m_AllFunctionInfo.ReadCardValidata;  //读卡器校验方式
                                    comDevice.UseMainBoardBuzzer = m_AllFunctionInfo.MainBoardBuzzer;
                                    // This overwrites the value set from isCardExpire above, so
                                    // comDevice keeps the all-functions setting, not the separate
                                    // query's answer.
                                    comDevice.UseCardBecomeDueRemind = m_AllFunctionInfo.CardBecomeDueRemind;
                                    comDevice.UseMonitor = isMonitor;
                                    comDevice.UseBlackListAlarm = blacklistAlarm;
                                    comDevice.UseAntiDetection = isSurvey;
                                    comDevice.UseChecked485 = is485;
                                    comDevice.UseFireFightingAlarm = fireState; //烟感
                                    comDevice.CurrentFireFightingAlarmType = (int)m_AllFunctionInfo.FireFightingAlarm;//烟感方式
                                    comDevice.UseSmogAlarm = smogState;  //烟雾
                                    comDevice.CurrentSmogAlarmType = (int)m_AllFunctionInfo.SmogAlarm;//烟雾方式
                                    comDevice.KeyboardHead = (int)m_AllFunctionInfo.KeyboardHead.Head;//键盘类型
                                    // comDevice.Interlock must already hold at least four
                                    // elements. Indexes 0 to 3 receive the four door lock values
                                    // in order.
                                    comDevice.Interlock[0] = m_AllFunctionInfo.LockInfo.DoorLock1;//互锁1
                                    comDevice.Interlock[1] = m_AllFunctionInfo.LockInfo.DoorLock2;//互锁2
                                    comDevice.Interlock[2] = m_AllFunctionInfo.LockInfo.DoorLock3;//互锁3
                                    comDevice.Interlock[3] = m_AllFunctionInfo.LockInfo.DoorLock4;//互锁4 
                                    comDevice.TotalCountLimit = m_AllFunctionInfo.PersonnelLimit.TotalCountUpperLimit;//总人数 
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

                                    //门开放时间信息
                                    TimeSpan mStartTime = new TimeSpan(0, 0, 0);

                                    foreach (KeyValuePair<int, List<TimeIntervalInfoV2>> kvp in openDoorTimeIntervalDic)
                                    {
                                        // The week and slot counters restart at 1 for each door.
                                        // Each door's list is read as consecutive groups of eight
                                        // slots, one group per week value.
                                        int mWeek = 1;//周几
                                        int mOrder = 1;//第几段
                                        if (kvp.Value.Count > 0)
                                        {
                                            foreach (TimeIntervalInfoV2 openDoorTimeInteval in kvp.Value)
                                            {


                                                // Skipped slots still advance the counters below, so
                                                // each kept interval's week and order always match
                                                // its position in the list.
                                                if ((openDoorTimeInteval.StartTime != mStartTime) || (openDoorTimeInteval.EndTime != mStartTime))
                                                {
                                                    BLOpenDoorTimeInterval mOpenDoorTimeInterval = new BLOpenDoorTimeInterval();
                                                    mOpenDoorTimeInterval.StartTime = openDoorTimeInteval.StartTime;
                                                    mOpenDoorTimeInterval.EndTime = openDoorTimeInteval.EndTime;
                                                    mOpenDoorTimeInterval.Week = mWeek;
                                                    mOpenDoorTimeInterval.Order = mOrder;
                                                    // Intervals are appended to whatever comDevice
                                                    // already holds for that door; nothing is cleared
                                                    // first, so calling this again on the same object
                                                    // adds the entries again.
                                                    if (!comDevice.OpenDoorTimeIntervalList.ContainsKey(kvp.Key))
                                                    {
                                                        comDevice.OpenDoorTimeIntervalList.Add(kvp.Key, new List<BLOpenDoorTimeInterval>() { mOpenDoorTimeInterval });
                                                    }
                                                    else
                                                    {
                                                        comDevice.OpenDoorTimeIntervalList[kvp.Key].Add(mOpenDoorTimeInterval);
                                                    }
                                                }
                                                // Example: items 1 to 8 get week 1 with orders 1 to
                                                // 8. After the eighth, mOrder reaches 9 and wraps,
                                                // so item 9 gets week 2, order 1 and item 10 gets
                                                // week 2, order 2.
                                                mOrder++;
                                                if (mOrder > 8)
                                                {
                                                    mWeek++;
                                                    mOrder = 1;
                                                }
                                            }
                                        }
                                    }
                                    // The doors are refreshed only if this device handler
                                    // succeeds. On failure its code is reported with the original
                                    // comDevice rather than the handler's device object.
                                    Msg0xBL804051Handler(comDevice, (resultCode, newDevice) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode))
                                        {
                                            // Doors are handled one at a time, and each call to
                                            // nextAction moves on to the next door. The per-door
                                            // result code is ignored, so a failing door neither
                                            // stops the loop nor changes the final result.
                                            CommFunction.AsynForeachList<BHCommDoor>(doorList, (item, nextAction) =>
                                            {
                                                Msg0xBL804076Handler(item, (resultCode2, newDoor) =>
                                                {
                                                    nextAction();
                                                });
                                            }, () =>
                                            {
                                                // The literal 0 is passed as the result code
                                                // whatever the door calls returned. The device
                                                // object is the one returned by
                                                // Msg0xBL804051Handler, and doorList is the caller's
                                                // list, whose items the door handler received.
                                                resultAction(0, newDevice, doorList);
                                            });
                                        }
                                        else
                                        {
                                            resultAction(resultCode, comDevice, doorList);
                                        }
                                    });
                                }
                                break;
                        }

                    }
                    else
                    {
                        resultAction(YKTResultCode.Unkown, comDevice, doorList);
                    }
                }, 15000);
            }
            else
            {
                // Nothing is sent while disconnected; comDevice and doorList go back untouched.
                resultAction(YKTResultCode.DeviceOffline, comDevice, doorList);
            }
        }

        #endregion
    }
}
