/*
 * Pushes alarm-mode, host, sound and per-door settings to a connected device and reads per-door
 * settings back, turning device result codes into a YKTResultCode for the caller's callback. Every
 * handler first checks IsConnect and reports DeviceOffline without sending anything when it is
 * false. The single-value setters each build one MessageBagBM from a command code, SN and
 * Password, send it through CmdHandler.SendMessageBag and answer from the reply callback. The two
 * door read and write handlers instead issue a series of blocking SendMessageBagWait calls, one
 * after another on the caller's thread, and report once all of them have returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// Sends mainEngineInfo as the only payload item and reports the converted device result
        /// through resultAction. When connected, resultAction runs from the reply callback rather
        /// than from this method's own body; on the offline branch it is called directly before the
        /// method returns.
        /// </summary>
        public virtual void Msg0xBL804020Handler(MainEngineInfo mainEngineInfo, Action<YKTResultCode> resultAction)
        {
            if(IsConnect)
            {
                // The first constructor argument is the command code that selects the operation;
                // SN and Password are carried in every bag built in this file.
                MessageBagBM messageBagFC8800 = new MessageBagBM(30, SN, Password);
                messageBagFC8800.MessageData.Add(mainEngineInfo);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
                    // Errors are only logged here. The code is still passed on after conversion,
                    // so the caller learns of a failure through the YKTResultCode rather than
                    // through an exception.
                    if (SUResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog(string.Format("设置防盗主机参数失败 原因：{0}", LanguageManager.GetString(resultCode)),LogLevel.Error);
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(resultCode));
                }, 12000, (object)null);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Same shape as the host-parameter setter above, differing only in command code, payload
        /// and log text.
        /// </summary>
        public virtual void Msg0xBL804021Handler(ReadCardSoundInfo readCardSoundInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM messageBagFC8800 = new MessageBagBM(36, SN, Password);
                messageBagFC8800.MessageData.Add(readCardSoundInfo);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
                    if (SUResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog(string.Format("定时读卡播报语音消息失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(resultCode));
                }, 12000, (object)null);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// The fire, smoke and bandit setters below each send one enum value as the whole payload.
        /// The device's reply code, not the enum value, decides what resultAction receives.
        /// </summary>
        public virtual void Msg0xBL804022Handler(FireFightingAlarmType fireType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM messageBagFC8800 = new MessageBagBM(14, SN, Password);
                messageBagFC8800.MessageData.Add(fireType);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
                    if (SUResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog(string.Format("设置消防报警模式失败 原因：{0}", LanguageManager.GetString(resultCode)),LogLevel.Error);
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(resultCode));
                }, 12000, (object)null);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        public virtual void Msg0xBL804023Handler(SmogAlarmType smogType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM messageBagFC8800 = new MessageBagBM(26, SN, Password);
                messageBagFC8800.MessageData.Add(smogType);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
                    if (SUResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog(string.Format("设置烟雾报警模式失败 原因：{0}", LanguageManager.GetString(resultCode)),LogLevel.Error);
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(resultCode));
                }, 12000, (object)null);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        public virtual void Msg0xBL804024Handler(BanditAlarmType banditType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM messageBagFC8800 = new MessageBagBM(16, SN, Password);
                messageBagFC8800.MessageData.Add(banditType);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
                    if (SUResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog(string.Format("设置匪警报警模式失败 原因：{0}", LanguageManager.GetString(resultCode)),LogLevel.Error);
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(resultCode));
                }, 12000, (object)null);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Read-modify-write of one door's settings followed by eight separate set commands. The
        /// caller gets an overall code plus a dictionary keyed by each set command's code, holding
        /// that command's own result.
        /// </summary>
        public virtual void Msg0xBL804025Handler(BHCommDoor doorObj, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // The keys match the command codes of the eight set bags built below. They are
            // prefilled with Unkown so that any set whose reply comes back null keeps Unkown
            // instead of being missing from the dictionary.
            Dictionary<int, YKTResultCode> dictionary = new Dictionary<int, YKTResultCode>
            {
                {59,YKTResultCode.Unkown},
                {61,YKTResultCode.Unkown},
                {75,YKTResultCode.Unkown},
                {78,YKTResultCode.Unkown},
                {83,YKTResultCode.Unkown},
                {94,YKTResultCode.Unkown},
                {96,YKTResultCode.Unkown},
                {98,YKTResultCode.Unkown},
            };
            if (IsConnect)
            {
                MessageBagBM getReadCardType = new MessageBagBM(58, SN, Password);
                MessageBagBM getRelayOutputType = new MessageBagBM(60, SN, Password);
                // Unlike the other settings, which carry a door byte, these two travel as lists.
                // They are fetched first so the whole list can be sent back with only one entry
                // changed.
                MessageBagBM rstGetReadCardType = CmdHandler.SendMessageBagWait(getReadCardType, 5000, true);
                MessageBagBM rstGetRelayOutputType = CmdHandler.SendMessageBagWait(getRelayOutputType, 5000, true);
                // If either read returns null or empty data, no set command is sent at all and the
                // caller gets Unkown with a null dictionary.
                if (rstGetReadCardType != null && rstGetRelayOutputType != null && (rstGetReadCardType.MessageData.Count > 0 && rstGetRelayOutputType.MessageData.Count > 0))
                {
                    List<ReadCardType> rcst = rstGetReadCardType.MessageData[0] as List<ReadCardType>;
                    List<RelayOutputType> rlt = rstGetRelayOutputType.MessageData[0] as List<RelayOutputType>;
                    // Tag counts from 1, so a door with Tag 2 replaces element 1. Every other
                    // entry keeps the value just read from the device.
                    rcst[doorObj.Tag - 1] = (ReadCardType)doorObj.ReadCardType;
                    rlt[doorObj.Tag - 1] = (RelayOutputType)doorObj.RelayOutputType;
                    MessageBagBM setReadCardType = new MessageBagBM(59, SN, Password);
                    setReadCardType.MessageData.Add(rcst);
                    MessageBagBM setRelayOutputType = new MessageBagBM(61, SN, Password);
                    setRelayOutputType.MessageData.Add(rlt);
                    MessageBagBM setOpenDoorSecond = new MessageBagBM(75, SN, Password);
                    // Each remaining set bag carries the door number as a byte followed by one
                    // value. OpenDoorSecond is narrowed to ushort, so it must fit in 0..65535; for
                    // example, 70000 would be sent as 4464.
                    setOpenDoorSecond.MessageData.Add((byte)doorObj.Tag);
                    setOpenDoorSecond.MessageData.Add((ushort)doorObj.OpenDoorSecond);
                    MessageBagBM setIllegalCardReadAlarm = new MessageBagBM(78, SN, Password);
                    setIllegalCardReadAlarm.MessageData.Add((byte)doorObj.Tag);
                    setIllegalCardReadAlarm.MessageData.Add(doorObj.UseIllegalCardReadAlarm);
                    MessageBagBM setFQH = new MessageBagBM(83, SN, Password);
                    setFQH.MessageData.Add((byte)doorObj.Tag);
                    setFQH.MessageData.Add(doorObj.UseFQH);
                    MessageBagBM setSoundMsg = new MessageBagBM(94, SN, Password);
                    setSoundMsg.MessageData.Add((byte)doorObj.Tag);
                    setSoundMsg.MessageData.Add(doorObj.UseSoundMsg);
                    MessageBagBM setTogetherReadCard = new MessageBagBM(96, SN, Password);
                    setTogetherReadCard.MessageData.Add((byte)doorObj.Tag);
                    setTogetherReadCard.MessageData.Add(doorObj.UseTogetherReadCardOpenDoor);
                    MessageBagBM setKeyboardManager = new MessageBagBM(98, SN, Password);
                    setKeyboardManager.MessageData.Add((byte)doorObj.Tag);
                    setKeyboardManager.MessageData.Add(doorObj.UseKeyboardManager);
                    // The sets run one at a time in this order and each blocks the caller. A
                    // failed or null reply on one does not stop the later ones.
                    MessageBagBM rstSetReadCardType = CmdHandler.SendMessageBagWait(setReadCardType, 5000, true);
                    MessageBagBM rstSetRelayOutputType = CmdHandler.SendMessageBagWait(setRelayOutputType, 5000, true);
                    MessageBagBM rstSetOpenDoorSecond = CmdHandler.SendMessageBagWait(setOpenDoorSecond, 5000, true);
                    MessageBagBM rstSetIllegalCardReadAlarm = CmdHandler.SendMessageBagWait(setIllegalCardReadAlarm, 5000, true);
                    MessageBagBM rstSetFQH = CmdHandler.SendMessageBagWait(setFQH, 5000, true);
                    MessageBagBM rstSetSoundMsg = CmdHandler.SendMessageBagWait(setSoundMsg, 5000, true);
                    MessageBagBM rstSetTogetherReadCard = CmdHandler.SendMessageBagWait(setTogetherReadCard, 5000, true);
                    MessageBagBM rstSetKeyboardManager = CmdHandler.SendMessageBagWait(setKeyboardManager, 5000, true);
                    if (rstSetReadCardType != null)
                        dictionary[59] = ResultCodeConverter.ToYKTResultCode(rstSetReadCardType.Head.ResultCode);
                    if (rstSetRelayOutputType != null)
                        dictionary[61] = ResultCodeConverter.ToYKTResultCode(rstSetRelayOutputType.Head.ResultCode);
                    if (rstSetOpenDoorSecond != null)
                        dictionary[75] = ResultCodeConverter.ToYKTResultCode(rstSetOpenDoorSecond.Head.ResultCode);
                    if (rstSetIllegalCardReadAlarm != null)
                        dictionary[78] = ResultCodeConverter.ToYKTResultCode(rstSetIllegalCardReadAlarm.Head.ResultCode);
                    if (rstSetFQH != null)
                        dictionary[83] = ResultCodeConverter.ToYKTResultCode(rstSetFQH.Head.ResultCode);
                    if (rstSetSoundMsg != null)
                        dictionary[94] = ResultCodeConverter.ToYKTResultCode(rstSetSoundMsg.Head.ResultCode);
                    if (rstSetTogetherReadCard != null)
                        dictionary[96] = ResultCodeConverter.ToYKTResultCode(rstSetTogetherReadCard.Head.ResultCode);
                    if (rstSetKeyboardManager != null)
                        dictionary[98] = ResultCodeConverter.ToYKTResultCode(rstSetKeyboardManager.Head.ResultCode);
                    // OK here only means both reads succeeded and every set was attempted. Callers
                    // must inspect the dictionary for each set's own outcome; for example, a null
                    // reply to the 75 bag leaves dictionary[75] as Unkown.
                    resultAction.Invoke(YKTResultCode.OK, dictionary);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Unkown, null);
                }
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Fills doorObj in place from eight read commands and hands the same object back. A field
        /// is overwritten only when its reply arrived with usable data, so a failed read leaves the
        /// caller's prior value in place. The result is OK whenever the device is connected, even
        /// if every read failed.
        /// </summary>
        public virtual void Msg0xBL804026Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM getReadCardType = new MessageBagBM(58, SN, Password);
                MessageBagBM getRelayOutputType = new MessageBagBM(60, SN, Password);
                MessageBagBM getOpenDoorSecond = new MessageBagBM(74, SN, Password);
                // The per-door reads carry only the door number byte. The two list reads carry no
                // payload and return a list that is indexed by Tag.
                getOpenDoorSecond.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM getIllegalCardReadAlarm = new MessageBagBM(79, SN, Password);
                getIllegalCardReadAlarm.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM getFQH = new MessageBagBM(82, SN, Password);
                getFQH.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM getSoundMsg = new MessageBagBM(95, SN, Password);
                getSoundMsg.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM getTogetherReadCard = new MessageBagBM(97, SN, Password);
                getTogetherReadCard.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM getKeyboardManager = new MessageBagBM(99, SN, Password);
                getKeyboardManager.MessageData.Add((byte)doorObj.Tag);
                // All eight reads are issued, each blocking in turn, before any reply is examined.
                MessageBagBM rstGetReadCardType = CmdHandler.SendMessageBagWait(getReadCardType, 5000, true);
                MessageBagBM rstGetRelayOutputType = CmdHandler.SendMessageBagWait(getRelayOutputType, 5000, true);
                MessageBagBM rstGetOpenDoorSecond = CmdHandler.SendMessageBagWait(getOpenDoorSecond, 5000, true);
                MessageBagBM rstGetIllegalCardReadAlarm = CmdHandler.SendMessageBagWait(getIllegalCardReadAlarm, 5000, true);
                MessageBagBM rstGetFQH = CmdHandler.SendMessageBagWait(getFQH, 5000, true);
                MessageBagBM rstGetSoundMsg = CmdHandler.SendMessageBagWait(getSoundMsg, 5000, true);
                MessageBagBM rstGetTogetherReadCard = CmdHandler.SendMessageBagWait(getTogetherReadCard, 5000, true);
                MessageBagBM rstGetKeyboardManager = CmdHandler.SendMessageBagWait(getKeyboardManager, 5000, true);
                // The is check rejects a reply whose first item has another type. The Count >= Tag
                // guard keeps Tag - 1 inside the list; for example, Tag 4 needs at least four
                // entries and reads element 3.
                if (rstGetReadCardType != null && rstGetReadCardType.MessageData.Count > 0 && rstGetReadCardType.MessageData[0] is List<ReadCardType>)
                {
                    var arr = rstGetReadCardType.MessageData[0] as List<ReadCardType>;
                    if (arr != null && arr.Count >= doorObj.Tag)
                    {
                        doorObj.ReadCardType = (int)arr[doorObj.Tag - 1];
                    }
                }
                if (rstGetRelayOutputType != null && rstGetRelayOutputType.MessageData.Count > 0 && rstGetRelayOutputType.MessageData[0] is List<RelayOutputType>)
                {
                    var arr = rstGetRelayOutputType.MessageData[0] as List<RelayOutputType>;
                    if (arr != null && arr.Count >= doorObj.Tag)
                    {
                        doorObj.RelayOutputType = (int)arr[doorObj.Tag - 1];
                    }
                }
                // The value is taken from the second item of the reply, so at least two items are
                // required. The first item is not read.
                if (rstGetOpenDoorSecond != null && rstGetOpenDoorSecond.MessageData.Count > 1)
                {
                    // A boxed value can only be unboxed to its exact type, so it is unboxed as
                    // ushort first and then widened. A direct (uint) cast on the boxed ushort
                    // would throw InvalidCastException.
                    doorObj.OpenDoorSecond = (uint)(ushort)rstGetOpenDoorSecond.MessageData[1];
                }
                if (rstGetIllegalCardReadAlarm != null && rstGetIllegalCardReadAlarm.MessageData.Count > 1)
                {
                    // Each flag is likewise read from the second item and must be a boxed bool, or
                    // the cast throws.
                    doorObj.UseIllegalCardReadAlarm = (bool)rstGetIllegalCardReadAlarm.MessageData[1];
                }
                if (rstGetFQH != null && rstGetFQH.MessageData.Count > 1)
                {
                    doorObj.UseFQH = (bool)rstGetFQH.MessageData[1];
                }
                if (rstGetSoundMsg != null && rstGetSoundMsg.MessageData.Count > 1)
                {
                    doorObj.UseSoundMsg = (bool)rstGetSoundMsg.MessageData[1];
                }
                if (rstGetTogetherReadCard != null && rstGetTogetherReadCard.MessageData.Count > 1)
                {
                    doorObj.UseTogetherReadCardOpenDoor = (bool)rstGetTogetherReadCard.MessageData[1];
                }
                if (rstGetKeyboardManager != null && rstGetKeyboardManager.MessageData.Count > 1)
                {
                    doorObj.UseKeyboardManager = (bool)rstGetKeyboardManager.MessageData[1];
                }
                resultAction.Invoke(YKTResultCode.OK, doorObj);
            }
            else
            {
                // On the offline branch, doorObj is returned exactly as the caller passed it.
                resultAction.Invoke(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Sends one door's read-card validity time intervals, taken from doorObj, as a
        /// ReadCardValidataInfo together with the door byte.
        /// </summary>
        public virtual void Msg0xBL804027Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if(IsConnect)
            {
                // A null or empty interval list is rejected with ParamsError before anything is
                // sent.
                if (doorObj.ReadCardValidataTimeList != null && doorObj.ReadCardValidataTimeList.Count > 0)
                {
                    ReadCardValidataInfo readCardValidataInfo = new ReadCardValidataInfo();
                    // Grouping by Week places all intervals that share a Week next to each other
                    // in the payload, keeping their original order within that week. For example,
                    // weeks 1, 2, 1 put the two week-1 intervals side by side. Week itself is not
                    // put into TimeIntervalInfo; only start, end and Mode are.
                    var sortList = doorObj.ReadCardValidataTimeList.GroupBy(c => c.Week).ToDictionary(c => c.Key, c => c.ToList());
                    foreach (var kv in sortList)
                    {
                        foreach (var item in kv.Value)
                        {
                            // Mode is cast straight to ReadCardValidataMode, so its numeric value
                            // must match one of that enum's values.
                            readCardValidataInfo.TimeIntervalList.Add(new TimeIntervalInfo(item.StartTime, item.EndTime,
                                (ReadCardValidataMode) item.Mode));
                        }
                    }
                    // The door byte goes first and the interval info second, the same order the
                    // other per-door bags use.
                    MessageBagBM messageBagFC8800 = new MessageBagBM(69, SN, Password);
                    messageBagFC8800.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800.MessageData.Add(readCardValidataInfo);
                    CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        // Unlike the other asynchronous handlers, this one checks the timeout flag
                        // and reports Unkown on timeout. It also logs nothing on failure.
                        if (!timeout)
                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        else
                            resultAction.Invoke(YKTResultCode.Unkown);
                    }, 12000, (object)null);
                }
                else
                {
                    // ParamsError is reported synchronously, without contacting the device.
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
    }
}
