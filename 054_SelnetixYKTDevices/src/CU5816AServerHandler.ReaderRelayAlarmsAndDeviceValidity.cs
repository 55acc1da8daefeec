/*
 * Sends settings and control commands to a CU5816A device as FC8864 message bags, each addressed
 * with the handler's SN and Password and handed to CmdHandler.SendMessageBag. Outcomes come back
 * asynchronously through the resultAction callback, which runs inside the response callback rather
 * than before the method returns. Apart from the first handler, each handler checks IsConnect
 * first and reports DeviceOffline without sending when there is no connection. Two handlers read a
 * list from the device, overwrite chosen entries and send the whole list back, nesting the write
 * inside the read's callback so the write only goes out after a successful read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using ResultCode = Selnetix.YKT.Comm.YKTResultCode;
namespace Selnetix.YKT.Devices
{
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// Writes exactly one device setting, chosen by cmd, taking the value from the matching
        /// properties of device; each case pairs a command code with its payload. Unlike the other
        /// handlers it does not test IsConnect before building the bag.
        /// </summary>
        public void Msg0xCU5816052Handler(CU5816A device, int cmd, Action<ResultCode> resultAction)
        {
            // A null device is rejected before cmd is looked at, so a bad cmd with a null device
            // reports ParamsError.
            if(device!=null)
            {
                // Stays null unless a case below builds a bag, and that null is what later selects
                // the InvalidCmd path.
                MessageBagFC8864 msgBag = null;
                switch(cmd)
                {
                    case 0:
                        msgBag = new MessageBagFC8864(22, SN, Password); 
                        msgBag.MessageData.Add((ReadCardType)device.ReadCardType);
                        break;
                    case 1:
                        msgBag = new MessageBagFC8864(8, SN, Password);
                        msgBag.MessageData.Add((SaveRecordMode)device.SaveRecordMode);
                        break;
                    case 2:
                        msgBag = new MessageBagFC8864(10, SN, Password);
                        msgBag.MessageData.Add(device.UseKeyboardManager);
                        break;
                    case 3:
                        // The enable flag and the password travel together in one bag, added in
                        // this order.
                        msgBag = new MessageBagFC8864(45, SN, Password);
                        msgBag.MessageData.Add(device.UseKeyboardPwd);
                        msgBag.MessageData.Add(device.KeyboardPwd);
                        break;
                    case 4:
                        msgBag = new MessageBagFC8864(12, SN, Password);
                        msgBag.MessageData.Add(device.CurrentFireFightingAlarmType);
                        break;
                    case 5:
                        // Three values share command 16: the repeat-card flag, the interval and
                        // the check mode.
                        msgBag = new MessageBagFC8864(16, SN, Password);
                        msgBag.MessageData.Add(device.UseRepeatCardInterval);
                        // The explicit cast narrows the interval to UInt16; in an unchecked
                        // context a value of 70000 would wrap to 70000 - 65536 = 4464.
                        msgBag.MessageData.Add((UInt16)device.ReadCardTimeIntervalSecond);
                        msgBag.MessageData.Add(device.CheckMode);
                        break;
                    case 6:
                        msgBag = new MessageBagFC8864(18, SN, Password);
                        msgBag.MessageData.Add((ReadCardDataValidataMode)device.UseReadCardValidata);
                        break;
                    case 7:
                        msgBag = new MessageBagFC8864(20, SN, Password);
                        msgBag.MessageData.Add(device.UseMainBoardBuzzer);
                        break;
                    case 8:
                        msgBag = new MessageBagFC8864(26, SN, Password);
                        msgBag.MessageData.Add(device.UseIllegalCardAlarm);
                        break;
                    case 9:
                        msgBag = new MessageBagFC8864(28, SN, Password);
                        // The flag, the duress password and the alarm mode are sent together, so
                        // changing one of them resends all three.
                        msgBag.MessageData.Add(device.UseDuressAlarmPassword);
                        msgBag.MessageData.Add(device.DuressPasswrod);
                        msgBag.MessageData.Add((AlarmMode)device.DuressAlarmMode);
                        break;
                    case 10:
                        msgBag = new MessageBagFC8864(30, SN, Password);
                        msgBag.MessageData.Add(device.UseCardBecomeDueRemind);
                        break;
                    case 12:
                        // Four sound settings are gathered into one ReadCardSoundInfo object,
                        // which goes into the bag as a single payload item with command 32.
                        ReadCardSoundInfo readSoundInfo = new ReadCardSoundInfo();
                        readSoundInfo.SoundStatus = device.UseSoundMsg;
                        readSoundInfo.MsgOrder =(SoundMsgType)device.SoundMsgType;
                        readSoundInfo.StartTime =device.SoundMsgBeginTime;
                        readSoundInfo.EndTime = device.SoundMsgEndTime;
                        msgBag = new MessageBagFC8864(32, SN, Password);
                        msgBag.MessageData.Add(readSoundInfo);
                        break;
                    // Any cmd with no case, including 11, leaves msgBag null and reports
                    // InvalidCmd below without sending anything.
                    default:
                        break;
                }
                // Waits up to 12000 ms. On timeout the callback reports Timeout, otherwise it
                // converts the device's head result code, so success and error replies both reach
                // resultAction.
                if(msgBag!=null)
                    CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) => 
                    {
                        if (timeout)
                            resultAction(ResultCode.Timeout);
                        else
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }), 12000);
                else
                {
                    resultAction(ResultCode.InvalidCmd);
                }
            }
            else
            {
                resultAction(ResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Raises the alarm with command 37, which carries no data. When there is no connection,
        /// the method reports DeviceOffline without sending.
        /// </summary>
        public void Msg0xCU5816053Handler(DeviceAlarmType deviceAlarmType, Action<ResultCode> resultAction)
        {
            // The deviceAlarmType argument is not placed in the bag; only the command code, SN and
            // Password are sent.
            if (IsConnect)
            {
                MessageBagFC8864 msgBag = null;
                msgBag = new MessageBagFC8864(37, SN, Password);
                CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction(ResultCode.Timeout);
                        return;
                    }
                    // Only error results are logged, using the localized text for the code; the
                    // converted code is reported in both cases.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        Selnetix.Comm.Log.WriteLog(String.Format("触发报警失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }), 12000);
            }
            else
            {
                resultAction(ResultCode.DeviceOffline);
            }
            
        }

        /// <summary>
        /// Sends command 38 with no payload, following the same flow as the alarm handler above:
        /// offline check, 12000 ms wait, Timeout on timeout, log on error, then the converted code.
        /// </summary>
        public void Msg0xCU5816054Handler(DeviceAlarmType deviceAlarmType, Action<ResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgBag = null;
                msgBag = new MessageBagFC8864(38, SN, Password);
                CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction(ResultCode.Timeout);
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                        Selnetix.Comm.Log.WriteLog(String.Format("解除消防报警失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }), 12000);
            }
            else
            {
                resultAction(ResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Updates some entries of a ushort list on the device. Command 63 reads the full list,
        /// entries named by timeDic are replaced, and command 64 writes the full list back. Keys
        /// are 1-based positions in that list.
        /// </summary>
        public void Msg0xCU5816055Handler(Dictionary<int,ushort> timeDic, Action<ResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgBag = new MessageBagFC8864(63, SN, Password);
                CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction(ResultCode.Timeout);
                        return;
                    }
                    // On a read error the failure is logged and the callback returns before the
                    // write is built, so nothing is sent with command 64.
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog(String.Format("获取开锁时长失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                        return;
                    }
                    // Copies the reply items in order, so position i in timeList is the i-th value
                    // the device returned.
                    List<ushort> timeList = new List<ushort>();
                    foreach (var item in msgRnd.MessageData)
                    {
                        timeList.Add((ushort)item);
                    }
                    foreach(var v in timeDic)
                    {
                        // Key 1 maps to index 0. For example, a reply of [3, 5, 8] with timeDic
                        // {2: 10} becomes [3, 10, 8]. A key of 0 or above the list's count throws
                        // ArgumentOutOfRangeException from the List indexer.
                        timeList[v.Key-1] = v.Value;
                    }
                    // Entries not named in timeDic keep the values just read, so the write changes
                    // only the requested positions.
                    MessageBagFC8864 msgBag1 = new MessageBagFC8864(64, SN, Password);
                    msgBag1.MessageData.Add(timeList);
                    CmdHandler.SendMessageBag(msgBag1, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm2, msgRnd2, msgRst2, isTimeout2, userData2) =>
                    {
                        // A timeout of the write is reported as Timeout. Otherwise the
                        // device's write result code is converted and reported.
                        if (isTimeout2)
                        {
                            resultAction(ResultCode.Timeout);
                            return;
                        }
                        if (SUResultCodeHelper.IsError(msgRnd2.Head.ResultCode))
                            Selnetix.Comm.Log.WriteLog(String.Format("设置开锁时长失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd2.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                    }), 12000);
                }), 12000);
            }
            else
            {
                resultAction(ResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Does the same read, patch and write cycle as the handler above, but for relay output
        /// types, using command 51 to read and command 52 to write.
        /// </summary>
        public void Msg0xCU5816056Handler(Dictionary<int, RelayOutputType> relayOutputTypeDic, Action<ResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgBag = new MessageBagFC8864(51, SN, Password);
                CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, isTimeout, userData) =>
                {
                    if (isTimeout)
                    {
                        resultAction(ResultCode.Timeout);
                        return;
                    }
                    if (SUResultCodeHelper.IsError(msgRnd.Head.ResultCode))
                    {
                        Selnetix.Comm.Log.WriteLog(String.Format("获取继电器状态失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                        return;
                    }
                    // Takes the first payload item as the whole relay list instead of copying item
                    // by item as the ushort variant does. The list from the reply is modified in
                    // place and then sent.
                    List<RelayOutputType> relayOutputList = msgRnd.MessageData[0] as List<RelayOutputType>;
                    foreach (var v in relayOutputTypeDic)
                    {
                        // Uses the same 1-based mapping: key 3 overwrites index 2, and a key
                        // outside 1..Count throws from the indexer.
                        relayOutputList[v.Key - 1] = v.Value;
                    }
                    MessageBagFC8864 msgBag1 = new MessageBagFC8864(52, SN, Password);
                    msgBag1.MessageData.Add(relayOutputList);
                    CmdHandler.SendMessageBag(msgBag1, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm2, msgRnd2, msgRst2, isTimeout2, userData2) =>
                    {
                        // A timeout on the write is reported as Timeout even though the read
                        // already succeeded.
                        if (isTimeout2)
                        {
                            resultAction(ResultCode.Timeout);
                            return;
                        }
                        if (SUResultCodeHelper.IsError(msgRnd2.Head.ResultCode))
                            Selnetix.Comm.Log.WriteLog(String.Format("设置继电器状态失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(msgRnd2.Head.ResultCode)), Selnetix.Comm.LogLevel.Error);
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                    }), 12000);
                }), 12000);
            }
            else
            {
                resultAction(ResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Sends days as the only payload item with command 156. Unlike the other handlers, the
        /// wait is set by the caller and defaults to 3000 ms instead of a fixed 12000 ms.
        /// </summary>
        public void Msg0xCU58160FFHandler(ushort days, Action<ResultCode> resultAction, int timeOutMillSec = 3000)
        {
            if(IsConnect)
            {
                MessageBagFC8864 msgBag = new MessageBagFC8864(156,SN,Password);
                // days is a ushort, so the payload item is a 16-bit value with a range of 0 to
                // 65535.
                msgBag.MessageData.Add(days);
                CmdHandler.SendMessageBag(msgBag, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    // A timeout here is reported as the converted 无应答 code, not as
                    // Timeout.
                    if (timeout)
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                    else
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }), timeOutMillSec);
            }
            else
            {
                // Reports DeviceOffline right away when there is no connection, so timeOutMillSec
                // plays no part in that case.
                resultAction(ResultCode.DeviceOffline);
            }
            
        }
    }
}
