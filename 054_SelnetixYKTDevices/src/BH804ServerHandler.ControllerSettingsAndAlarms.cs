/*
 * Sends configuration, query and alarm commands to a gate device and reports each outcome through
 * a caller-supplied callback. Each method first checks IsConnect and, when it is false, reports
 * DeviceOffline (or null for the combined settings call) without sending anything. Otherwise it
 * builds a MessageBagBM from a numeric command code, this.SN and this.Password, and usually adds a
 * payload object. All but one method send through CmdHandler.SendMessageBag with a 12000 timeout
 * and convert the reply header's result code with ResultCodeConverter inside the reply callback.
 * The combined settings method instead blocks on five SendMessageBagWait calls in turn, and
 * several command codes it uses are shared with the single-setting handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Protocol;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 过龙门机后台处理类
    /// </summary>
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 获取门机假日计划表
        /// </summary>
        /// <param name="resultAction">是否成功回调</param>
        public virtual void Msg0xBL804012Handler(Action<YKTResultCode, List<HolidayInfo>, bool> resultAction)
        {
            // When IsConnect is false, the callback runs right away on the caller's thread with
            // DeviceOffline, a null list and false, and nothing is sent.
            if (IsConnect)
            {
                // Command 107 carries no payload, so the device identifies the request only by the
                // serial number and password in the bag.
                var msgBag = new MessageBagBM(107, this.SN, this.Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // An unsuccessful header ends handling early: the caller receives the
                    // converted code, a null list and true as the third argument.
                    if (!msgRnd.Head.IsSucceeded)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, true);
                        return;
                    }

                    // The reply's MsgID picks the outcome. 4203 carries the holiday list, 4204
                    // yields an empty list with true, and any other ID ends the callback without
                    // calling resultAction.
                    switch (msgRnd.Head.MsgID)
                    {
                        case 4203:
                            {
                                List<FC8800.Struct.HolidayInfo> list = null;
                                // The list is expected at index 1, so the count check avoids an
                                // index error on a shorter reply. For example, a reply holding
                                // only one item leaves list null, and the caller gets null with
                                // false. The as cast also gives null if item 1 is not a
                                // List<HolidayInfo>.
                                if (msgRnd.MessageData.Count > 1)
                                {
                                    list = msgRnd.MessageData[1] as List<HolidayInfo>;
                                }
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), list, false);
                                break;
                            }
                        case 4204:
                            {
                                // A fresh empty list is passed, so the caller gets a non-null list
                                // here, unlike the early-failure path, which passes null.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), new List<FC8800.Struct.HolidayInfo>(), true);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }
        /// <summary>
        /// 同步门机假日计划表
        /// </summary>
        /// <param name="resultAction">无返回</param>
        public virtual void Msg0xBL804012Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 106 is sent with no payload; the reply only yields a status code.
                var msgBag = new MessageBagBM(106, this.SN, this.Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // A null reply is reported as Timeout; otherwise the reply header's code is
                    // converted.
                    resultAction(msgRnd == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 设置门机参数信息
        /// </summary>
        /// <param name="resultAction">参数设置状态</param>
        public virtual void Msg0xBL804013Handler(KeyboardInfo keyboardInfo, InterlockingInfo interlockInfo, 
            PersonnelCountInfo perCountInfo, MainEngineInfo mainInfo, ReadCardSoundInfo soundInfo, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // Every setting starts as Unkown, so any setting that gets no reply is reported to
            // the caller as an error. The keys are the command codes of the five messages sent
            // below.
            Dictionary<int, YKTResultCode> dictResult = new Dictionary<int, YKTResultCode>();
            dictResult.Add(10, YKTResultCode.Unkown);
            dictResult.Add(12, YKTResultCode.Unkown);
            dictResult.Add(28, YKTResultCode.Unkown);
            dictResult.Add(30, YKTResultCode.Unkown);
            dictResult.Add(36, YKTResultCode.Unkown);

            // When offline, the callback receives null instead of the dictionary, so callers must
            // test for null before reading any key.
            if (IsConnect)
            {
                // Each setting travels in its own message with a single payload object. The
                // command codes match the dictionary keys, and 10, 12 and 28 are the same codes
                // the keyboard, interlock and personnel-count handlers further down send on their
                // own.
                var msgBagKeyboard = new MessageBagBM(10, this.SN, this.Password);
                msgBagKeyboard.MessageData.Add(keyboardInfo);
                var msgBagInterlock = new MessageBagBM(12, this.SN, this.Password);
                msgBagInterlock.MessageData.Add(interlockInfo);
                var msgBagPercount = new MessageBagBM(28, this.SN, this.Password);
                msgBagPercount.MessageData.Add(perCountInfo);
                var msgBagMain = new MessageBagBM(30, this.SN, this.Password);
                msgBagMain.MessageData.Add(mainInfo);
                var msgBagSound = new MessageBagBM(36, this.SN, this.Password);
                msgBagSound.MessageData.Add(soundInfo);

                // The five sends are synchronous and run one after another, each waiting up to
                // 5000 ms. If the device does not respond at all, this call can block the caller
                // for about 25 seconds. A null return leaves that key at Unkown.
                MessageBagBM rtKeyboard = CmdHandler.SendMessageBagWait(msgBagKeyboard, 5000, true);
                MessageBagBM rtInterlock = CmdHandler.SendMessageBagWait(msgBagInterlock, 5000, true);
                MessageBagBM rtPercount = CmdHandler.SendMessageBagWait(msgBagPercount, 5000, true);
                MessageBagBM rtMain = CmdHandler.SendMessageBagWait(msgBagMain, 5000, true);
                MessageBagBM rtSound= CmdHandler.SendMessageBagWait(msgBagSound, 5000, true);

                // Only non-null replies overwrite their entry. For example, if the interlock send
                // returns null while the other four reply, dictResult[12] stays Unkown and the
                // other four keys hold converted codes.
                if(rtKeyboard != null) dictResult[10] = ResultCodeConverter.ToYKTResultCode(rtKeyboard.Head.ResultCode);
                if (rtInterlock != null) dictResult[12] = ResultCodeConverter.ToYKTResultCode(rtInterlock.Head.ResultCode);
                if (rtPercount != null) dictResult[28] = ResultCodeConverter.ToYKTResultCode(rtPercount.Head.ResultCode);
                if (rtMain != null) dictResult[30] = ResultCodeConverter.ToYKTResultCode(rtMain.Head.ResultCode);
                if (rtSound != null) dictResult[36] = ResultCodeConverter.ToYKTResultCode(rtSound.Head.ResultCode);

                // The callback runs on the calling thread, only after all five waits have
                // finished.
                resultAction(dictResult);
            }
            else
            {
                resultAction(null);
            }
        }
        /// <summary>
        /// 设置读卡成功回放声音开关
        /// </summary>
        /// <param name="info">声音开关配置参数</param>
        /// <param name="resultAction">参数设置状态</param>
        public virtual void Msg0xBL804014Handler(SpeechSoundSwitchInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 20 writes the sound switch settings taken from info; the read overload
                // below uses command 21.
                var msgBag = new MessageBagBM(20, this.SN, this.Password);
                msgBag.MessageData.Add(info);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    // An error result is logged with a localized reason from LanguageManager. The
                    // callback still runs afterwards with the converted code, whether or not the
                    // result was an error.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("设备语音播报开关失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                            LogLevel.Error);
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
        /// 读取读卡成功回放声音开关
        /// </summary>
        /// <param name="resultAction">参数获取状态与读卡声音开关配置参数</param>
        public virtual void Msg0xBL804014Handler(Action<YKTResultCode, SpeechSoundSwitchInfo> resultAction)
        {
            if (IsConnect)
            {
                // Command 21 reads the switch settings and sends no payload.
                var msgBag = new MessageBagBM(21, this.SN, this.Password);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("读取设备语音播报开关失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                            LogLevel.Error);

                        // On error, the caller gets null settings, and the early return keeps the
                        // success path from reading MessageData.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                        return;
                    }

                    // On success, the settings are expected at index 0. The as cast yields null if
                    // that item is of another type, and the caller then receives the converted
                    // code with null.
                    var speechInfo = msgRnd.MessageData[0] as FC8800.Struct.SpeechSoundSwitchInfo;
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), speechInfo);
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        /// <summary>
        /// 触发报警
        /// </summary>
        /// <param name="deviceAlarmType">报警类型</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804015Handler(DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = null;
                // Only BanditAlarm and FireFighting map to a command. Any other DeviceAlarmType
                // leaves msgBag null and is reported as Unkown without sending anything.
                switch(deviceAlarmType)
                {
                    case DeviceAlarmType.BanditAlarm:
                        // Triggering uses 43 for the bandit alarm and 46 for fire fighting. The
                        // DeviceAlarmType release overload uses the matching codes 44 and 47.
                        msgBag = new MessageBagBM(43, this.SN, this.Password);
                        break;
                    case DeviceAlarmType.FireFighting:
                        msgBag = new MessageBagBM(46, this.SN, this.Password);
                        break;
                }
                if (msgBag != null)
                {
                    CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        // As in the other handlers, an error is only logged, and the converted
                        // code is passed on either way.
                        if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        {
                            Log.WriteLog(string.Format("触发报警失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                                LogLevel.Error);
                        }

                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }, 12000);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 解除报警
        /// </summary>
        /// <param name="port">端口</param>
        /// <param name="alarmType">报警类型</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804016Handler(byte port, AlarmType alarmType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = null;
                // This overload releases by port and AlarmType rather than by DeviceAlarmType,
                // using command 49. The payload order is the port byte first, then the alarm type.
                msgBag = new MessageBagBM(49, this.SN, this.Password);
                msgBag.MessageData.Add(port);
                // The enum is added as a ushort, so the alarm type goes into the message as its
                // 16-bit numeric value, not as the enum object.
                msgBag.MessageData.Add((ushort) alarmType);
                // msgBag was assigned just above, so this test always passes and the Unkown
                // branch below never runs.
                if (msgBag != null)
                {
                    CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        {
                            Log.WriteLog(string.Format("解除报警失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                                LogLevel.Error);
                        }

                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }, 12000);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 解除报警
        /// </summary>
        /// <param name="deviceAlarmType">报警类型</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804016Handler(DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = null;
                // Release codes 44 and 47 pair with the trigger codes 43 and 46 used by
                // Msg0xBL804015Handler.
                switch (deviceAlarmType)
                {
                    case DeviceAlarmType.BanditAlarm:
                        msgBag = new MessageBagBM(44, this.SN, this.Password);
                        break;
                    case DeviceAlarmType.FireFighting:
                        msgBag = new MessageBagBM(47, this.SN, this.Password);
                        break;
                }
                if (msgBag != null)
                {
                    CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        // A failed release is logged in the same way as a failed trigger, and the
                        // callback always receives the converted result code.
                        if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        {
                            Log.WriteLog(string.Format("解除报警失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                                LogLevel.Error);
                        }

                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }, 12000);
                }
                else
                {
                    // An unsupported alarm type is reported as Unkown and nothing is sent to
                    // the device.
                    resultAction(YKTResultCode.Unkown);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 设置键盘参数
        /// </summary>
        /// <param name="keyboardInfo">键盘参数</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804017Handler(KeyboardInfo keyboardInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 10 is the same keyboard command the combined settings method sends. Here
                // it is sent asynchronously, and the result arrives through the callback instead
                // of blocking.
                var msgBag = new MessageBagBM(10, this.SN, this.Password);
                msgBag.MessageData.Add(keyboardInfo);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("设置键盘参数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                            LogLevel.Error);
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
        /// 设置门互锁参数
        /// </summary>
        /// <param name="interlockingInfo">门互锁参数</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804018Handler(InterlockingInfo interlockingInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 12 carries the interlock settings, matching the interlock entry of the
                // combined settings method.
                var msgBag = new MessageBagBM(12, this.SN, this.Password);
                msgBag.MessageData.Add(interlockingInfo);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("设置门互锁参数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                            LogLevel.Error);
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
        /// 设置全局上限人数
        /// </summary>
        /// <param name="personnelCountInfo">全局上限人数参数</param>
        /// <param name="resultAction">参数获取状态</param>
        public virtual void Msg0xBL804019Handler(PersonnelCountInfo personnelCountInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 28 carries the personnel count settings, matching key 28 of the combined
                // settings method.
                var msgBag = new MessageBagBM(28, this.SN, this.Password);
                msgBag.MessageData.Add(personnelCountInfo);
                CmdHandler.SendMessageBag(msgBag, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Log.WriteLog(string.Format("设置全局上限人数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)),
                            LogLevel.Error);
                    }
                    // The converted code is passed on whether or not the error branch above logged
                    // anything.
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}
