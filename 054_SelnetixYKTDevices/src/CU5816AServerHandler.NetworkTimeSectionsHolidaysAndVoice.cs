/*
 * Sends FC8864 message bags to a CU5816A device to read or change its IP settings, run
 * information, open-door time sections, holidays and voice-broadcast switch, and hands every
 * outcome to a resultAction callback instead of returning it. Most handlers follow one path: check
 * IsConnect, build a MessageBagFC8864 with the handler's SN and Password, send it through
 * CmdHandler.SendMessageBag, then in the reply callback turn a timeout into the 无应答 code and the
 * device's result code into a YKTResultCode. The IP write is the exception: it serializes the bag
 * and broadcasts it through SearchToBL, so it waits for no reply. The time-section and holiday
 * reads receive several reply packets that end with an OVER message. The bulk time-section upload
 * chains single-group uploads one after another.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Mellatro.Logic;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Selnetix.YKT.Devices
{
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        #region 配置IP地址信息（3）

        /// <summary>
        /// 查询IP
        /// </summary>
        /// <param name="resultAction">设备返回IP信息</param>
        public void Msg0xCU5816003Handler(Action<YKTResultCode, IPInfo> resultAction)
        {
            // When the device is not connected, nothing is sent and the callback runs at once on
            // the caller's thread with DeviceOffline and a null IPInfo.
            if (IsConnect)
            {
                // The READ_IPINFO_INTERFACE request carries no payload; only the message id, SN
                // and Password go into the bag.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_IPINFO_INTERFACE, SN, Password);
                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) =>
                 {
                     // A timeout is reported through the same callback as the 无应答 code converted
                     // to YKTResultCode, with no IPInfo.
                     if (timeout)
                     {
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null);
                     }
                     else if (!SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                     {
                         // A reply whose result code is not OK is passed on converted, with a null
                         // IPInfo, and its data is not read.
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                     }
                     else if (msgRnd.MessageData.Count > 0)
                     {
                         // The first data item is cast with as, so a first item of another type
                         // gives a null IPInfo rather than an exception.
                         IPInfo ipInfo = msgRnd.MessageData[0] as IPInfo;
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), ipInfo);
                         return;
                     }
                 });
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// IP修改
        /// </summary>
        /// <param name="info">ip设置信息</param>
        /// <param name="resultAction">执行结果</param>
        public void Msg0xCU5816004Handler(IPInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
//不通过服务器，直接发送广播
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.WRITE_IPINFO_INTERFACE, SN, Password);
                // The IPInfo object is the only payload of the write.
                msgSnd.MessageData.Add(info);

                // The bag is serialized here because it goes out through the broadcast sender
                // instead of CmdHandler, so no reply callback or timeout applies.
                byte[] data = msgSnd.ToBytes();
                SearchToBL.Single.Send(data);
                // OK is reported as soon as Send returns, so it confirms that the broadcast was
                // handed off, not that the device applied the new address.
                resultAction.Invoke(YKTResultCode.OK);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 读设备运行信息
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816005Handler(Action<YKTResultCode, RunInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_RUN_INFO, SN, Password);
                // This callback does not check the result code before reading data: any reply with
                // data has its first item cast to RunInfo and passed on together with the
                // converted code.
                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) =>
                 {
                     if (timeout)
                     {
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null);
                     }
                     else if (msgRnd.MessageData.Count > 0)
                     {
                         RunInfo runInfo = msgRnd.MessageData[0] as RunInfo;
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), runInfo);
                         return;
                     }
                     else
                     {
                         // A reply with no data forwards its converted result code with a null
                         // RunInfo.
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                     }
                 });
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }

        #endregion

        #region 配置时间段开门

        /// <summary>
        /// 上传一组开门时段
        /// </summary>
        /// <param name="group">时段组</param>
        /// <param name="openDoorTimeIntervalList">时段项</param>
        /// <param name="resultAction">执行返回</param>
        public void Msg0xCU5816006Handler(TimeIntervalGroup group, List<TimeIntervalInfoV2> openDoorTimeIntervalList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The payload is the group sent as a single byte, followed by the list of
                // intervals for that group, in that order.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.WRITE_OPEN_DOOR_TIME_SECTION2, SN, Password);
                msgSnd.MessageData.Add((byte)group);
                msgSnd.MessageData.Add(openDoorTimeIntervalList);
                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        return;
                    }
                    // Error codes are logged with their localized text, but in every non-timeout
                    // case the callback still receives the converted code, whether it is success
                    // or error.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"上传开门时段信息失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                    }

                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// Reads every open-door time-section group from the device and delivers them keyed by the
        /// index that each reply packet carries.
        /// </summary>
        public void Msg0xCU5816006Handler(Action<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>> resultAction)
        {
            if (IsConnect)
            {
                // The dictionary is captured by the reply lambda, so it survives across the RST
                // packets and collects one entry per index until the OVER packet arrives.
                Dictionary<int, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic = new Dictionary<int, List<TimeIntervalInfoV2>>();

                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_OPEN_DOOR_TIME_INTERVAL, SN, Password);
                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // The timeout flag is not examined here. A missing reply, or one without data,
                    // is reported as MsgError with a null dictionary.
                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                    {
//每个包的第一个参数记录索引
                        switch (msgRnd.Head.MsgID)
                        {
                            case (ushort)MessageIdFC8864.READ_OPEN_DOOR_INTERVAL_RST:
                                {
                                    // The first data item is unboxed as ushort and widened to int
                                    // to serve as the key, and the second item is the interval
                                    // list. If an index repeats, the first list is kept and later
                                    // ones are ignored.
                                    int index = (ushort)msgRnd.MessageData[0];
                                    List<TimeIntervalInfoV2> infoList = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;

                                    if (!openDoorTimeIntervalDic.ContainsKey(index))
                                    {
                                        openDoorTimeIntervalDic.Add(index, infoList);
                                    }
                                }
                                break;
                            case (ushort)MessageIdFC8864.READ_OPEN_DOOR_INTERVAL_OVER:
                                // Only the OVER packet completes the read, with OK and everything
                                // gathered so far. Message ids other than RST and OVER are
                                // ignored.
                                resultAction.Invoke(YKTResultCode.OK, openDoorTimeIntervalDic);
                                break;
                        }
                    }
                    else
                    {
                        resultAction.Invoke(YKTResultCode.MsgError, null);
                    }
                }, 10000);
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline, null);
        }

        /// <summary>
        /// 添加设备开门时段
        /// </summary>
        /// <param name="openDoorTimeIntervalDic">时段项</param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816006Handler(Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic, Action<Dictionary<TimeIntervalGroup, YKTResultCode>> resultAction)
        {
            if (IsConnect)
            {
                // This map collects one result code per group, so the caller can see which uploads
                // failed.
                Dictionary<TimeIntervalGroup, YKTResultCode> dic = new Dictionary<TimeIntervalGroup, YKTResultCode>();

                var infoList = openDoorTimeIntervalDic.ToList();
                int index = 1;
                // AsynForeachList hands each group and a nextAction to the lambda. The next
                // group's upload begins only after the previous upload's callback calls
                // nextAction, so uploads never overlap. Once the list is exhausted, the final
                // action delivers the map.
                CommFunction.AsynForeachList(infoList, new Action<KeyValuePair<TimeIntervalGroup, List<TimeIntervalInfoV2>>, Action>((item, nextAction) =>
                {
                    this.Msg0xCU5816006Handler(item.Key, item.Value, resultCode =>
                    {
                        // Keys come from the input dictionary, so they are unique and Add cannot
                        // fail on a duplicate.
                        dic.Add(item.Key, resultCode);
                        index++;
                        nextAction.Invoke();
                    });
                }), () =>
                {
                    resultAction.Invoke(dic);
                });
                return;
            }

            // When the device is offline the callback gets null instead of a map with
            // DeviceOffline entries.
            resultAction.Invoke(null);
        }

        #endregion

        #region 配置节假日

        #region 添加节假日

        /// <summary>
        /// 添加设备节假日
        /// </summary>
        /// <param name="holidayList">节假日项</param>
        /// <param name="resultAction"></param>
        public void Msg0xCU5816007Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The whole holiday list is sent as one payload item in a single request.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.WRITE_HOLIDAY_INFO, SN, Password);
                msgSnd.MessageData.Add(holidayList);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        return;
                    }
                    // Failures are only logged. The converted code still goes to the caller on the
                    // next line.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"添加节假日失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                    }

                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 查询设备节假日数据总量
        /// </summary>
        /// <param name="resultAction">执行返回</param>
        public void Msg0xCU5816007Handler(Action<YKTResultCode, ushort, ushort> resultAction)
        {
            if (IsConnect)
            {
                // Asks for the holiday capacity and the current count, returned as two ushort
                // values alongside the result code.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_HOLIDAY_INFO_COUNT, SN, Password);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), 0, 0);
                        return;
                    }
                    // Both values start at 0, so a timeout or an error reply reports zeros. On
                    // success, the first two data items are unboxed as ushort, and a boxed value
                    // of any other type would throw InvalidCastException.
                    ushort max = 0;
                    ushort seg = 0;
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"添加节假日失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                    }
                    else
                    {
                        max = (ushort)msgRnd.MessageData[0];
                        seg = (ushort)msgRnd.MessageData[1];
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), max, seg);
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline, 0, 0);
        }

        #endregion

        #region 删除节假日

        /// <summary>
        /// 删除节假日
        /// </summary>
        /// <param name="holidayList">数据包</param>
        /// <param name="resultAction">执行返回</param>
        public void Msg0xCU5816008Handler(List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.DEL_HOLIDAY_INFO, SN, Password);
                // The list of holidays to delete is the only payload.
                msgSnd.MessageData.Add(holidayList);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"删除节假日失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                    }

                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline);
        }

        #endregion

        #region 查询节假日

        /// <summary>
        /// 查询节假日
        /// </summary>
        /// <param name="resultAction">执行返回</param>
        public void Msg0xCU5816008Handler(Action<YKTResultCode, List<HolidayInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                // The read asks for all holidays, and the device answers with a series of RST
                // packets followed by one OVER packet.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_HOLIDAY_INFO, SN, Password);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null, true);
                        return;
                    }
                    // The callback can fire once per reply packet. Its bool argument is false for
                    // each RST batch and true when the sequence ends with OVER, a timeout or a
                    // failure, so a caller gathers batches until it sees true.
                    if (msgRnd.Head.IsSucceeded)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case (ushort)MessageIdFC8864.READ_HOLIDAY_RST:
                                List<HolidayInfo> holidayDic = null;
                                // The batch list is taken from the second data item, and only when
                                // at least two items are present. Otherwise the batch is passed as
                                // null with false.
                                if (msgRnd.MessageData.Count > 1)
                                {
                                    holidayDic = msgRnd.MessageData[1] as List<HolidayInfo>;
                                }
                                resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode),
                                    holidayDic, false);
                                break;
                            case (ushort)MessageIdFC8864.READ_HOLIDAY_OVER:
                                // OVER carries no records, so it delivers an empty list with true
                                // to close the sequence.
                                resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode),
                                    new List<HolidayInfo>(), true);
                                break;
                        }
                    }
                    else
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, true);
                    }
                }, 12000);
                return;
            }
            // The offline path passes false as the end flag, unlike the timeout and failure paths,
            // so a caller that waits for true receives no further call here.
            resultAction.Invoke(YKTResultCode.DeviceOffline, null, false);
        }

        #endregion

        #region 清空节假日

        /// <summary>
        /// 清空节假日
        /// </summary>
        /// <param name="resultAction">执行返回</param>
        public void Msg0xCU5816008Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // CLEAR_HOLIDAY_INFO carries no payload. Its result code is passed on without any
                // logging.
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.CLEAR_HOLIDAY_INFO, SN, Password);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        return;
                    }
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline);
        }

        #endregion

        #endregion

        #region 配置设备语音播报开关

        /// <summary>
        /// Writes the voice-broadcast switch settings to the device and reports the converted
        /// result code. Error codes are logged before being passed on.
        /// </summary>
        public void Msg0xCU5816009Handler(SpeechSoundSwitchInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.WRITE_SPEECH_SOUND_SWITCH_INFO, SN, Password);
                // The SpeechSoundSwitchInfo object is the sole payload.
                msgSnd.MessageData.Add(info);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"设备语音播报开关失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                    }

                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// Reads the voice-broadcast switch settings. On success the callback gets the settings
        /// object; on error or timeout it gets null.
        /// </summary>
        public void Msg0xCU5816009Handler(Action<YKTResultCode, SpeechSoundSwitchInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgSnd = new MessageBagFC8864((ushort)MessageIdFC8864.READ_SPEECH_SOUND_SWITCH_INFO, SN, Password);

                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null);
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog($"读取设备语音播报开关失败 原因：{LanguageManager.GetString(msgRnd.Head.ResultCode)}", Selnetix.Comm.LogLevel.Error);
                        // Error replies return here before any data is read, so the caller gets
                        // the converted error code with null settings.
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                        return;
                    }

                    // The first data item is cast with as, so an item of another type yields null
                    // settings alongside a successful code.
                    SpeechSoundSwitchInfo info = msgRnd.MessageData[0] as SpeechSoundSwitchInfo;
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), info);
                });
                return;
            }
            resultAction.Invoke(YKTResultCode.DeviceOffline, null);
        }

        #endregion

    }
}
