/*
 * Sends BM protocol parameter, alarm, open-door time period and holiday commands to a BH804 device
 * and reports each outcome through a callback supplied by the caller. The parameter and alarm
 * methods build one message per setting and send them one after another, each with a blocking 5000
 * ms wait, then map each reply's result code into a dictionary keyed by command byte. The time
 * period and holiday methods send a single message and answer from its response callback. Every
 * method checks IsConnect first and, when it is false, calls back at once without sending. All
 * messages carry the handler's SN and Password, and the dictionary overload of the time period
 * write chains the single-group write once per group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Protocol;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// BH804设备操作辅助类
    /// </summary>
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 0xBL804008--读取参数
        /// </summary>
        /// <param name="m_SaveRecordMode">存盘方式</param>
        /// <param name="m_FQHMode">防尾随</param>
        /// <param name="readCardIntervalSec">读卡间隔</param>
        /// <param name="readCardValidata">刷卡数据校验</param>
        /// <param name="mainBoardBuzzer">使用主板蜂鸣器鸣叫</param>
        /// <param name="isCardExpire">卡片到期提醒</param>
        /// <param name="isMonitor">监控系统</param>
        /// <param name="blacklistAlarm">黑名单报警</param>
        /// <param name="isSurvey">巡更信息上传</param>
        /// <param name="is485">485校验和</param>
        /// <param name="resultAction">读取结果回调</param>
        public virtual void Msg0xBL804008Handler(SaveRecordMode m_SaveRecordMode, FQHMode m_FQHMode, UInt16 readCardIntervalSec, ReadCardDataValidataMode readCardValidata, Boolean mainBoardBuzzer, Boolean isCardExpire, Boolean isMonitor, Boolean blacklistAlarm, Boolean isSurvey, Boolean is485, Action<Dictionary<Int32, YKTResultCode>> resultAction)
        {
            // Every command key starts as Timeout, so a command that gets no reply keeps
            // that code. When the device is not connected, the callback receives all ten keys
            // still marked as timeout.
            var resultDic = new Dictionary<Int32, YKTResultCode>();
            resultDic.Add(0x08, YKTResultCode.Timeout);
            resultDic.Add(0x20, YKTResultCode.Timeout);
            resultDic.Add(0x4D, YKTResultCode.Timeout);
            resultDic.Add(0x16, YKTResultCode.Timeout);
            resultDic.Add(0x18, YKTResultCode.Timeout);
            resultDic.Add(0x22, YKTResultCode.Timeout);
            resultDic.Add(0x26, YKTResultCode.Timeout);
            resultDic.Add(0x94, YKTResultCode.Timeout);
            resultDic.Add(0x96, YKTResultCode.Timeout);
            resultDic.Add(0x98, YKTResultCode.Timeout);
            // IsConnect is read once, before all ten sends, and is not checked again between them.
            if (IsConnect)
            {
                // Each message takes the command byte, SN and Password, and carries its setting as
                // the only data item.
                var readSaveMode = new MessageBagBM(0x08, SN, Password);
                readSaveMode.MessageData.Add(m_SaveRecordMode);

                var readFQHMode = new MessageBagBM(0x20, SN, Password);
                readFQHMode.MessageData.Add(m_FQHMode);

                var readCardInt = new MessageBagBM(0x12, SN, Password);
                readCardInt.MessageData.Add(readCardIntervalSec);

                var readCardCheck = new MessageBagBM(0x16, SN, Password);
                readCardCheck.MessageData.Add(readCardValidata);

                var readMainBuzzer = new MessageBagBM(0x18, SN, Password);
                readMainBuzzer.MessageData.Add(mainBoardBuzzer);

                var readCardExipre = new MessageBagBM(0x22, SN, Password);
                readCardExipre.MessageData.Add(isCardExpire);

                // Monitoring is switched by the choice of command rather than by a payload: true
                // sends 0x26 and false sends 0x28, and neither carries data. Either reply is
                // recorded under key 0x26 below.
                MessageBagBM readMonitor;
                if (isMonitor)
                {
                    readMonitor = new MessageBagBM(0x26, SN, Password);
                }
                else
                {
                    readMonitor = new MessageBagBM(0x28, SN, Password);
                }

                var readBlackList = new MessageBagBM(0x94, SN, Password);
                readBlackList.MessageData.Add(blacklistAlarm);

                var ReadSurvey = new MessageBagBM(0x96, SN, Password);
                ReadSurvey.MessageData.Add(isSurvey);

                var readUse485 = new MessageBagBM(0x98, SN, Password);
                readUse485.MessageData.Add(is485);

                // The sends run strictly in this order, and each one blocks until a reply arrives
                // or 5000 ms pass. With no replies the call can take about 10 × 5000 = 50000 ms
                // before the callback runs, and the callback runs on the calling thread.
                var saveModeResult = CmdHandler.SendMessageBagWait(readSaveMode, 5000);
                var FQHResult = CmdHandler.SendMessageBagWait(readFQHMode, 5000);
                var readIntResult = CmdHandler.SendMessageBagWait(readCardInt, 5000);
                var readCardCheckResult = CmdHandler.SendMessageBagWait(readCardCheck, 5000);
                var buzzerResult = CmdHandler.SendMessageBagWait(readMainBuzzer, 5000);
                var cardExpireResult = CmdHandler.SendMessageBagWait(readCardExipre, 5000);
                var monitorResult = CmdHandler.SendMessageBagWait(readMonitor, 5000);
                var blackListResult = CmdHandler.SendMessageBagWait(readBlackList, 5000);
                var surveyResult = CmdHandler.SendMessageBagWait(ReadSurvey, 5000);
                var use485Result = CmdHandler.SendMessageBagWait(readUse485, 5000);


                // A null return means no reply, and only then does the key keep Timeout. Any
                // reply, error or not, replaces Timeout with the device's head result code mapped
                // to YKTResultCode.
                if (saveModeResult != null)
                {
                    resultDic[0x08] = saveModeResult.Head.ResultCode.ToYKTResultCode();
                }

                if (FQHResult != null)
                {
                    resultDic[0x20] = FQHResult.Head.ResultCode.ToYKTResultCode();
                }
                if (readIntResult != null)
                {
                    resultDic[0x4D] = readIntResult.Head.ResultCode.ToYKTResultCode();
                }
                if (readCardCheckResult != null)
                {
                    resultDic[0x16] = readCardCheckResult.Head.ResultCode.ToYKTResultCode();
                }
                if (buzzerResult != null)
                {
                    resultDic[0x18] = buzzerResult.Head.ResultCode.ToYKTResultCode();
                }
                if (cardExpireResult != null)
                {
                    resultDic[0x22] = cardExpireResult.Head.ResultCode.ToYKTResultCode();
                }
                if (monitorResult != null)
                {
                    resultDic[0x26] = monitorResult.Head.ResultCode.ToYKTResultCode();
                }
                if (blackListResult != null)
                {
                    resultDic[0x94] = blackListResult.Head.ResultCode.ToYKTResultCode();
                }
                if (surveyResult != null)
                {
                    resultDic[0x96] = surveyResult.Head.ResultCode.ToYKTResultCode();
                }
                if (use485Result != null)
                {
                    resultDic[0x98] = use485Result.Head.ResultCode.ToYKTResultCode();
                }
                // The same dictionary is passed in both branches, so callers always see the ten
                // seeded keys.
                resultAction.Invoke(resultDic);
            }
            else
            {
                resultAction.Invoke(resultDic);
            }
        }

        /// <summary>
        /// 读取参数
        /// </summary>
        /// <param name="commDevice"></param>
        /// <param name="resultAction"></param>
        public virtual void Msg0xBL804008HandlerV2(BHCommDevice commDevice, Action<Dictionary<Int32, YKTResultCode>, BHCommDevice> resultAction)
        {
            // Reads settings from the device into commDevice and passes that same commDevice
            // object back together with the per-command codes. Unlike the first overload, the
            // offline callback gets an empty dictionary, so callers must not expect the five keys
            // to be present.
            if (IsConnect)
            {
                var resultDic = new Dictionary<Int32, YKTResultCode>();
                // The keys here are the read command bytes, each seeded Timeout so that a null or
                // empty reply leaves it unchanged.
                resultDic.Add(0x7, YKTResultCode.Timeout);
                resultDic.Add(0x2a, YKTResultCode.Timeout);
                resultDic.Add(0x95, YKTResultCode.Timeout);
                resultDic.Add(0x97, YKTResultCode.Timeout);
                resultDic.Add(0x99, YKTResultCode.Timeout);

                AllFunctionInfo info = null;

                var paramSet = new MessageBagBM(0x07, SN, Password);
                var paramRealMonitor = new MessageBagBM(0x2A, SN, Password);
                var paramBlacklist = new MessageBagBM(0x95, SN, Password);
                var paramAntiDetection = new MessageBagBM(0x97, SN, Password);
                var paramUse485 = new MessageBagBM(0x99, SN, Password);

                // These are five blocking reads, each waiting up to 5000 ms, so with no replies
                // they take up to 25000 ms in total.
                var paramSetResult = CmdHandler.SendMessageBagWait(paramSet, 5000);
                var paramRealMonitorResult = CmdHandler.SendMessageBagWait(paramRealMonitor, 5000);
                var paramBlacklistResult = CmdHandler.SendMessageBagWait(paramBlacklist, 5000);
                var paramAntiDetectionResult = CmdHandler.SendMessageBagWait(paramAntiDetection, 5000);
                var paramUse485Result = CmdHandler.SendMessageBagWait(paramUse485, 5000);

                // The code is recorded and commDevice updated only when the reply carries data. A
                // reply with no data keeps Timeout, and that device field keeps its
                // previous value.
                if (paramSetResult != null && paramSetResult.MessageData.Count > 0)
                {
                    // The 0x07 reply carries one AllFunctionInfo. Its enum and numeric fields are
                    // cast to int for the commDevice properties, so an enum such as RecordMode is
                    // stored as its underlying integer.
                    info = paramSetResult.MessageData[0] as AllFunctionInfo;
                    commDevice.SaveRecordMode = (int)info.RecordMode;
                    commDevice.FQHMode = (int)info.FQH;
                    commDevice.ReadCardTimeIntervalSecond = (int)info.ReadCardIntervalSecond;
                    commDevice.UseReadCardValidata = (int)info.ReadCardValidata;
                    commDevice.UseMainBoardBuzzer = info.MainBoardBuzzer;
                    commDevice.UseCardBecomeDueRemind = info.CardBecomeDueRemind;
                    resultDic[0x7] = paramSetResult.Head.ResultCode.ToYKTResultCode();
                }

                if (paramRealMonitorResult != null && paramRealMonitorResult.MessageData.Count > 0)
                {
                    // Each remaining read returns a single Boolean as its first data item, which
                    // is written straight to the matching commDevice flag.
                    commDevice.UseMonitor = (Boolean)paramRealMonitorResult.MessageData[0];
                    resultDic[0x2a] = paramRealMonitorResult.Head.ResultCode.ToYKTResultCode();
                }
                if (paramBlacklistResult != null && paramBlacklistResult.MessageData.Count > 0)
                {
                    commDevice.UseBlackListAlarm = (Boolean)paramBlacklistResult.MessageData[0];
                    resultDic[0x95] = paramBlacklistResult.Head.ResultCode.ToYKTResultCode();
                }
                if (paramAntiDetectionResult != null && paramAntiDetectionResult.MessageData.Count > 0)
                {
                    commDevice.UseAntiDetection = (Boolean)paramAntiDetectionResult.MessageData[0];
                    resultDic[0x97] = paramAntiDetectionResult.Head.ResultCode.ToYKTResultCode();
                }
                if (paramUse485Result != null && paramUse485Result.MessageData.Count > 0)
                {
                    commDevice.UseChecked485 = (Boolean)paramUse485Result.MessageData[0];
                    resultDic[0x99] = paramUse485Result.Head.ResultCode.ToYKTResultCode();
                }
                // commDevice is changed in place, so the second argument is the same instance the
                // caller passed in.
                resultAction.Invoke(resultDic, commDevice);
            }
            else
            {
                resultAction.Invoke(new Dictionary<Int32, YKTResultCode>(), commDevice);
            }
        }

        /// <summary>
        /// 0xBL804009--写入参数
        /// </summary>
        /// <param name="fireType">火警信号</param>
        /// <param name="somgType">烟雾警号</param>
        /// <param name="bangitType">匪警信号</param>
        /// <param name="resultAction">读取结果回调</param>
        public virtual void Msg0xBL804009Handler(FireFightingAlarmType fireType, SmogAlarmType somgType, BanditAlarmType bangitType, Action<Dictionary<Int32, YKTResultCode>> resultAction)
        {
            // All three alarm keys start as timeout, so a missing reply or no connection reports
            // Timeout for that signal.
            var resultDic = new Dictionary<Int32, YKTResultCode>();
            resultDic.Add(0x0E, YKTResultCode.Timeout);
            resultDic.Add(0x1A, YKTResultCode.Timeout);
            resultDic.Add(0x10, YKTResultCode.Timeout);
            if (IsConnect)
            {
                var setFireAlarm = new MessageBagBM(0x0E, SN, Password);
                setFireAlarm.MessageData.Add(fireType);

                var setSmokeAlarm = new MessageBagBM(0x1A, SN, Password);
                setSmokeAlarm.MessageData.Add(somgType);

                var setBanditAlarm = new MessageBagBM(0x10, SN, Password);
                setBanditAlarm.MessageData.Add(bangitType);

                // Three blocking sends run in fixed order (fire, then smoke, then bandit), each
                // waiting up to 5000 ms. With no replies the whole call takes up to 15000 ms.
                var fireAlarmResult = CmdHandler.SendMessageBagWait(setFireAlarm, 5000);
                var somgAlarmResult = CmdHandler.SendMessageBagWait(setSmokeAlarm, 5000);
                var banditAlarmResult = CmdHandler.SendMessageBagWait(setBanditAlarm, 5000);

                if (fireAlarmResult != null)
                {
                    resultDic[0x0E] = fireAlarmResult.Head.ResultCode.ToYKTResultCode();
                }

                if (somgAlarmResult != null)
                {
                    resultDic[0x1A] = somgAlarmResult.Head.ResultCode.ToYKTResultCode();
                }
                if (banditAlarmResult != null)
                {
                    resultDic[0x10] = banditAlarmResult.Head.ResultCode.ToYKTResultCode();
                }
                resultAction.Invoke(resultDic);
            }
            else
            {
                resultAction.Invoke(resultDic);
            }
        }

        /// <summary>
        /// 写入实控开门时段组信息
        /// </summary>
        /// <param name="group">分组</param>
        /// <param name="openDoorTimeIntervalList">开门时段数据</param>
        /// <param name="resultAction">写入结果回调</param>
        public virtual void Msg0xBL804010Handler(TimeIntervalGroup group, List<TimeIntervalInfoV2> openDoorTimeIntervalList, Action<YKTResultCode> resultAction)
        {
            // Writes one group's open-door periods with command 0x77 and returns at once. The
            // result arrives later through the response callback, after a reply or after the 12000
            // ms wait passed to SendMessageBag.
            if (IsConnect)
            {
                var sendMessage = new MessageBagBM(0x77, SN, Password);
                // The data is added as the group, cast to a single byte, followed by the whole
                // period list as one item.
                sendMessage.MessageData.Add((Byte)group);
                sendMessage.MessageData.Add(openDoorTimeIntervalList);
                CmdHandler.SendMessageBag(sendMessage, new MessageBagResponseCallback<MessageHeadBM, MessageBagBM>(
                (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // An error code is logged in the configured language, and the code is still
                    // passed to the caller in both cases. No reply within the wait is a timeout.
                    if (msgRnd == null)
                    {
                        resultAction.Invoke(YKTResultCode.Timeout);
                        return;
                    }
                    if (msgRnd.Head.ResultCode.IsError())
                    {
                        Log.WriteLog(string.Format("上传开门时段信息失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction.Invoke(msgRnd.Head.ResultCode.ToYKTResultCode());
                }), 12000);
            }
            else
            {
                // When not connected, the caller is told right away with DeviceOffline and
                // nothing is sent.
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads all open-door time period groups with command 0x76 and collects them into a
        /// dictionary keyed by group number. The dictionary is created per call and captured by the
        /// response callback, which adds to it as group replies arrive and hands it over on the
        /// completion reply.
        /// </summary>
        public virtual void Msg0xBL804010Handler(Action<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>> resultAction)
        {
            if (IsConnect)
            {
                var openDoorTimeIntervalDic = new Dictionary<int, List<TimeIntervalInfoV2>>();
                var sendMessage = new MessageBagBM(0x76, SN, Password);
                // The wait passed here is 10000 ms. A null msgRnd, or a reply with no data, goes
                // to the else branch below.
                CmdHandler.SendMessageBag(sendMessage, new MessageBagResponseCallback<MessageHeadBM, MessageBagBM>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    // The callback can fire many times: once per time period group, then once for
                    // the completion message. A reply with no data is reported as Timeout
                    // with a null dictionary.
                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case (UInt16)MessageIDBM.RND_BM_0x00001075:
                                // The group number arrives as a UInt16 in the first data item and
                                // is widened to Int32. The second item is the group's period list,
                                // and the as cast gives null if it is not a
                                // List<TimeIntervalInfoV2>.
                                Int32 key = (UInt16)msgRnd.MessageData[0];
                                List<TimeIntervalInfoV2> value = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
                                // When a group number repeats, the first list is kept and the
                                // later one is dropped. For example, two replies for group 3 leave
                                // only the first list under key 3.
                                if (!openDoorTimeIntervalDic.ContainsKey(key))
                                    openDoorTimeIntervalDic.Add(key, value);
                                break;
                            // The completion reply reports OK with whatever groups have been
                            // collected, which is none if it arrives first. It must still carry
                            // data to reach this switch. A reply with data but any other message
                            // ID gets no callback.
                            case (UInt16)MessageIDBM.RND_BM_0x00001076:
                                resultAction.Invoke(YKTResultCode.OK, openDoorTimeIntervalDic);
                                break;

                        }
                    }
                    else
                    {
                        resultAction.Invoke(YKTResultCode.Timeout, null);
                    }
                }), 10000);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }


        /// <summary>
        /// 写入开门时段数据
        /// </summary>
        /// <param name="openDoorTimeIntervalDic">开门时段集合</param>
        /// <param name="resultAction">写入结果回调</param>
        public virtual void Msg0xBL804010Handler(Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic, Action<Dictionary<TimeIntervalGroup, YKTResultCode>> resultAction)
        {
            // Writes each group by calling the single-group overload. nextAction is invoked only
            // from that overload's callback, so the next item is handed on only after the previous
            // write has reported its code.
            if (IsConnect)
            {
                var dic = new Dictionary<TimeIntervalGroup, YKTResultCode>();
                // The groups are copied to a list of key-value pairs in the dictionary's
                // enumeration order, and that order is the write order.
                var timeIntervalList = openDoorTimeIntervalDic.ToList();
                int index = 1;
                timeIntervalList.AsynForeachList((item, nextAction) =>
                {
                    // Each nested call checks IsConnect again, so a group reached after the
                    // connection drops is recorded as DeviceOffline instead of being skipped.
                    Msg0xBL804010Handler(item.Key, item.Value, (resultCode) =>
                    {
                        // The keys come from the input dictionary, so each group is added here
                        // only once.
                        dic.Add(item.Key, resultCode);
                        index++;
                        nextAction.Invoke();
                    });
                }, () =>
                {
                    // The final action receives one code per group that has been written.
                    resultAction.Invoke(dic);
                });
            }
            else
            {
                // Offline callers get null here, not an empty dictionary, so they must check for
                // null.
                resultAction.Invoke(null);
            }
        }

        /// <summary>
        /// 0xBL804011--下载节假日
        /// </summary>
        /// <param name="holidayList">节假日集合</param>
        /// <param name="resultAction">读取结果回调</param>
        public virtual void Msg0xBL804011Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            // Adds the given holidays to the device with command 0x6D. The whole list goes in one
            // message as a single data item, with a 12000 ms wait for the reply.
            if (IsConnect)
            {
                var downloadHoliday = new MessageBagBM(0x6D, SN, Password);
                downloadHoliday.MessageData.Add(holidayList);
                CmdHandler.SendMessageBag(downloadHoliday, new MessageBagResponseCallback<MessageHeadBM, MessageBagBM>(
                (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // The error is only logged here. The caller still gets the mapped code and
                    // decides what to do. No reply within the wait is a timeout.
                    if (msgRnd == null)
                    {
                        resultAction.Invoke(YKTResultCode.Timeout);
                        return;
                    }
                    if (msgRnd.Head.ResultCode.IsError())
                    {
                        Log.WriteLog(string.Format("添加节假日失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }

                    // The mapped code is passed on whether or not it is an error, so success and
                    // failure reach the caller through the same path.
                    resultAction.Invoke(msgRnd.Head.ResultCode.ToYKTResultCode());
                }), 12000);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Queries holiday counts with command 0x69 and passes on the result code plus two UInt16
        /// values taken from the first two reply data items. The wait is 12000 ms.
        /// </summary>
        public virtual void Msg0xBL804011Handler(Action<YKTResultCode, UInt16, UInt16> resultAction)
        {
            if (IsConnect)
            {
                var queryNumMessage = new MessageBagBM(0x69, SN, Password);
                CmdHandler.SendMessageBag(queryNumMessage, new MessageBagResponseCallback<MessageHeadBM, MessageBagBM>(
                (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // Both values start at 0 and are filled only when the result code is not an
                    // error. An error reply therefore reports 0 and 0 along with the mapped code.
                    UInt16 holidayNum = 0;
                    UInt16 surplusHolidayNum = 0;
                    if (msgRnd.Head.ResultCode.IsError())
                    {
                        Log.WriteLog(string.Format("添加节假日失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    else
                    {
                        // The data items are cast directly to UInt16, so this path needs the reply
                        // to carry at least two items of that type in this order.
                        holidayNum = (UInt16)msgRnd.MessageData[0];
                        surplusHolidayNum = (UInt16)msgRnd.MessageData[1];
                    }

                    resultAction.Invoke(msgRnd.Head.ResultCode.ToYKTResultCode(), holidayNum, surplusHolidayNum);
                }), 12000);
            }
            else
            {
                // When not connected, the counts are reported as 0 and 0 with
                // DeviceOffline.
                resultAction.Invoke(YKTResultCode.DeviceOffline, 0, 0);
            }
        }

        /// <summary>
        /// 删除节假日
        /// </summary>
        /// <param name="holidayList">节假日集合</param>
        /// <param name="resultAction">读取结果回调</param>
        public virtual void Msg0xBL804012Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            // Removes the given holidays with command 0x6E, sending the whole list in one message
            // and waiting up to 12000 ms.
            if (IsConnect)
            {
                var downloadHoliday = new MessageBagBM(0x6E, SN, Password);
                downloadHoliday.MessageData.Add(holidayList);
                CmdHandler.SendMessageBag(downloadHoliday, new MessageBagResponseCallback<MessageHeadBM, MessageBagBM>(
                (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (msgRnd.Head.ResultCode.IsError())
                    {
                        Log.WriteLog(string.Format("删除节假日失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }

                    // An error code is logged above but still passed on to the caller, so the
                    // caller decides how to handle a failed delete.
                    resultAction.Invoke(msgRnd.Head.ResultCode.ToYKTResultCode());
                }), 12000);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
    }
}
