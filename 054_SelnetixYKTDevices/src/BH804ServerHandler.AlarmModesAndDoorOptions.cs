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
    /// <summary>
    /// Talks to one controller, named by SN and Password, and turns each device reply into a
    /// YKTResultCode passed to the caller's callback instead of throwing.
    /// </summary>
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// Asynchronous: resultAction is called from the send callback once the reply arrives or
        /// the 12000 ms wait ends, not before this method returns.
        /// </summary>
        public virtual void Msg0xBL804020Handler(MainEngineInfo mainEngineInfo, Action<YKTResultCode> resultAction)
        {
            if(IsConnect)
            {
                MessageBagBM messageBagFC8800 = new MessageBagBM(30, SN, Password);
                messageBagFC8800.MessageData.Add(mainEngineInfo);
                CmdHandler.SendMessageBag(messageBagFC8800, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool isTimeout, object userData)
                {
                    // The result code is taken from the reply's head and passed on whether or not
                    // it is an error. Errors are also logged with a localized reason.
                    ResultCodeFC8800 resultCode = msgRnd.Head.ResultCode;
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
        /// Follows the same asynchronous send, log and report pattern as the alarm-host handler,
        /// carrying the voice-prompt settings.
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
        /// Same pattern as above, with the fire alarm mode as the only payload item.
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

        /// <summary>
        /// Same pattern as above, with the smoke alarm mode as the only payload item.
        /// </summary>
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

        /// <summary>
        /// Same pattern as above, with the intrusion alarm mode as the only payload item.
        /// </summary>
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
        /// Writes one door's options and reports the outcome per command code, because the eight
        /// writes can succeed or fail independently.
        /// </summary>
        public virtual void Msg0xBL804025Handler(BHCommDoor doorObj, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Each key is the command code of one write sent below. It starts as Failed so a write
            // that gets no reply within its wait still shows up as Failed in the result.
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
                MessageBagBM messageBagFC8800_1 = new MessageBagBM(58, SN, Password);
                MessageBagBM messageBagFC8800_2 = new MessageBagBM(60, SN, Password);
                // The read-card and relay settings are kept as lists for all doors and written
                // back whole. Both lists are read first so that only this door's entry changes and
                // the other doors keep their current values.
                MessageBagBM messageBagFC8800_3 = CmdHandler.SendMessageBagWait(messageBagFC8800_1, 5000, true);
                MessageBagBM messageBagFC8800_4 = CmdHandler.SendMessageBagWait(messageBagFC8800_2, 5000, true);
                // The lists are changed and sent back only if both reads returned data. If either
                // read failed, no write is sent at all.
                if (messageBagFC8800_3 != null && messageBagFC8800_4 != null && (messageBagFC8800_3.MessageData.Count > 0 && messageBagFC8800_4.MessageData.Count > 0))
                {
                    List<ReadCardType> rcst = messageBagFC8800_3.MessageData[0] as List<ReadCardType>;
                    List<RelayOutputType> rlt = messageBagFC8800_4.MessageData[0] as List<RelayOutputType>;
                    // Tag is a 1-based door number, so door 1 is list index 0. Unlike the read
                    // method, this path does not check Tag against the list length.
                    rcst[doorObj.Tag - 1] = (ReadCardType)doorObj.ReadCardType;
                    rlt[doorObj.Tag - 1] = (RelayOutputType)doorObj.RelayOutputType;
                    MessageBagBM messageBagFC8800_5 = new MessageBagBM(59, SN, Password);
                    messageBagFC8800_5.MessageData.Add(rcst);
                    MessageBagBM messageBagFC8800_6 = new MessageBagBM(61, SN, Password);
                    messageBagFC8800_6.MessageData.Add(rlt);
                    MessageBagBM messageBagFC8800_7 = new MessageBagBM(75, SN, Password);
                    // Per-door commands carry the door number as a single byte ahead of the value,
                    // so Tag must fit in 0..255.
                    messageBagFC8800_7.MessageData.Add((byte)doorObj.Tag);
                    // The wire value is 16 bits, so OpenDoorSecond must stay within 0..65535 to be
                    // sent unchanged.
                    messageBagFC8800_7.MessageData.Add((ushort)doorObj.OpenDoorSecond);
                    MessageBagBM messageBagFC8800_8 = new MessageBagBM(78, SN, Password);
                    messageBagFC8800_8.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800_8.MessageData.Add(doorObj.UseIllegalCardReadAlarm);
                    MessageBagBM messageBagFC8800_9 = new MessageBagBM(83, SN, Password);
                    messageBagFC8800_9.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800_9.MessageData.Add(doorObj.UseFQH);
                    MessageBagBM messageBagFC8800_10 = new MessageBagBM(94, SN, Password);
                    messageBagFC8800_10.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800_10.MessageData.Add(doorObj.UseSoundMsg);
                    MessageBagBM messageBagFC8800_11 = new MessageBagBM(96, SN, Password);
                    messageBagFC8800_11.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800_11.MessageData.Add(doorObj.UseTogetherReadCardOpenDoor);
                    MessageBagBM messageBagFC8800_12 = new MessageBagBM(98, SN, Password);
                    messageBagFC8800_12.MessageData.Add((byte)doorObj.Tag);
                    messageBagFC8800_12.MessageData.Add(doorObj.UseKeyboardManager);
                    // The writes go one after another, and each blocks for up to 5000 ms. If the
                    // controller stops answering, all eight can take up to 40 s on the calling
                    // thread.
                    MessageBagBM messageBagFC8800_13 = CmdHandler.SendMessageBagWait(messageBagFC8800_5, 5000, true);
                    MessageBagBM messageBagFC8800_14 = CmdHandler.SendMessageBagWait(messageBagFC8800_6, 5000, true);
                    MessageBagBM messageBagFC8800_15 = CmdHandler.SendMessageBagWait(messageBagFC8800_7, 5000, true);
                    MessageBagBM messageBagFC8800_16 = CmdHandler.SendMessageBagWait(messageBagFC8800_8, 5000, true);
                    MessageBagBM messageBagFC8800_17 = CmdHandler.SendMessageBagWait(messageBagFC8800_9, 5000, true);
                    MessageBagBM messageBagFC8800_18 = CmdHandler.SendMessageBagWait(messageBagFC8800_10, 5000, true);
                    MessageBagBM messageBagFC8800_19 = CmdHandler.SendMessageBagWait(messageBagFC8800_11, 5000, true);
                    MessageBagBM messageBagFC8800_20 = CmdHandler.SendMessageBagWait(messageBagFC8800_12, 5000, true);
                    if (messageBagFC8800_13 != null)
                        dictionary[59] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_13.Head.ResultCode);
                    if (messageBagFC8800_14 != null)
                        dictionary[61] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_14.Head.ResultCode);
                    if (messageBagFC8800_15 != null)
                        dictionary[75] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_15.Head.ResultCode);
                    if (messageBagFC8800_16 != null)
                        dictionary[78] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_16.Head.ResultCode);
                    if (messageBagFC8800_17 != null)
                        dictionary[83] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_17.Head.ResultCode);
                    if (messageBagFC8800_18 != null)
                        dictionary[94] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_18.Head.ResultCode);
                    if (messageBagFC8800_19 != null)
                        dictionary[96] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_19.Head.ResultCode);
                    if (messageBagFC8800_20 != null)
                        dictionary[98] = ResultCodeConverter.ToYKTResultCode(messageBagFC8800_20.Head.ResultCode);
                    // Success here only means the two reads worked. The caller has to check each
                    // dictionary entry, because individual writes may have failed or timed out.
                    resultAction.Invoke(YKTResultCode.OK, dictionary);
                }
                else
                {
                    // Either read returned nothing or an empty payload, so nothing was written and
                    // no per-command results exist.
                    resultAction.Invoke(YKTResultCode.Unkown, null);
                }
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Reads this door's settings into doorObj in place and returns the same object. A field
        /// whose reply is missing or too short keeps the value it had on entry.
        /// </summary>
        public virtual void Msg0xBL804026Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM messageBagFC8800_1 = new MessageBagBM(58, SN, Password);
                MessageBagBM messageBagFC8800_2 = new MessageBagBM(60, SN, Password);
                MessageBagBM messageBagFC8800_3 = new MessageBagBM(74, SN, Password);
                messageBagFC8800_3.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM messageBagFC8800_4 = new MessageBagBM(79, SN, Password);
                messageBagFC8800_4.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM messageBagFC8800_5 = new MessageBagBM(82, SN, Password);
                messageBagFC8800_5.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM messageBagFC8800_6 = new MessageBagBM(95, SN, Password);
                messageBagFC8800_6.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM messageBagFC8800_7 = new MessageBagBM(97, SN, Password);
                messageBagFC8800_7.MessageData.Add((byte)doorObj.Tag);
                MessageBagBM messageBagFC8800_8 = new MessageBagBM(99, SN, Password);
                messageBagFC8800_8.MessageData.Add((byte)doorObj.Tag);
                // The eight reads block one after another, each for up to 5000 ms, which is 40 s
                // at worst.
                MessageBagBM messageBagFC8800_9 = CmdHandler.SendMessageBagWait(messageBagFC8800_1, 5000, true);
                MessageBagBM messageBagFC8800_10 = CmdHandler.SendMessageBagWait(messageBagFC8800_2, 5000, true);
                MessageBagBM messageBagFC8800_11 = CmdHandler.SendMessageBagWait(messageBagFC8800_3, 5000, true);
                MessageBagBM messageBagFC8800_12 = CmdHandler.SendMessageBagWait(messageBagFC8800_4, 5000, true);
                MessageBagBM messageBagFC8800_13 = CmdHandler.SendMessageBagWait(messageBagFC8800_5, 5000, true);
                MessageBagBM messageBagFC8800_14 = CmdHandler.SendMessageBagWait(messageBagFC8800_6, 5000, true);
                MessageBagBM messageBagFC8800_15 = CmdHandler.SendMessageBagWait(messageBagFC8800_7, 5000, true);
                MessageBagBM messageBagFC8800_16 = CmdHandler.SendMessageBagWait(messageBagFC8800_8, 5000, true);
                // The type check protects the cast below if the reply holds some other kind of
                // payload.
                if (messageBagFC8800_9 != null && messageBagFC8800_9.MessageData.Count > 0 && messageBagFC8800_9.MessageData[0] is List<ReadCardType>)
                {
                    var arr = messageBagFC8800_9.MessageData[0] as List<ReadCardType>;
                    // The list must have at least Tag entries. For example, Tag 4 needs Count >= 4
                    // to read index 3.
                    if (arr != null && arr.Count >= doorObj.Tag)
                    {
                        doorObj.ReadCardType = (int)arr[doorObj.Tag - 1];
                    }
                }
                if (messageBagFC8800_10 != null && messageBagFC8800_10.MessageData.Count > 0 && messageBagFC8800_10.MessageData[0] is List<RelayOutputType>)
                {
                    var arr = messageBagFC8800_10.MessageData[0] as List<RelayOutputType>;
                    if (arr != null && arr.Count >= doorObj.Tag)
                    {
                        doorObj.RelayOutputType = (int)arr[doorObj.Tag - 1];
                    }
                }
                // Only the reply's second item is read; a reply with one item or fewer leaves the
                // field as it was.
                if (messageBagFC8800_11 != null && messageBagFC8800_11.MessageData.Count > 1)
                {
                    // The boxed value must be unboxed as ushort first. Unboxing a boxed ushort
                    // straight to uint would throw InvalidCastException.
                    doorObj.OpenDoorSecond = (uint)(ushort)messageBagFC8800_11.MessageData[1];
                }
                if (messageBagFC8800_12 != null && messageBagFC8800_12.MessageData.Count > 1)
                {
                    // A direct unbox, so this throws if the second item is not a boxed bool.
                    doorObj.UseIllegalCardReadAlarm = (bool)messageBagFC8800_12.MessageData[1];
                }
                if (messageBagFC8800_13 != null && messageBagFC8800_13.MessageData.Count > 1)
                {
                    doorObj.UseFQH = (bool)messageBagFC8800_13.MessageData[1];
                }
                if (messageBagFC8800_14 != null && messageBagFC8800_14.MessageData.Count > 1)
                {
                    doorObj.UseSoundMsg = (bool)messageBagFC8800_14.MessageData[1];
                }
                if (messageBagFC8800_15 != null && messageBagFC8800_15.MessageData.Count > 1)
                {
                    doorObj.UseTogetherReadCardOpenDoor = (bool)messageBagFC8800_15.MessageData[1];
                }
                if (messageBagFC8800_16 != null && messageBagFC8800_16.MessageData.Count > 1)
                {
                    doorObj.UseKeyboardManager = (bool)messageBagFC8800_16.MessageData[1];
                }
                // Success is reported even when some or all reads failed, in which case doorObj
                // still has its incoming values.
                resultAction.Invoke(YKTResultCode.OK, doorObj);
            }
            else
            {
                // doorObj is returned unchanged so the caller still has an object to work with.
                resultAction.Invoke(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Replaces the accepted-card time windows for one door with the entries in doorObj.
        /// </summary>
        public virtual void Msg0xBL804027Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if(IsConnect)
            {
                // An empty or null list is rejected before anything is sent, so this method never
                // clears a door's windows.
                if (doorObj.ReadCardValidataTimeList != null && doorObj.ReadCardValidataTimeList.Count > 0)
                {
                    ReadCardValidataInfo readCardValidataInfo = new ReadCardValidataInfo();
                    // Grouping by Week puts each day's entries together. Groups follow the order
                    // in which each Week value first appears, and entries keep their list order
                    // within a group. For example, Week values 1,2,1 are sent as 1,1,2.
                    var sortList = doorObj.ReadCardValidataTimeList.GroupBy(c => c.Week).ToDictionary(c => c.Key, c => c.ToList());
                    foreach (var kv in sortList)
                    {
                        foreach (var item in kv.Value)
                        {
                            // Only start, end and mode are copied. Week decides only the position
                            // in the list and is not stored in the interval itself.
                            readCardValidataInfo.TimeIntervalList.Add(new TimeIntervalInfo(item.StartTime, item.EndTime,
                                (ReadCardValidataMode) item.Mode));
                        }
                    }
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
