/*
 * Downloads a door's parameters to the controller, initializes the device, reads port status, and
 * sets or reads the open-door timeout. Door download chains the per-parameter handlers through
 * their callbacks. Each step starts only after the previous one reports OK, and it receives the
 * door object the previous step passed back. The first failure is logged and ends the chain with
 * that step's code. Initialization sends its messages with blocking waits, then sends the per-door
 * alarm times one after another and reports OK. The other three methods send one message
 * asynchronously and map the reply or timeout.
 */
using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 门禁控制器604 服务器端句柄类。
    /// </summary>
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// 修改门的参数信息
        /// </summary>
        /// <param name="doorObj">门信息</param>
        /// <param name="resultAction">修改结果的响应委托</param>
        public override void Msg0xBL804076Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            // BM601, BM602 and BM604 take the ten-step path, which adds 804048 before and 804072
            // after the 804038 step. Every other type takes the eight-step path below. That path
            // skips those two steps and may adjust the valid mode before 804038.
            if (Device.ObjectType == ObjectType.BM601 || Device.ObjectType == ObjectType.BM602 || Device.ObjectType == ObjectType.BM604)
            {
                //指令从上往下执行
                //下载门的基本参数
                this.Msg0xBL804026Handler(doorObj, (resultCode, newDoor1) =>
                {
                    // The next handler is called only inside this OK branch. After a failure no
                    // further message is sent for this door, and resultAction fires exactly once,
                    // from the failing step.
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        //下载读卡认证方式
                        this.Msg0xBL804028Handler(newDoor1, (resultCode2, newDoor2) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //下载门的工作方式
                                this.Msg0xBL804030Handler(newDoor2, (resultCode3, newDoor3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        //下载门多卡开门验证
                                        this.Msg0xBL804048Handler(newDoor3, (resultCode4, newDoor4) =>
                                        {
                                            // Step four of the BM path. A failure here stops the
                                            // chain before 804038, 804072 and the timing, lock,
                                            // button and alarm steps.
                                            if (YKTResultCodeHelper.IsOK(resultCode4))
                                            {
                                                //下载门多卡开门
                                                this.Msg0xBL804038Handler(newDoor4, (resultCode5, newDoor5) =>
                                                {
                                                    // Step five. On OK the chain goes on to the AB-group
                                                    // step 804072. That step exists only on this path;
                                                    // the non-BM path never sends it.
                                                    if (YKTResultCodeHelper.IsOK(resultCode5))
                                                    {
                                                        //下载多卡开门AB组信息
                                                        this.Msg0xBL804072Handler(newDoor5, (resultCode6, newDoor6) =>
                                                        {
                                                            // On OK this enters the shared tail: 804032, 804034,
                                                            // 804036, 804040. The tail runs in the same order on
                                                            // both paths.
                                                            if (YKTResultCodeHelper.IsOK(resultCode6))
                                                            {
                                                                //下载门多卡开门超时参数
                                                                this.Msg0xBL804032Handler(newDoor6, (resultCode7, newDoor7) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode7))
                                                                    {
                                                                        //下载定时锁定门参数
                                                                        this.Msg0xBL804034Handler(newDoor7, (resultCode8, newDoor8) =>
                                                                        {
                                                                            if (YKTResultCodeHelper.IsOK(resultCode8))
                                                                            {
                                                                                //下载出门按钮参数信息
                                                                                this.Msg0xBL804036Handler(newDoor8, (resultCode9, newDoor9) =>
                                                                                {
                                                                                    if (YKTResultCodeHelper.IsOK(resultCode9))
                                                                                    {
                                                                                        //下载门磁报警参数信息
                                                                                        this.Msg0xBL804040Handler(newDoor9, (resultCode10, newDoor10) =>
                                                                                        {
                                                                                            // The last step ends the chain both ways. A failure
                                                                                            // is only logged, and its code and door object are
                                                                                            // passed to resultAction just as on success.
                                                                                            if (!YKTResultCodeHelper.IsOK(resultCode10))
                                                                                            {
                                                                                                Log.WriteLog(string.Format("下载门的其它参数信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode10)), LogLevel.Error);
                                                                                            }
                                                                                            // Completion of the whole chain is reported only
                                                                                            // here. On success the caller gets resultCode10 and
                                                                                            // the door object after all ten steps.
                                                                                            resultAction.Invoke(resultCode10, newDoor10);
                                                                                        });
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // Failure at step nine (804036) is reported with
                                                                                        // step nine's code and door object. Step ten is
                                                                                        // never sent.
                                                                                        Log.WriteLog(string.Format("下载门磁报警信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode9)), LogLevel.Error);
                                                                                        resultAction.Invoke(resultCode9, newDoor9);
                                                                                    }
                                                                                });
                                                                            }
                                                                            else
                                                                            {
                                                                                Log.WriteLog(string.Format("下载出门开关信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode8)), LogLevel.Error);
                                                                                resultAction.Invoke(resultCode8, newDoor8);
                                                                            }
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        Log.WriteLog(string.Format("下载定时锁定门信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode7)), LogLevel.Error);
                                                                        resultAction.Invoke(resultCode7, newDoor7);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                Log.WriteLog(string.Format("下载多卡开门AB组信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode6)), LogLevel.Error);
                                                                resultAction.Invoke(resultCode6, newDoor6);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Log.WriteLog(string.Format("下载多卡开门信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode5)), LogLevel.Error);
                                                        resultAction.Invoke(resultCode5, newDoor5);
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                Log.WriteLog(string.Format("下载门多卡开门验证失败 原因：{0}", Language.LanguageManager.GetString(resultCode4)), LogLevel.Error);
                                                resultAction.Invoke(resultCode4, newDoor4);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("下载门工作方式失败 原因：{0}", Language.LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(resultCode3, newDoor3);
                                    }
                                });
                            }
                            else
                            {
                                Log.WriteLog(string.Format("下载门读卡认证方式失败 原因：{0}", Language.LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                resultAction.Invoke(resultCode2, newDoor2);
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("下载门的基本参数失败 原因：{0}", Language.LanguageManager.GetString(resultCode)), LogLevel.Error);
                        // Failure at the first step reports newDoor1, the object that 804026
                        // returned, rather than the doorObj the caller passed in.
                        resultAction.Invoke(resultCode, newDoor1);
                    }
                });

            }
            else
            {
                //指令从上往下执行
                //下载门的基本参数
                this.Msg0xBL804026Handler(doorObj, (resultCode, newDoor1) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        //下载读卡认证方式
                        this.Msg0xBL804028Handler(newDoor1, (resultCode2, newDoor2) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //下载门的工作方式
                                this.Msg0xBL804030Handler(newDoor2, (resultCode3, newDoor3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // In the non-BM path, if the door's open mode is
                                        // multi-card, OpenDoorValidMode is forced to CountValid
                                        // before 804038 is sent. This change stays on newDoor3 and
                                        // travels through the remaining steps. For example, a door
                                        // with OpenDoorMode MutilCard and any other valid mode
                                        // comes back to the caller with CountValid.
                                        if (newDoor3.OpenDoorMode == (int)FC8800.Struct.OpenDoorMode.MutilCard)
                                        {
                                            newDoor3.OpenDoorValidMode = (int)OpenDoorValidMode.CountValid;
                                        }
                                        //下载门多卡开门验证
                                        this.Msg0xBL804038Handler(newDoor3, (resultCode5, newDoor5) =>
                                        {
                                            // Step four of this path. Its failure log uses the
                                            // same message as the BM path's 804048 step, so the
                                            // text alone does not tell the two paths apart.
                                            if (YKTResultCodeHelper.IsOK(resultCode5))
                                            {
                                                //下载门多卡开门超时参数
                                                this.Msg0xBL804032Handler(newDoor5, (resultCode7, newDoor7) =>
                                                {
                                                    // The tail from here matches the BM path: lock
                                                    // timing, then button, then alarm. Each step is
                                                    // gated on the previous OK.
                                                    if (YKTResultCodeHelper.IsOK(resultCode7))
                                                    {
                                                        //下载定时锁定门参数
                                                        this.Msg0xBL804034Handler(newDoor7, (resultCode8, newDoor8) =>
                                                        {
                                                            if (YKTResultCodeHelper.IsOK(resultCode8))
                                                            {
                                                                //下载出门按钮参数信息
                                                                this.Msg0xBL804036Handler(newDoor8, (resultCode9, newDoor9) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode9))
                                                                    {
                                                                        //下载门磁报警参数信息
                                                                        this.Msg0xBL804040Handler(newDoor9, (resultCode10, newDoor10) =>
                                                                        {
                                                                            if (!YKTResultCodeHelper.IsOK(resultCode10))
                                                                            {
                                                                                Log.WriteLog(string.Format("下载门的其它参数信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode10)), LogLevel.Error);
                                                                            }
                                                                            resultAction.Invoke(resultCode10, newDoor10);
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        Log.WriteLog(string.Format("下载门磁报警信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode9)), LogLevel.Error);
                                                                        resultAction.Invoke(resultCode9, newDoor9);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                Log.WriteLog(string.Format("下载出门开关信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode8)), LogLevel.Error);
                                                                resultAction.Invoke(resultCode8, newDoor8);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Log.WriteLog(string.Format("下载定时锁定门信息失败 原因：{0}", Language.LanguageManager.GetString(resultCode7)), LogLevel.Error);
                                                        resultAction.Invoke(resultCode7, newDoor7);
                                                    }
                                                });

                                            }
                                            else
                                            {
                                                Log.WriteLog(string.Format("下载门多卡开门验证失败 原因：{0}", Language.LanguageManager.GetString(resultCode5)), LogLevel.Error);
                                                resultAction.Invoke(resultCode5, newDoor5);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("下载门工作方式失败 原因：{0}", Language.LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(resultCode3, newDoor3);
                                    }
                                });
                            }
                            else
                            {
                                Log.WriteLog(string.Format("下载门读卡认证方式失败 原因：{0}", Language.LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                resultAction.Invoke(resultCode2, newDoor2);
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("下载门的基本参数失败 原因：{0}", Language.LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction.Invoke(resultCode, newDoor1);
                    }
                });
            }
        }

        /// <summary>
        /// 初始化指定设备的信息
        /// </summary>
        /// <param name="bLInitDeviceInfo">指令类要求操作的数据结构</param>
        /// <param name="resultAction">修改结果的响应委托</param>
        public override void Msg0xBL804077Handler(BLInitDeviceInfo bLInitDeviceInfo, Action<YKTResultCode> resultAction)
        {
            // If the device is offline, nothing is sent and the caller gets DeviceOffline
            // immediately.
            if (IsConnect)
            {
                // Only a non-null init object goes on to the optional steps. The reader-type and
                // alarm-time messages below are always sent once this check passes.
                if (bLInitDeviceInfo != null)
                {
                    if (bLInitDeviceInfo.UseInit)
                    {
                        // Pre-initialization (0x34) blocks for up to 5000 ms. Only an error code
                        // in a non-null reply is logged. A null reply is not logged. In either
                        // case the method carries on with the next step.
                        MessageBagBM bm0x34 = new MessageBagBM(0x34, SN, Password);
                        MessageBagBM resultBM0x34 = CmdHandler.SendMessageBagWait(bm0x34, 5000, true);
                        if (resultBM0x34 != null && SUResultCodeHelper.IsError(resultBM0x34.Head.ResultCode))
                        {
                            Log.WriteLog("预初始化BL/BH设备失败 原因：" + Language.LanguageManager.GetString(resultBM0x34.Head.ResultCode), LogLevel.Error);
                        }
                    }

                    if (bLInitDeviceInfo.UseDefaultPwd)
                    {
                        //修改密码
                        MessageBagBM bm0x02 = new MessageBagBM(0x02, SN, Password);
                        // The new password is sent as message data while the message header still
                        // carries the current Password. This lets the device authenticate the
                        // change.
                        bm0x02.MessageData.Add("FFFFFFFF");
                        MessageBagBM resultBM0x02 = CmdHandler.SendMessageBagWait(bm0x02, 5000, true);
                        if (resultBM0x02 != null && SUResultCodeHelper.IsOK(resultBM0x02.Head.ResultCode))
                        {
                            // Password is replaced only when the device answers OK. Every message
                            // built after this point (0x36, 0x3B, 0x4B) uses the new value, so
                            // this step must come before them. If the change fails, they keep the
                            // old password.
                            Password = "FFFFFFFF";
                        }
                    }

                    if (bLInitDeviceInfo.UseValidTime)
                    {
                        //校时
                        MessageBagBM bm0x36 = new MessageBagBM(0x36, SN, Password);
                        // Time sync sends the server's local DateTime.Now. A reported error is
                        // logged but does not stop initialization.
                        bm0x36.MessageData.Add(DateTime.Now);
                        MessageBagBM resultBM0x36 = CmdHandler.SendMessageBagWait(bm0x36, 5000, true);
                        if (resultBM0x36 != null && SUResultCodeHelper.IsError(resultBM0x36.Head.ResultCode))
                        {
                            Log.WriteLog("预设置BL/BH设备校准时间失败 原因：" + Language.LanguageManager.GetString(resultBM0x36.Head.ResultCode), LogLevel.Error);
                        }
                    }

                    //设置门的读卡器类型
                    Dictionary<int, int> doorSecondList = new Dictionary<int, int>();
                    // The list holds one reader type per door, in DoorList order, so the
                    // controller maps entries to doors by position. Wiegand26Byte3 is the default unless
                    // the door specifies another type.
                    List<ReadCardType> WGLists = new List<ReadCardType>();
                    // Each pass adds one reader type and one timeout entry for door i. With an
                    // empty DoorList, 0x3B is sent with an empty list, no 0x4B messages go out,
                    // and the method still reports OK.
                    for (int i = 0; i < bLInitDeviceInfo.DoorList.Count; i++)
                    {
                        WGLists.Add(ReadCardType.Wiegand26Byte3);
                        // Any WGType other than Wiegand26Byte3 replaces the default at the same
                        // index. This keeps WGLists aligned position by position with DoorList.
                        if (bLInitDeviceInfo.DoorList.Count > i && bLInitDeviceInfo.DoorList[i].WGType != ReadCardType.Wiegand26Byte3)
                        {
                            WGLists[i] = bLInitDeviceInfo.DoorList[i].WGType;
                        }
                        // Keys are door numbers counted from 1. For three doors with Second values
                        // 10, 20 and 30, the dictionary holds {1:10, 2:20, 3:30}. Each i is
                        // distinct, so Add never sees a duplicate key.
                        doorSecondList.Add(i + 1, bLInitDeviceInfo.DoorList[i].Second);
                    }
                    MessageBagBM bm0x3B = new MessageBagBM(0x3B, SN, Password);
                    bm0x3B.MessageData.Add(WGLists);
                    // The reply to the reader-type message is not inspected. A failure or null
                    // here does not change the final result.
                    CmdHandler.SendMessageBagWait(bm0x3B, 5000, true);

                    //设置门超时报警时间
                    List<KeyValuePair<int, int>> doorSecondPairList = doorSecondList.ToList();
                    // Each item handler finishes its blocking send before calling nextAction to
                    // move on. The second delegate runs after the last item and delivers the only
                    // result of a successful initialization.
                    CommFunction.AsynForeachList(doorSecondPairList, (item, nextAction) =>
                    {
                        MessageBagBM bm0x4B = new MessageBagBM(0x4B, SN, Password);
                        // The door number becomes a byte and the seconds become a ushort. Under
                        // C#'s default unchecked casts, a Second of 70000 would be sent as 4464
                        // (70000 − 65536), and a door number above 255 would wrap the same way.
                        bm0x4B.MessageData.Add((byte)item.Key);
                        bm0x4B.MessageData.Add((ushort)item.Value);
                        // Like 0x3B, the alarm-time reply is ignored, and the loop moves on after
                        // each blocking wait of up to 5000 ms.
                        CmdHandler.SendMessageBagWait(bm0x4B, 5000, true);
                        nextAction();
                    }, () =>
                    {
                        // OK is reported whatever the replies to 0x34, 0x36, 0x3B or 0x4B were.
                        // Only the password step changes state based on its reply.
                        resultAction(YKTResultCode.OK);
                    });
                }
                else
                {
                    // A null init object is reported with ParamsError, and nothing is sent to
                    // the controller.
                    resultAction(YKTResultCode.ParamsError);
                }
            }
            else
            {
                // Offline is checked before the null check. A null init object on a disconnected
                // device therefore reports DeviceOffline, not ParamsError.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取门端口状态信息
        /// </summary>
        /// <param name="resultAction">处理结果的响应委托</param>
        public override void Msg0xBL804032Handler(Action<YKTResultCode, PortStatusInfo> resultAction)
        {
            if (IsConnect)
            {
                // This no-argument overload reads port status. The door-chain steps instead call
                // the overload that takes a door and a door callback.
                MessageBagBM bm0x32 = new MessageBagBM(0x32, SN, Password);
                CmdHandler.SendMessageBag(bm0x32,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // Unlike the blocking sends in initialization, this reply arrives in a
                        // callback. Its wait is TimeOutMillSec, not the fixed 12000 ms used by the
                        // timeout get and set methods.
                        if (timeout == false)
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // The first data element is cast with as. If it is not a
                                // PortStatusInfo, the caller gets null alongside the device's
                                // mapped result code.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as PortStatusInfo);
                            }
                            else
                            {
                                Log.WriteLog(string.Format("未获取到参数 IP：{0}", (this.Device as MJNetDevice).IP), LogLevel.Error);
                                // An empty reply is logged with the device IP but still reported
                                // as OK with a null status. Callers must therefore check the
                                // status for null even on success.
                                resultAction(YKTResultCode.OK, null);
                            }
                        }
                        else
                        {
                            // A timeout here is mapped from the protocol's timeout code, whereas
                            // the door-open-timeout get and set methods report Timeout
                            // instead.
                            resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), null);
                        }
                    }, TimeOutMillSec, null);
            }
            else
            {
                // Offline is reported with a null status and no message is sent.
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 设置开门超时时间
        /// </summary>
        /// <param name="time">开门超时时间</param>
        /// <param name="resultAction">处理结果的响应委托</param>
        public override void Msg0xBL80409DHandler(ushort time, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM bm0x9D = new MessageBagBM(0x9D, SN, Password);
                // The timeout value is added as a ushort, so it is limited to 0–65535. The unit is
                // whatever the device expects.
                bm0x9D.MessageData.Add(time);
                CmdHandler.SendMessageBag(bm0x9D,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (timeout == false)
                        {
                            // On a reply, the device's own result code is converted and passed on.
                            // The method does not inspect any data that comes back.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        }
                        else
                        {
                            // A missing reply within 12000 ms is reported as
                            // YKTResultCode.Timeout.
                            resultAction(YKTResultCode.Timeout);
                        }
                    }, 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 读取开门超时时间
        /// </summary>
        /// <param name="resultAction">处理结果的响应委托</param>
        public override void Msg0xBL80409EHandler(Action<YKTResultCode, ushort> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM bm0x9E = new MessageBagBM(0x9E, SN, Password);
                CmdHandler.SendMessageBag(bm0x9E,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (timeout == false)
                        {
                            // If the reply has no data, the caller receives 0 with the device's
                            // result code. A genuine zero setting cannot be told apart from a
                            // missing value.
                            ushort timeoutTime = 0;
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // This is an unboxing cast. The element must be a boxed ushort
                                // exactly, or the cast throws InvalidCastException inside the
                                // callback.
                                timeoutTime = (ushort)msgRnd.MessageData[0];
                            }
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), timeoutTime);
                        }
                        else
                        {
                            // A timeout reports YKTResultCode.Timeout with 0 as the time.
                            resultAction(YKTResultCode.Timeout, 0);
                        }
                    }, 12000, null);
            }
            else
            {
                // Offline reports DeviceOffline with 0, and no 0x9E message is sent.
                resultAction(YKTResultCode.DeviceOffline, 0);
            }
        }
    }
}
