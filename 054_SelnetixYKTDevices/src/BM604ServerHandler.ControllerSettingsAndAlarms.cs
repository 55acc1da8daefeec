/*
 * Sends controller settings and alarm-release commands to a device and reports each outcome
 * through a caller-supplied resultAction. Every handler first checks IsConnect and, if the device
 * is offline, reports DeviceOffline without building a message. Otherwise it builds a MessageBagBM
 * from a command code, SN and Password, appends its payload to MessageData and hands it to
 * CmdHandler. The single-setting handlers use SendMessageBag with a 12000 ms wait and report from
 * its callback, logging the device's result code first when it is an error. The door-settings
 * handler instead blocks on SendMessageBagWait: it reads two per-door lists, patches one door's
 * entry, writes them back along with six per-door flags, and collects each write's result in a
 * map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;


namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {

        #region 防盗主机

        /// <summary>
        /// Releases the alarm on one port with command 0x31, whose payload is the port byte
        /// followed by the alarm type. The outcome reaches resultAction only through the callback
        /// given to SendMessageBag, not through a return value.
        /// </summary>
        public override void Msg0xBL804016Handler(byte port, AlarmType alarmType, Action<YKTResultCode> resultAction)
        {
            // The offline check comes before any message is built, so nothing is queued for a
            // disconnected device and the caller still gets exactly one result.
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost = null;
            // msgRost is always set here, so the ParamsError branch below is never taken in this
            // overload.
            msgRost = new MessageBagBM(0x31, SN, Password);
            msgRost.MessageData.Add(port);
            // The alarm type is cast to ushort, so it is appended as a number and not as the enum
            // itself. Port first, then type, is the order in which the payload is assembled.
            msgRost.MessageData.Add((ushort)alarmType);

            if (msgRost != null)
            {
                CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
                {
                    // A device error is only logged here. The code is still converted and passed
                    // on, so the caller learns of failures through resultAction and not through an
                    // exception.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog(string.Format("解除报警失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Releases a device-level alarm, choosing the command by alarm type: BanditAlarm uses 0x2C and
        /// FireFighting uses 0x2F.
        /// </summary>
        public override void Msg0xBL804016Handler(DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost = null;

            // Neither case adds a payload: only the command code, SN and Password go to the
            // device.
            switch (deviceAlarmType)
            {
                case DeviceAlarmType.BanditAlarm:
                    msgRost = new MessageBagBM(0x2C, SN, Password);
                    break;
                case DeviceAlarmType.FireFighting:
                    msgRost = new MessageBagBM(0x2F, SN, Password);
                    break;
            }

            // Any other device type leaves msgRost null. Nothing is sent and the caller gets
            // ParamsError.
            if (msgRost != null)
            {
                // Replies are handled the same way as in the port overload: the code is logged
                // when it is an error, then converted and reported.
                CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
                {
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog(string.Format("解除报警失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.ParamsError);
            }
        }

        #endregion

        #region 监狱键盘

        /// <summary>
        /// Sends the keyboard settings object as the only payload of command 0x0A. Unlike the
        /// alarm-release overloads, there is no branch that skips the send: once the device is
        /// connected, the message is always built and sent.
        /// </summary>
        public override void Msg0xBL804017Handler(KeyboardInfo keyboardInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x0A, SN, Password);
            msgRost.MessageData.Add(keyboardInfo);

            // The device's result code is converted to a YKTResultCode for the caller whether or
            // not it is an error. Only error codes are logged beforehand.
            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置键盘参数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);

        }

        #endregion

        #region 门互锁设置

        /// <summary>
        /// Follows the same connect-check, send and report pattern as the keyboard handler, with
        /// command 0x0C and the door-interlock settings as the only payload.
        /// </summary>
        public override void Msg0xBL804018Handler(InterlockingInfo interlockingInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x0C, SN, Password);
            msgRost.MessageData.Add(interlockingInfo);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置门互锁参数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 全局上限设置

        /// <summary>
        /// Command 0x1C carries the personnel-count settings as its only payload. The reply
        /// handling matches the other setting handlers.
        /// </summary>
        public override void Msg0xBL804019Handler(PersonnelCountInfo personnelCountInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x1C, SN, Password);
            msgRost.MessageData.Add(personnelCountInfo);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置全局上限人数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 防盗主机

        /// <summary>
        /// Command 0x1E carries the mainEngineInfo object as its only payload. The result is
        /// reported through the same convert-and-report callback.
        /// </summary>
        public override void Msg0xBL804020Handler(MainEngineInfo mainEngineInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x1E, SN, Password);
            msgRost.MessageData.Add(mainEngineInfo);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置防盗主机参数失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 读卡音播报

        /// <summary>
        /// Command 0x24 carries the read-card sound settings as its only payload.
        /// </summary>
        public override void Msg0xBL804021Handler(ReadCardSoundInfo readCardSoundInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x24, SN, Password);
            msgRost.MessageData.Add(readCardSoundInfo);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("定时读卡播报语音消息失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 消防报警模式

        /// <summary>
        /// Command 0x0E carries the fire-alarm mode. The enum value is added directly, unlike the
        /// port alarm release, which casts its type to ushort first.
        /// </summary>
        public override void Msg0xBL804022Handler(FireFightingAlarmType fireType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x0E, SN, Password);
            msgRost.MessageData.Add(fireType);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置消防报警模式失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 烟雾报警模式

        /// <summary>
        /// Command 0x1A carries the smoke-alarm mode as its only payload. It is added as the enum
        /// value, the same way the fire mode is.
        /// </summary>
        public override void Msg0xBL804023Handler(SmogAlarmType smogType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x1A, SN, Password);
            msgRost.MessageData.Add(smogType);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置烟雾报警模式失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        #region 匪警报警模式

        /// <summary>
        /// Command 0x10 carries the bandit-alarm mode as its only payload, with the same reply
        /// handling as the other mode setters.
        /// </summary>
        public override void Msg0xBL804024Handler(BanditAlarmType banditType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }
            MessageBagBM msgRost;

            msgRost = new MessageBagBM(0x10, SN, Password);
            msgRost.MessageData.Add(banditType);

            CmdHandler.SendMessageBag(msgRost, (Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData) =>
            {
                if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("设置匪警报警模式失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
            }, 12000, null);
        }

        #endregion

        /// <summary>
        /// Pushes one door's settings as eight separate device commands and reports each command's
        /// outcome in a map keyed by command code. The top-level code is OK whenever the
        /// two reads succeed, even if some writes fail, so callers must inspect the map. On a lost
        /// connection or failed read, the map passed back is null.
        /// </summary>
        public override void Msg0xBL804025Handler(BHCommDoor doorObj, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // The map is filled before the connection check. On the offline path it is discarded
            // and null is passed instead, so callers get no per-command codes in that case.
            Dictionary<int, YKTResultCode> subMsg = new Dictionary<int, YKTResultCode>();

            // Every write starts as ParamsError, so a write that gets no reply within its wait
            // keeps that code rather than being reported as success.
            subMsg.Add(0x3B, YKTResultCode.ParamsError);
            subMsg.Add(0x3D, YKTResultCode.ParamsError);
            subMsg.Add(0x4B, YKTResultCode.ParamsError);
            subMsg.Add(0x4E, YKTResultCode.ParamsError);
            subMsg.Add(0x53, YKTResultCode.ParamsError);
            subMsg.Add(0x5E, YKTResultCode.ParamsError);
            subMsg.Add(0x60, YKTResultCode.ParamsError);
            subMsg.Add(0x62, YKTResultCode.ParamsError);

            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, null);
                return;
            }

            MessageBagBM getReadCardType = new MessageBagBM(0x3A, SN, Password);
            MessageBagBM getRelayOutputType = new MessageBagBM(0x3C, SN, Password);
            // The two reads run one after the other, each blocking for up to 5000 ms. They fetch
            // the whole per-door lists so that one door can be changed without overwriting the
            // entries of the other doors.
            MessageBagBM rstGetReadCardType = CmdHandler.SendMessageBagWait(getReadCardType, 5000, true);
            MessageBagBM rstGetRelayOutputType = CmdHandler.SendMessageBagWait(getRelayOutputType, 5000, true);

            // Both reads must return data. If either is missing, no write is sent and the caller
            // gets Unkown.
            if (rstGetReadCardType != null &&
                rstGetRelayOutputType != null &&
                rstGetReadCardType.MessageData.Count > 0 &&
                rstGetRelayOutputType.MessageData.Count > 0)
            {
                // The first MessageData element of each reply holds the list covering all doors.
                // These lists are changed in place and then reused as the payloads of the matching
                // writes.
                List<ReadCardType> readCardTypeCache = rstGetReadCardType.MessageData[0] as List<ReadCardType>;
                List<RelayOutputType> relayOutputCache = rstGetRelayOutputType.MessageData[0] as List<RelayOutputType>;
                // Tag is 1-based: door 1 replaces index 0 and door 3 replaces index 2. Only this
                // door's entry changes; every other entry goes back to the device exactly as it
                // was read.
                readCardTypeCache[doorObj.Tag - 1] = (ReadCardType)doorObj.ReadCardType;
                relayOutputCache[doorObj.Tag - 1] = (RelayOutputType)doorObj.RelayOutputType;

                // Writes 0x3B and 0x3D pair with reads 0x3A and 0x3C and send the full patched
                // lists back, not just one door's value.
                MessageBagBM setReadCardType = new MessageBagBM(0x3B, SN, Password);
                setReadCardType.MessageData.Add(readCardTypeCache);

                MessageBagBM setRelayOutputType = new MessageBagBM(0x3D, SN, Password);
                setRelayOutputType.MessageData.Add(relayOutputCache);

                // The remaining six writes address the door by its Tag as a single byte, followed
                // by the value. OpenDoorSecond is narrowed to ushort, so for example 70000 would
                // be sent as 4464.
                MessageBagBM setValveOpenTime = new MessageBagBM(0x4B, SN, Password);
                setValveOpenTime.MessageData.Add((byte)doorObj.Tag);
                setValveOpenTime.MessageData.Add((ushort)doorObj.OpenDoorSecond);

                MessageBagBM setEntranceGuardProtect = new MessageBagBM(0x4E, SN, Password);
                setEntranceGuardProtect.MessageData.Add((byte)doorObj.Tag);
                setEntranceGuardProtect.MessageData.Add(doorObj.UseIllegalCardReadAlarm);

                MessageBagBM setAlarmProtect = new MessageBagBM(0x53, SN, Password);
                setAlarmProtect.MessageData.Add((byte)doorObj.Tag);
                setAlarmProtect.MessageData.Add(doorObj.UseFQH);

                MessageBagBM setCardSound = new MessageBagBM(0x5E, SN, Password);
                setCardSound.MessageData.Add((byte)doorObj.Tag);
                setCardSound.MessageData.Add(doorObj.UseSoundMsg);

                MessageBagBM setTogetherReadCard = new MessageBagBM(0x60, SN, Password);
                setTogetherReadCard.MessageData.Add((byte)doorObj.Tag);
                setTogetherReadCard.MessageData.Add(doorObj.UseTogetherReadCardOpenDoor);

                MessageBagBM setKeyboardManager = new MessageBagBM(0x62, SN, Password);
                setKeyboardManager.MessageData.Add((byte)doorObj.Tag);
                setKeyboardManager.MessageData.Add(doorObj.UseKeyboardManager);

                // The writes are sent strictly in this order, each waiting up to 5000 ms. Counting
                // the two reads, the handler can block for about 50 s when the device stops
                // answering. Earlier writes are not undone when later ones fail.
                MessageBagBM rstSetReadCardType = CmdHandler.SendMessageBagWait(setReadCardType, 5000, true);
                MessageBagBM rstSetRelayOutputType = CmdHandler.SendMessageBagWait(setRelayOutputType, 5000, true);
                MessageBagBM rstSetValveOpenTime = CmdHandler.SendMessageBagWait(setValveOpenTime, 5000, true);
                MessageBagBM rstSetEntranceGuardProtect = CmdHandler.SendMessageBagWait(setEntranceGuardProtect, 5000, true);
                MessageBagBM rstSetAlarmProtect = CmdHandler.SendMessageBagWait(setAlarmProtect, 5000, true);
                MessageBagBM rstSetCardSound = CmdHandler.SendMessageBagWait(setCardSound, 5000, true);
                MessageBagBM rstSetTogetherReadCard = CmdHandler.SendMessageBagWait(setTogetherReadCard, 5000, true);
                MessageBagBM rstSetKeyboardManager = CmdHandler.SendMessageBagWait(setKeyboardManager, 5000, true);

                // A null reply leaves the ParamsError default in place. Any reply, including one
                // carrying a device error, replaces that default with its converted code.
                if (rstSetReadCardType != null) subMsg[0x3B] = ResultCodeConverter.ToYKTResultCode(rstSetReadCardType.Head.ResultCode);
                if (rstSetRelayOutputType != null) subMsg[0x3D] = ResultCodeConverter.ToYKTResultCode(rstSetRelayOutputType.Head.ResultCode);
                if (rstSetValveOpenTime != null) subMsg[0x4B] = ResultCodeConverter.ToYKTResultCode(rstSetValveOpenTime.Head.ResultCode);
                if (rstSetEntranceGuardProtect != null) subMsg[0x4E] = ResultCodeConverter.ToYKTResultCode(rstSetEntranceGuardProtect.Head.ResultCode);
                if (rstSetAlarmProtect != null) subMsg[0x53] = ResultCodeConverter.ToYKTResultCode(rstSetAlarmProtect.Head.ResultCode);
                if (rstSetCardSound != null) subMsg[0x5E] = ResultCodeConverter.ToYKTResultCode(rstSetCardSound.Head.ResultCode);
                if (rstSetTogetherReadCard != null) subMsg[0x60] = ResultCodeConverter.ToYKTResultCode(rstSetTogetherReadCard.Head.ResultCode);
                if (rstSetKeyboardManager != null) subMsg[0x62] = ResultCodeConverter.ToYKTResultCode(rstSetKeyboardManager.Head.ResultCode);

                resultAction(YKTResultCode.OK, subMsg);
            }
            else
            {
                resultAction(YKTResultCode.Unkown, null);
            }
        }
    }
}
