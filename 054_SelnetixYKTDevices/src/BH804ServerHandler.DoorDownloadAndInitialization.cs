/*
 * Downloads door settings to a device and initializes it over the BM message protocol, and also
 * exposes two single-message commands. The door download chains many per-parameter handlers. Each
 * takes the door object returned by the step before it, and the chain stops at the first failed
 * step. Device initialization works in a different way: it sends blocking requests one after
 * another using the current SN and Password. It then walks the per-door pairs one at a time and
 * reports OK only at the end. The two smaller commands each send one message asynchronously and
 * turn the reply or the timeout into a YKTResultCode for the caller.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// Runs the door-parameter download as a sequence of callback-driven handler calls. Each
        /// step runs only after the previous callback reports OK, and it gets the door object that
        /// callback returned rather than the original doorObj. The caller's resultAction receives
        /// the code and door of whichever step ended the chain: the first failing step, or the
        /// final 040 step.
        /// </summary>
        public virtual void Msg0xBL804076Handler(BHCommDoor doorObj, Action<YKT.Comm.YKTResultCode, BHCommDoor> resultAction)
        {
            // BH801, BH802 and BH804 devices get a ten-step chain. Every other device type gets a
            // seven-step chain that leaves out the 048 and 072 steps.
            if (Device.ObjectType == Selnetix.DataStructure.ObjectType.BH801 ||
                Device.ObjectType == Selnetix.DataStructure.ObjectType.BH802 ||
                Device.ObjectType == Selnetix.DataStructure.ObjectType.BH804)
            {
                // Steps in this branch run 026, 028, 030, 048, 038, 072, 032, 034, 036, 040.
                // Moving or removing one means rewiring the door and result variable passed into
                // the next lambda.
                Msg0xBL804026Handler(doorObj, (resultCode, newDoor1) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        Msg0xBL804028Handler(newDoor1, (resultCode2, newDoor2) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                Msg0xBL804030Handler(newDoor2, (resultCode3, newDoor3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // This step exists only in this branch; the other branch
                                        // goes straight from 030 to 038.
                                        Msg0xBL804048Handler(newDoor3, (resultCode4, newDoor4) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode4))
                                            {
                                                Msg0xBL804038Handler(newDoor4, (resultCode5, newDoor5) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode5))
                                                    {
                                                        // Also specific to this branch. It runs between the
                                                        // 038 and 032 steps.
                                                        Msg0xBL804072Handler(newDoor5, (resultCode6, newDoor6) =>
                                                        {
                                                            if (YKTResultCodeHelper.IsOK(resultCode6))
                                                            {
                                                                Msg0xBL804032Handler(newDoor6, (resultCode7, newDoor7) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode7))
                                                                    {
                                                                        Msg0xBL804034Handler(newDoor7, (resultCode8, newDoor8) =>
                                                                        {
                                                                            if (YKTResultCodeHelper.IsOK(resultCode8))
                                                                            {
                                                                                Msg0xBL804036Handler(newDoor8, (resultCode9, newDoor9) =>
                                                                                {
                                                                                    if (YKTResultCodeHelper.IsOK(resultCode9))
                                                                                    {
                                                                                        Msg0xBL804040Handler(newDoor9, (resultCode10, newDoor10) =>
                                                                                        {
                                                                                            // The last step invokes resultAction in both cases;
                                                                                            // a failure here only adds an error log.
                                                                                            if (!YKTResultCodeHelper.IsOK(resultCode10))
                                                                                            {
                                                                                                Log.WriteLog(string.Format("下载门的其它参数信息失败 原因：{0}", LanguageManager.GetString(resultCode10)), LogLevel.Error);
                                                                                            }
                                                                                            // A successful full chain ends here with the 040
                                                                                            // step's code and door, not with OK from an earlier
                                                                                            // step.
                                                                                            resultAction.Invoke(resultCode10, newDoor10);
                                                                                        });
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        Log.WriteLog(string.Format("下载门磁报警信息失败 原因：{0}", LanguageManager.GetString(resultCode9)), LogLevel.Error);
                                                                                        resultAction.Invoke(resultCode9, newDoor9);
                                                                                    }
                                                                                });
                                                                            }
                                                                            else {
                                                                                Log.WriteLog(string.Format("下载出门开关信息失败 原因：{0}", LanguageManager.GetString(resultCode8)), LogLevel.Error);
                                                                                resultAction.Invoke(resultCode8, newDoor8);
                                                                            }
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        Log.WriteLog(string.Format("下载定时锁定门信息失败 原因：{0}", LanguageManager.GetString(resultCode7)), LogLevel.Error);
                                                                        resultAction.Invoke(resultCode7, newDoor7);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                Log.WriteLog(string.Format("下载多卡开门AB组信息失败 原因：{0}", LanguageManager.GetString(resultCode6)), LogLevel.Error);
                                                                resultAction.Invoke(resultCode6, newDoor6);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Log.WriteLog(string.Format("下载多卡开门信息失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                                                        resultAction.Invoke(resultCode5, newDoor5);
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                Log.WriteLog(string.Format("下载门多卡开门验证失败 原因：{0}", LanguageManager.GetString(resultCode4)), LogLevel.Error);
                                               resultAction.Invoke(resultCode4, newDoor4);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("下载门工作方式失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(resultCode3, newDoor3);
                                    }
                                });
                            }
                            else
                            {
                                Log.WriteLog(string.Format("下载门读卡认证方式失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                resultAction.Invoke(resultCode2, newDoor2);
                            }
                        });
                    }
                    else
                    {
                        // On failure, each level logs a message naming its own step along with the
                        // localized reason. It then hands back that step's code and door, so none
                        // of the later handlers run.
                        Log.WriteLog(string.Format("下载门的基本参数失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction.Invoke(resultCode, newDoor1);
                    }
                });
            }
            else
            {
                // Uses the same pattern as the branch above, but with seven steps: 026, 028, 030,
                // 038, 032, 034, 036, 040.
                Msg0xBL804026Handler(doorObj, (resultCode, newDoor1) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        Msg0xBL804028Handler(newDoor1, (resultCode2, newDoor2) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                Msg0xBL804030Handler(newDoor2, (resultCode3, newDoor3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // For these device types only, a door whose OpenDoorMode
                                        // is 2 has OpenDoorValidMode forced to 2 before the 038
                                        // step receives it. Any other OpenDoorMode leaves
                                        // OpenDoorValidMode as it came back from the 030 step.
                                        if (newDoor3.OpenDoorMode == 2) { newDoor3.OpenDoorValidMode = 2; }
                                        // The result variables keep the other branch's numbering
                                        // (5, 7, 8...), so numbers 4 and 6 are skipped here.
                                        Msg0xBL804038Handler(newDoor3, (resultCode5, newDoor5) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode5))
                                            {
                                                Msg0xBL804032Handler(newDoor5, (resultCode7, newDoor7) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode7))
                                                    {
                                                        Msg0xBL804034Handler(newDoor7, (resultCode8, newDoor8) =>
                                                        {
                                                            if (YKTResultCodeHelper.IsOK(resultCode8))
                                                            {
                                                                Msg0xBL804036Handler(newDoor8, (resultCode9, newDoor9) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode9))
                                                                    {
                                                                        Msg0xBL804040Handler(newDoor9, (resultCode10, newDoor10) =>
                                                                        {
                                                                            if (!YKTResultCodeHelper.IsOK(resultCode10))
                                                                            {
                                                                                Log.WriteLog(string.Format("下载门的其它参数信息失败 原因：{0}", LanguageManager.GetString(resultCode10)), LogLevel.Error);
                                                                            }
                                                                            resultAction.Invoke(resultCode10, newDoor10);
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        Log.WriteLog(string.Format("下载门磁报警信息失败 原因：{0}", LanguageManager.GetString(resultCode9)), LogLevel.Error);
                                                                        resultAction.Invoke(resultCode9, newDoor9);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                Log.WriteLog(string.Format("下载出门开关信息失败 原因：{0}", LanguageManager.GetString(resultCode8)), LogLevel.Error);
                                                                resultAction.Invoke(resultCode8, newDoor8);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Log.WriteLog(string.Format("下载定时锁定门信息失败 原因：{0}", LanguageManager.GetString(resultCode7)), LogLevel.Error);
                                                        resultAction.Invoke(resultCode7, newDoor7);
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                Log.WriteLog(string.Format("下载多卡开门信息失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                                                resultAction.Invoke(resultCode5, newDoor5);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("下载门工作方式失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(resultCode3, newDoor3);
                                    }
                                });
                            }
                            else
                            {
                                Log.WriteLog(string.Format("下载门读卡认证方式失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                resultAction.Invoke(resultCode2, newDoor2);
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("下载门的基本参数失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction.Invoke(resultCode, newDoor1);
                    }
                });
            }
        }
        /// <summary>
        /// Initializes the device from bLInitDeviceInfo. It runs optional pre-steps, then sends one
        /// reader-type list covering all doors, then one message per door. Every send before the
        /// per-door loop is blocking, so those steps finish in order before the loop starts.
        /// </summary>
        public virtual void Msg0xBL804077Handler(BLInitDeviceInfo bLInitDeviceInfo, Action<YKTResultCode> resultAction)
        {
            // Nothing is sent when the device is not connected; the caller gets DeviceOffline
            // immediately.
            if (IsConnect)
            {
                // A null bLInitDeviceInfo is reported as Timeout rather than with a separate code.
                if (bLInitDeviceInfo != null)
                {
                    if (bLInitDeviceInfo.UseInit)
                    {
                        // Sent only when UseInit is set; the message carries no data beyond SN and
                        // Password.
                        MessageBagBM msg2Init = new MessageBagBM(MessageIDBM.RST_BM_0x00000034, SN, Password);
                        MessageBagBM rstInit = CmdHandler.SendMessageBagWait(msg2Init);
                        // Only a reply with an error code is logged. A null reply is ignored, and
                        // either way initialization goes on to the next steps.
                        if (rstInit != null && SUResultCodeHelper.IsError(rstInit.Head.ResultCode))
                        {
                            Log.WriteLog("预初始化BL/BH设备失败 原因：" + LanguageManager.GetString(rstInit.Head.ResultCode),LogLevel.Error);                            
                        }
                    }


                    // Sets the device password to the fixed eight-character value when
                    // UseDefaultPwd is set.
                    if (bLInitDeviceInfo.UseDefaultPwd)
                    {
                        MessageBagBM msg2SetPwd = new MessageBagBM(MessageIDBM.RST_BM_0x00000002, SN, Password);
                        msg2SetPwd.MessageData.Add("FFFFFFFF");
                        MessageBagBM rstSetPwd = CmdHandler.SendMessageBagWait(msg2SetPwd);
                        if (rstSetPwd != null && SUResultCodeHelper.IsOK(rstSetPwd.Head.ResultCode))
                        {
                            // Password is updated only after the device confirms OK. Every message
                            // built after this point, including the per-door ones, uses the new
                            // value. If the reply fails or is null, the old Password stays in use.
                            Password = "FFFFFFFF";
                        }
                    }

                    // When UseValidTime is set, this step sends the local clock time taken at the
                    // moment the message is built.
                    if (bLInitDeviceInfo.UseValidTime)
                    {
                        MessageBagBM msg2SetValidTime = new MessageBagBM(MessageIDBM.RST_BM_0x00000036, SN, Password);
                        // DateTime.Now is local time, not UTC.
                        msg2SetValidTime.MessageData.Add(DateTime.Now);
                        MessageBagBM rstValidTime = CmdHandler.SendMessageBagWait(msg2SetValidTime);
                        if (rstValidTime != null && SUResultCodeHelper.IsError(rstValidTime.Head.ResultCode))
                        {
                            Log.WriteLog("预设置BL/BH设备校准时间失败 原因：" + LanguageManager.GetString(rstValidTime.Head.ResultCode),LogLevel.Error);
                        }
                    }

                    // Maps 1-based door numbers to each door's Second value; keys come from the
                    // loop index, so they cannot repeat.
                    Dictionary<int, int> backLockDoorPortsOutAlarmDictionary = new Dictionary<int, int>();
                    List<Selnetix.FC8800.Struct.ReadCardType> readCardTypeList = new List<FC8800.Struct.ReadCardType>();

                    // Builds both collections in DoorList order, one entry per door. An empty
                    // DoorList gives an empty reader list and no per-door messages.
                    for (int i = 0; i < bLInitDeviceInfo.DoorList.Count; i++)
                    {
                        // The entry defaults to Wiegand26Byte3 and is only replaced when the door names a
                        // reader type.
                        readCardTypeList.Add(FC8800.Struct.ReadCardType.Wiegand26Byte3);

                        // The Count check always holds inside this loop. In effect the entry
                        // changes only when WGType is something other than the default.
                        if (bLInitDeviceInfo.DoorList.Count > i && bLInitDeviceInfo.DoorList[i].WGType != FC8800.Struct.ReadCardType.Wiegand26Byte3)
                        {
                            readCardTypeList[i] = bLInitDeviceInfo.DoorList[i].WGType;
                        }

                        // Door i is stored under key i + 1: the first door becomes door 1, the
                        // second door 2, and so on.
                        backLockDoorPortsOutAlarmDictionary.Add(i + 1, bLInitDeviceInfo.DoorList[i].Second);
                    }

                    MessageBagBM msg2SetReadCardType = new MessageBagBM(MessageIDBM.RST_BM_0x0000003B, SN, Password);
                    msg2SetReadCardType.MessageData.Add(readCardTypeList);
                    // The whole reader-type list goes in one message, and its reply is not
                    // checked.
                    CmdHandler.SendMessageBagWait(msg2SetReadCardType);


                    // The dictionary is copied into a list so the async iterator can walk the
                    // pairs one after another.
                    List<KeyValuePair<int, int>> backLockDoorPortsOutAlarmDictionaryList = backLockDoorPortsOutAlarmDictionary.ToList();
                    // Each item's action sends one message and then calls nextAction, which moves
                    // to the next pair. The final lambda runs after all pairs are done.
                    CommFunction.AsynForeachList(backLockDoorPortsOutAlarmDictionaryList, (item, nextAction) =>
                    {
                        MessageBagBM msg2BackLockDoors = new MessageBagBM(MessageIDBM.RST_BM_0x0000004B, SN, Password);
                        // The door number goes out as a byte and Second as a ushort. In an
                        // unchecked context, Second = 70000 would be sent as 70000 − 65536 = 4464.
                        msg2BackLockDoors.MessageData.Add((byte)item.Key);
                        msg2BackLockDoors.MessageData.Add((ushort)item.Value);
                        CmdHandler.SendMessageBagWait(msg2BackLockDoors);
                        // The reply to each per-door message is ignored, so a rejected door does
                        // not stop the later ones.
                        nextAction.Invoke();
                    }, () =>
                    {
                        // OK is reported whatever the individual replies were; only the offline
                        // and null-input cases return anything else.
                        resultAction.Invoke(YKTResultCode.OK);
                    });
                }
                else
                {
                    // Reached only when bLInitDeviceInfo is null while connected.
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }

        #region BL_BH门电子继电器的锁定解锁协议
        /// <summary>
        /// Reads port status with a single asynchronous request. This overload takes no door
        /// object, so it is separate from the door-chain step of the same name.
        /// </summary>
        public virtual void Msg0xBL804032Handler(Action<YKTResultCode, PortStatusInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgSnd = new MessageBagBM(MessageIDBM.RST_BM_0x00000032,
                    SN, Password);
                // The callback runs when a reply arrives or when TimeOutMillSec passes. The
                // timeout flag tells the two cases apart.
                CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A reply without data items is not treated as an error code.
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // The first data item is cast with as. If it is not a PortStatusInfo,
                            // the caller gets the converted result code with a null status.
                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as PortStatusInfo);
                        }
                        else
                        {
                            // An empty reply is logged together with the device IP and then
                            // reported as OK with a null status. Callers must therefore check for
                            // null even on OK.
                            Log.WriteLog(string.Format("未获取到参数 IP：{0}", (Device as MJNetDevice).IP),LogLevel.Error);
                            resultAction.Invoke(YKTResultCode.OK, null);
                        }
                    }
                    else
                    {
                        // On timeout, the ResultCodeFC8800.无应答 value is converted to a
                        // YKTResultCode instead of returning YKTResultCode.Timeout.
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), null);
                    }

                }, TimeOutMillSec);
            }
            else
            {
                // When the device is offline, no message is sent and the status is null.
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion 
        #region F370_F396门上屏相关

        /// <summary>
        /// Sends one ushort time value to the device and reports only the converted result code. It
        /// waits 12 * 1000 = 12000 ms, a fixed value that does not use TimeOutMillSec.
        /// </summary>
        public virtual void Msg0xBL80409DHandler(ushort time, Action<YKT.Comm.YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msg = new MessageBagBM(MessageIDBM.RST_BM_0x0000009D,
                SN, Password);
                // The ushort is added as the only payload item, so the protocol encodes its width.
                msg.MessageData.Add(time);
                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A reply is converted from its header result code; any message data is
                        // ignored.
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        // Unlike the status request above, this method reports a timeout directly
                        // as YKTResultCode.Timeout.
                        resultAction.Invoke(YKT.Comm.YKTResultCode.Timeout);
                    }

                }, 12 * 1000);
            }
            else
            {
                // The offline check comes first, so an offline device gets no message.
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

    }
}
