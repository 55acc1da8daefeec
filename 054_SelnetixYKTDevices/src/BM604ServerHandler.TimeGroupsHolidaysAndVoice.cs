/*
 * Sends access-controller commands for door-open time intervals, holidays, function parameters,
 * the speech-broadcast switch and alarm triggering, and reports each outcome through a
 * resultAction callback. Every method first checks IsConnect, and when it is false reports
 * DeviceOffline at once, with a null or zero payload where the callback has one. When connected, a
 * method builds a MessageBagBM from a command code, SN and Password, adds any payload to
 * MessageData, and sends it through CmdHandler. Most replies arrive in an asynchronous callback,
 * and the reply head's ResultCode is turned into a YKTResultCode by ResultCodeConverter.
 * Multi-frame reads either collect frames until an end frame or hand each frame to the caller, and
 * the function-parameter write instead blocks on five sends in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.BM.Protocol;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// BM门禁控制器服务器处理类
    /// </summary>
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        #region 0xBL804010协议处理(开门时段信息)
        /// <summary>
        /// 0xBL804010协议处理
        /// </summary>
        /// <param name="group">分组号</param>
        /// <param name="openDoorTimeIntervalList">开门时段配置</param>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804010Handler(TimeIntervalGroup group, List<TimeIntervalInfoV2> openDoorTimeIntervalList, Action<YKTResultCode> resultAction)
        {
            // When offline, no message is built and resultAction runs at once on the calling
            // thread with DeviceOffline.
            if (IsConnect)
            {
                // The payload is the group number, cast to a single byte, followed by the whole
                // interval list as one data item.
                MessageBagBM realmsg = new MessageBagBM(0x77, SN, Password);
                realmsg.MessageData.Add((byte)group);
                realmsg.MessageData.Add(openDoorTimeIntervalList);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    // A missing reply is reported as Timeout, and the return keeps the code below
                    // from reading Head on a null message.
                    if (msgRnd == null)
                    {
                        resultAction(YKTResultCode.Timeout);
                        return;
                    }
                    // An error code is only logged here. The converted code is still passed on, so
                    // the caller receives the failure as well.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("上传开门时段信息失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 0xBL804010协议处理
        /// </summary>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804010Handler(Action<YKTResultCode, Dictionary<Int32, List<TimeIntervalInfoV2>>> resultAction)
        {
            if (IsConnect)
            {
                // The dictionary is created once, outside the callback, and captured by it. It
                // therefore collects groups from every frame of the reply until the end frame
                // hands it over.
                Dictionary<Int32, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic = new Dictionary<Int32, List<TimeIntervalInfoV2>>();
                MessageBagBM realmsg = new MessageBagBM(0x76, SN, Password);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, Object data)
                {
                    // The callback handles one frame per call, so it runs once for each frame the
                    // device returns.
                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x1075:
                                // The first data item is unboxed as UInt16, which throws if the
                                // boxed value has any other type. It is then widened to the Int32
                                // group key.
                                Int32 dTmp = (UInt16)msgRnd.MessageData[0];
                                List<TimeIntervalInfoV2> infoTmp = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
                                // If a group number arrives again, the list from its first frame
                                // is kept and the later one is dropped.
                                if (!openDoorTimeIntervalDic.ContainsKey(dTmp))
                                {
                                    openDoorTimeIntervalDic.Add(dTmp, infoTmp);
                                }
                                break;

                            // Frames with any other message ID fall through the switch and are
                            // ignored without a callback.
                            case 0x1076: //读取结束帧 
                                resultAction(YKTResultCode.OK, openDoorTimeIntervalDic);
                                break;
                        }
                    }
                    else
                    {
                        // An empty or missing frame reports MsgError with a null dictionary. Any
                        // frames that come after it can still call resultAction again.
                        resultAction(YKTResultCode.MsgError, null);
                    }
                }, 10000);
            }
            else
            {
                // Offline returns a null dictionary rather than an empty one.
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// BL-804010命令写入指定开始时间、结束时间的参数设置
        /// </summary>
        /// <param name="openDoorTimeIntervalDic"></param>
        /// <param name="resultAction"></param>
        public override void Msg0xBL804010Handler(Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic, Action<Dictionary<TimeIntervalGroup, YKTResultCode>> resultAction)
        {
            if (IsConnect)
            {
                // Collects one result code per group, keyed by the group the caller passed in.
                Dictionary<TimeIntervalGroup, YKTResultCode> dic = new Dictionary<TimeIntervalGroup, YKTResultCode>();
                // The pairs are copied into a list so they can be walked one item at a time by the
                // asynchronous loop.
                List<KeyValuePair<TimeIntervalGroup, List<TimeIntervalInfoV2>>> list = openDoorTimeIntervalDic.ToList();
                Int32 i = 1;
                // Each item's delegate calls nextAction only from inside the single-group reply
                // callback. Groups are therefore written one after another, never in parallel.
                CommFunction.AsynForeachList(list, delegate(KeyValuePair<TimeIntervalGroup, List<TimeIntervalInfoV2>> item, Action nextAction)
                {
                    // Reuses the single-group overload, so each group gets its own 0x77 command,
                    // its own 12000 wait and its own IsConnect check. If the link drops partway
                    // through, the remaining groups record DeviceOffline.
                    Msg0xBL804010Handler(item.Key, item.Value, delegate(YKTResultCode resultCode)
                        {
                            // Add cannot meet a duplicate here because the keys come from the
                            // source dictionary.
                            dic.Add(item.Key, resultCode);
                            i++;
                            nextAction();
                        });
                }, delegate()
                    {
                        // Passed as the completion delegate. It reports the per-group dictionary
                        // in one call.
                        resultAction(dic);
                    });
            }
            else
            {
                // Offline reports null instead of a per-group dictionary, so callers must check
                // for null before reading results.
                resultAction(null);
            }
        }
        #endregion

        #region 0xBL804011协议处理（节假日）
        /// <summary>
        /// 0xBL804011协议处理（添加节假日）
        /// </summary>
        /// <param name="holidayList">节假日列表</param>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804011Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The whole holiday list travels as a single data item.
                MessageBagBM realmsg = new MessageBagBM(0x6D, SN, Password);
                realmsg.MessageData.Add(holidayList);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    if (msgRnd == null)
                    {
                        resultAction(YKTResultCode.Timeout);
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("添加节假日失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 0xBL804011协议处理
        /// </summary>
        /// <param name="resultAction">处理结果</param>

        public override void Msg0xBL804011Handler(Action<YKTResultCode, UInt16, UInt16> resultAction)
        {
            if (IsConnect)
            {
                // No payload is sent. On success, the reply's first two data items are read as
                // UInt16 counts.
                MessageBagBM realmsg = new MessageBagBM(0x69, SN, Password);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    // Both counts stay 0 when the device returns an error code, so zeros on an
                    // error result do not mean an empty device.
                    UInt16 holidayCount = 0;
                    UInt16 cardSum = 0;
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("添加节假日失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    else
                    {
                        // The unboxing casts throw if either data item is not a boxed UInt16.
                        holidayCount = (UInt16)msgRnd.MessageData[0];
                        cardSum = (UInt16)msgRnd.MessageData[1];
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), holidayCount, cardSum);
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, 0, 0);
            }
        }
        /// <summary>
        /// 0xBL804012协议处理（删除节假日）
        /// </summary>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804012Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Deletes only the listed holidays, sent as one data item, in contrast with the
                // delete-all overload further down.
                MessageBagBM realmsg = new MessageBagBM(0x6E, SN, Password);
                realmsg.MessageData.Add(holidayList);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("删除节假日失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 0xBL804012协议处理（读取节假日）
        /// </summary>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804012Handler(Action<YKTResultCode, List<HolidayInfo>, Boolean> resultAction)
        {
            if (IsConnect)
            {
                // The reply can span several frames, and resultAction is invoked once per frame
                // instead of collecting the frames here.
                MessageBagBM realmsg = new MessageBagBM(0x6B, SN, Password);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    if (msgRnd.Head.IsSucceeded)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            // An info frame passes its holiday list with a false flag, meaning
                            // more frames may follow. The caller has to gather these lists itself.
                            case 0x106B:  //信息帧
                                List<HolidayInfo> infoTmp = null;
                                // The list is read only when there are at least two data items.
                                // Otherwise, or when the item is not a List<HolidayInfo>, null is
                                // passed.
                                if (msgRnd.MessageData.Count > 1)
                                {
                                    infoTmp = msgRnd.MessageData[1] as List<HolidayInfo>;
                                }
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), infoTmp, false);
                                break;
                            // The end frame reports an empty list with a true flag, which tells
                            // the caller that reading is complete.
                            case 0x106C: //读取结束帧 
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), new List<HolidayInfo>(), true);
                                break;
                        }
                    }
                    else
                    {
                        // A failed reply reports null with the flag set to true, so a caller
                        // waiting for the end can stop.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, true);
                    }
                }, 12000);
            }
            else
            {
                // Offline reports false as the flag, unlike the failure branch above.
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 0xBL804012协议处理(删除所有节假日)
        /// </summary>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804012Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Deletes every holiday. The command carries no payload.
                MessageBagBM realmsg = new MessageBagBM(0x6A, SN, Password);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    // A missing reply maps to Timeout and any reply maps to its converted code. No
                    // error is logged in either case.
                    resultAction(msgRnd == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region 0xBL804013协议处理（功能参数）
        /// <summary>
        /// 0xBL804013协议处理（功能参数）
        /// </summary>
        /// <param name="keyboardInfo">键盘信息</param>
        /// <param name="interlockInfo">互锁信息</param>
        /// <param name="perCountInfo">人数统计信息</param>
        /// <param name="mainInfo">主机信息</param>
        /// <param name="soundInfo">读卡提示音</param>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804013Handler(KeyboardInfo keyboardInfo, InterlockingInfo interlockInfo, PersonnelCountInfo perCountInfo,
            MainEngineInfo mainInfo, ReadCardSoundInfo soundInfo, Action<Dictionary<Int32, YKTResultCode>> resultAction)
        {
            // Every setting starts as MsgError and is overwritten only when its reply arrives. A
            // setting whose wait returns null keeps MsgError, so the caller can tell which of the
            // five got no answer.
            Dictionary<Int32, YKTResultCode> resultDic = new Dictionary<Int32, YKTResultCode>();
            // The keys are the five command codes sent below, so each entry matches one setting's
            // command.
            resultDic.Add(0x0A, YKTResultCode.MsgError);
            resultDic.Add(0x0C, YKTResultCode.MsgError);
            resultDic.Add(0x1C, YKTResultCode.MsgError);
            resultDic.Add(0x1E, YKTResultCode.MsgError);
            resultDic.Add(0x24, YKTResultCode.MsgError);
            if (IsConnect)
            {
                // Each setting goes out as its own command with a single data item, and the
                // replies are matched back by key.
                MessageBagBM msgKprd = new MessageBagBM(0x0A, SN, Password);
                msgKprd.MessageData.Add(keyboardInfo);

                MessageBagBM msgInr = new MessageBagBM(0x0C, SN, Password);
                msgInr.MessageData.Add(interlockInfo);

                MessageBagBM msgPer = new MessageBagBM(0x1C, SN, Password);
                msgPer.MessageData.Add(perCountInfo);

                MessageBagBM msgMain = new MessageBagBM(0x1E, SN, Password);
                msgMain.MessageData.Add(mainInfo);

                MessageBagBM msgRead = new MessageBagBM(0x24, SN, Password);
                msgRead.MessageData.Add(soundInfo);

                // SendMessageBagWait blocks the calling thread, and the five sends run strictly in
                // sequence. With up to 5000 ms each, the total wait can reach about 25 seconds
                // before resultAction runs on that same thread.
                MessageBagBM msgRstKyprd = CmdHandler.SendMessageBagWait(msgKprd, 5000, true);
                MessageBagBM msgRstInr = CmdHandler.SendMessageBagWait(msgInr, 5000, true);
                MessageBagBM msgRstPer = CmdHandler.SendMessageBagWait(msgPer, 5000, true);
                MessageBagBM msgRstMain = CmdHandler.SendMessageBagWait(msgMain, 5000, true);
                MessageBagBM msgRstRead = CmdHandler.SendMessageBagWait(msgRead, 5000, true);

                // A null reply leaves the MsgError preset in place for that key.
                if (msgRstKyprd != null)
                {
                    resultDic[0x0A] = ResultCodeConverter.ToYKTResultCode(msgRstKyprd.Head.ResultCode);
                }
                if (msgRstInr != null)
                {
                    resultDic[0x0C] = ResultCodeConverter.ToYKTResultCode(msgRstInr.Head.ResultCode);
                }
                if (msgRstPer != null)
                {
                    resultDic[0x1C] = ResultCodeConverter.ToYKTResultCode(msgRstPer.Head.ResultCode);
                }
                if (msgRstMain != null)
                {
                    resultDic[0x1E] = ResultCodeConverter.ToYKTResultCode(msgRstMain.Head.ResultCode);
                }
                if (msgRstRead != null)
                {
                    resultDic[0x24] = ResultCodeConverter.ToYKTResultCode(msgRstRead.Head.ResultCode);
                }
                // All five results are reported together in a single call, whatever mix of replies
                // and missing replies occurred.
                resultAction(resultDic);
            }
            else
            {
                // When offline, null is reported even though the preset dictionary was already
                // built.
                resultAction(null);
            }
        }
        #endregion

        #region 0xBL804014协议处理（语音播报开关）
        /// <summary>
        /// Writes the speech-broadcast switch setting with command 0x14. An error code is logged,
        /// and the converted code is passed on either way.
        /// </summary>
        public override void Msg0xBL804014Handler(SpeechSoundSwitchInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM realmsg = new MessageBagBM(0x14, SN, Password);
                realmsg.MessageData.Add(info);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("设备语音播报开关失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the speech-broadcast switch with command 0x15. On an error code the info is null;
        /// otherwise it comes from the first data item.
        /// </summary>
        public override void Msg0xBL804014Handler(Action<YKTResultCode, SpeechSoundSwitchInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM realmsg = new MessageBagBM(0x15, SN, Password);
                CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(String.Format("读取设备语音播报开关失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                    }
                    else
                    {
                        // The as cast yields null instead of throwing when the first data item is
                        // some other type.
                        SpeechSoundSwitchInfo info = msgRnd.MessageData[0] as SpeechSoundSwitchInfo;
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), info);
                    }
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region 0xBL804015协议处理(触发报警)
        /// <summary>
        /// 0xBL804015协议处理(触发报警)
        /// </summary>
        /// <param name="deviceAlarmType">报警类型</param>
        /// <param name="resultAction">处理结果</param>
        public override void Msg0xBL804015Handler(DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM realmsg = null;
                // Only BanditAlarm and FireFighting map to a command. Any other alarm type sends nothing and is
                // reported as MsgError without contacting the device.
                switch (deviceAlarmType)
                {
                    case DeviceAlarmType.BanditAlarm:
                        // BanditAlarm and FireFighting each map to their own command code, and
                        // neither command carries a payload.
                        realmsg = new MessageBagBM(0x2B, SN, Password);
                        break;
                    case DeviceAlarmType.FireFighting:
                        realmsg = new MessageBagBM(0x2E, SN, Password);
                        break;
                    default:
                        break;
                }
                // realmsg is null only when the default branch was taken.
                if (realmsg != null)
                {

                    CmdHandler.SendMessageBag(realmsg, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, Object userData)
                    {
                        if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        {
                            Log.WriteLog(String.Format("触发报警失败 原因：{0}", Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                        }
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }, 12000);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion
    }
}
