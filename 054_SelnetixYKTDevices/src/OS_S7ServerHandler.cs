/*
 * Drives one S7 access controller over a TCP command handler. It obtains that handler, hooks its
 * receive, close and open events, and turns each public Msg handler call into one request frame,
 * or a short sequence of frames. The device's reply is mapped to a YKTResultCode and handed to a
 * caller callback. CheckProcessErrorCode treats a 0x70 reply as carrying an error code and any
 * other reply as success, and nearly every handler funnels its reply through it. Unsolicited swipe
 * frames arrive through TcpClient_MessageBagReceived and become capture tasks and real-time
 * events. A keep-alive timer reads the device clock to track Online or Offline, and it skips its
 * turn while IsBusy is set by long card operations. Connect must run first so that CmdHandler
 * exists, and Password, taken from the device at construction and replaced by a successful 0x50
 * reply, goes into the header of most requests.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.S7.Protocol;
using Selnetix.S7.Struct;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selnetix.YKT.Comm;
using Selnetix.Config;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// S7门禁控制器 对象
    /// </summary>
    public class OS_S7ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 设备密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 每次读取次数
        /// </summary>
        public const int READ_MAX = 500;

        /// <summary>
        /// 防盗报警触发 Tag
        /// </summary>
        public const uint TamperAlarmTag34 = 0x88888888;

        /// <summary>
        /// 防盗报警触发 Tag
        /// </summary>
        public const uint TamperAlarmTag26 = 0x888888;

        /// <summary>
        /// 防盗报警解除 Tag
        /// </summary>
        public const uint RelieveTamperAlarmTag34 = 0x99999999;

        /// <summary>
        /// 防盗报警解除 Tag
        /// </summary>
        public const uint RelieveTamperAlarmTag26 = 0x999999;

        /// <summary>
        /// Counts consecutive keep-alive ticks skipped because IsBusy was set. OnKeepAlive resets
        /// it to 0 on every tick that actually sends a heartbeat, and uses it to force IsBusy off
        /// after a run of skipped ticks.
        /// </summary>
        private int Number = 0;

        /// <summary>
        /// 锁对象
        /// </summary>
        private object LockObj = new object();

        /// <summary>
        /// 创建S7200对象
        /// </summary>
        public OS_S7ServerHandler(MJNetDevice device)
            : base(device)
        {
            // The device must be a CU_S7; with any other type the as-cast yields null and reading
            // CommunicationPwd throws here, so the handler cannot be built for other controller
            // types.
            Password = (device as CU_S7).CommunicationPwd;
            // The loop body runs exactly once, so StateInfo starts with a single door sensor entry
            // in the Close state; TcpClient_Closed later resets every entry of this list, however
            // many there are.
            for (int i = 0; i < 1; i++)
            {
                // This entry does not survive the first successful heartbeat, because OnKeepAlive
                // replaces StateInfo with a new object whose DoorSensorList is cleared.
                StateInfo.DoorSensorList.Add(DoorSensorState.Close);
            }
        }

        /// <summary>
        /// 描述：获取对象类型
        /// </summary>
        public override ObjectType DeviceType
        {
            // The S7 type value is also what ServerPort passes to the configuration lookup, so
            // changing it changes the listening port this handler asks for.
            get { return ObjectType.S7; }
        }

        /// <summary>
        /// 设备端口
        /// </summary>
        public override int ServerPort
        {
            get
            {
                // The port comes from the shared device configuration keyed by the numeric device
                // type, so every S7 handler in the process uses the same server port; CheckConnect
                // does not use it.
                return DeviceConfig.Single.GetServerPort((int)DeviceType);
            }
        }

        public override DeviceState State
        {
            get
            {
                // The device counts as connected only while a command handler exists and its TCP
                // link reports open. A stale handler whose socket closed reads as Offline.
                if (CmdHandler != null)
                {
                    if (!CmdHandler.IsTcpOpen)
                    {
                        return DeviceState.Offline;
                    }
                    return DeviceState.Online;
                }
                else
                {
                    return DeviceState.Offline;
                }
            }
        }

        /// <summary>
        /// Uses the same test as State's Online case. Almost every command handler below checks it
        /// first and, when it is false, returns without calling resultAction at all, so callers get
        /// no callback rather than an error code.
        /// </summary>
        public override bool IsConnect
        {
            get
            {
                return CmdHandler != null && CmdHandler.IsTcpOpen;
            }
        }


        /// <summary>
        /// Set by Connect (and replaced by DisConnect's callback), cleared by Dispose; every send
        /// goes through it, so it must be non-null before any handler that skips the IsConnect
        /// check is called.
        /// </summary>
        public ServerComHandlerS7 CmdHandler { get; set; }

        /// <summary>
        /// 心跳间隔
        /// </summary>
        protected override int KeepAliveSec
        {
            get
            {
                return 3000;
            }
        }

        #region 监控对象方法

        /// <summary>
        /// 连接设备
        /// </summary>
        public override void Connect(Action<bool> resultAction = null)
        {
            //如果接收消息事件已存在则移除
            MJNetDevice device = Device as MJNetDevice;
            // Clears a busy flag left set by an earlier card operation that never finished, so the
            // first heartbeat after reconnecting is not skipped.
            IsBusy = false;
            // Detaches this object from the previous handler before CmdHandler is replaced, so
            // frames and close/open events from an old connection no longer reach this device.
            if (CmdHandler != null)
            {
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                CmdHandler.TcpClient.Closed -= TcpClient_Closed;
                CmdHandler.TcpClient.Opened -= TcpClient_Opened;
            }

            // Two connection modes: in client mode the handler is fetched synchronously from
            // G7ClientManager by IP; otherwise ServerManagerS7 supplies it asynchronously through
            // the callback below.
            if ((device as CU_S7).IsClientMode == true)
            {
                // This branch never calls StartKeepAliveTime, so in client mode no heartbeat runs
                // unless it was started elsewhere.
                CmdHandler = G7ClientManager.Single.GetCommHandler((Device as MJNetDevice).IP);
                bool isOpen = CmdHandler != null && CmdHandler.IsTcpOpen;
                if (isOpen)
                {
                    // Each event is removed before it is added, so even if the manager returns the
                    // same handler that is already hooked, this object ends up subscribed exactly
                    // once and does not see every frame twice.
                    CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                    CmdHandler.TcpClient.MessageBagReceived += TcpClient_MessageBagReceived;
                    CmdHandler.TcpClient.Closed -= TcpClient_Closed;
                    CmdHandler.TcpClient.Closed += TcpClient_Closed;
                    CmdHandler.TcpClient.Opened -= TcpClient_Opened;
                    CmdHandler.TcpClient.Opened += TcpClient_Opened;
                    // The connect event fires only for an open link; a handler that exists but is
                    // closed raises the disconnect event instead, and its events are left
                    // unhooked.
                    OnDeviceConnect(new DeviceEventArgs(this));
                }
                else
                {
                    OnDeviceDisConnect(new DeviceEventArgs(this));
                }

                if (resultAction != null)
                {
                    resultAction.Invoke(isOpen);
                }
                // Copies the derived State into StateInfo only in client mode; in server mode
                // StateInfo is left for the heartbeat and the open/close events to update.
                StateInfo.State = State;
            }
            else
            {
                // The handler is looked up by device IP and this device type's server port;
                // everything after this point, including resultAction, runs inside the callback,
                // so Connect may return before the result is known.
                ServerManagerS7.Single.GetServerComHandler((Device as MJNetDevice).IP, ServerPort, (serverComHandler) =>
                {
                    // CmdHandler is replaced even when the manager returns null or a closed
                    // handler, so State and IsConnect then report Offline.
                    CmdHandler = serverComHandler;
                    bool isOpen = serverComHandler != null && serverComHandler.IsTcpOpen;
                    if (isOpen)
                    {
                        CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                        CmdHandler.TcpClient.MessageBagReceived += TcpClient_MessageBagReceived;
                        CmdHandler.TcpClient.Closed -= TcpClient_Closed;
                        CmdHandler.TcpClient.Closed += TcpClient_Closed;
                        CmdHandler.TcpClient.Opened -= TcpClient_Opened;
                        CmdHandler.TcpClient.Opened += TcpClient_Opened;
                        OnDeviceConnect(new DeviceEventArgs(this));
                    }
                    else
                    {
                        OnDeviceDisConnect(new DeviceEventArgs(this));
                    }

                    //开启定时
                    StartKeepAliveTime();
                    // resultAction receives the same isOpen value that chose between the connect
                    // and disconnect events, after the keep-alive timer has been started in either
                    // case.
                    if (resultAction != null)
                    {
                        resultAction.Invoke(isOpen);
                    }
                });
            }
        }

        /// <summary>
        /// 断开与设备的连接
        /// </summary>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            // When CmdHandler is set but its link is already closed, only the receive event is
            // detached and resultAction is never called.
            if (CmdHandler != null)
            {
                // Only the receive event is removed; the Closed and Opened subscriptions stay in
                // place until Connect or another handler replacement removes them.
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                if (CmdHandler.IsTcpOpen)
                {
                    // The close is done through the manager by IP rather than on the TcpClient
                    // directly, then the manager is asked again for a handler for the same IP.
                    ServerManagerS7.Single.CloseComHandler(CmdHandler.IP);
                    // This overload takes no port; the handler it returns becomes CmdHandler, so a
                    // reopened link is picked up without a further Connect call, though its events
                    // are not hooked here.
                    ServerManagerS7.Single.GetServerComHandler(CmdHandler.IP, serverComHandler =>
                   {
                       CmdHandler = serverComHandler;
                       if (resultAction != null)
                       {
                           // Reports success when the fresh lookup yields no handler or a closed
                           // one, that is, when the device really is disconnected; an immediately
                           // reopened link reports false.
                           resultAction.Invoke(serverComHandler == null || !serverComHandler.IsTcpOpen);
                       }
                   });
                }
            }
            else if (resultAction != null)
            {
                // With no handler there is nothing to disconnect, and the caller is told false.
                resultAction.Invoke(false);
            }
            // Runs synchronously for all branches, before the asynchronous manager callback, so no
            // heartbeat fires during or after the disconnect.
            StopKeepAliveTime();
        }

        public override void Close()
        {
            // The TcpClient is checked as well as the handler because it is dereferenced for both
            // the unsubscribe and the Close call.
            if (CmdHandler != null && CmdHandler.TcpClient != null)
            {
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                // Closes the socket directly on the TcpClient, unlike DisConnect which goes
                // through ServerManagerS7; the Closed and Opened subscriptions are not removed
                // here.
                CmdHandler.TcpClient.Close();
            }
            StopKeepAliveTime();
        }

        public override void SetTcpParams(Device device, Action<bool> resultAction = null)
        {

        }

        internal override void Dispose()
        {
            // The base disposal runs before the handler is released, so anything the base class
            // tears down still sees a live CmdHandler.
            base.Dispose();
            if (CmdHandler != null)
            {
                // Only message delivery is unhooked. CmdHandler is cleared afterwards, so later
                // State reads report Offline.
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
            }
            CmdHandler = null;
        }
        #endregion

        #region 消息方法

        /// <summary>
        /// Raised by the TcpClient when the link drops; sensors are forced to Close because the
        /// real door state can no longer be known.
        /// </summary>
        void TcpClient_Closed(object sender, EventArgs e)
        {
            // Walks whatever list StateInfo currently holds, which is empty after a successful
            // heartbeat has replaced StateInfo, in which case only the state update and event
            // below take effect.
            for (int i = 0; i < StateInfo.DoorSensorList.Count; i++)
            {
                StateInfo.DoorSensorList[i] = DoorSensorState.Close;
            }
            // Re-reads State so that subscribers raised by OnDoorState see Offline.
            StateInfo.State = State;
            OnDoorState(new DeviceEventArgs(this));
            Log.WriteLog(string.Format("设备：{0} 断开连接", Device.Name), LogLevel.Info);
        }

        /// <summary>
        /// Raised when the same TcpClient reconnects; State is recomputed from CmdHandler so
        /// subscribers see Online again without waiting for the next heartbeat.
        /// </summary>
        void TcpClient_Opened(object sender, EventArgs e)
        {
            Log.WriteLog(string.Format("设备：{0} 重新连接", Device.Name), LogLevel.Info);
            StateInfo.State = State;
            OnDoorState(new DeviceEventArgs(this));
        }

        /// <summary>
        /// Receives every frame from the hooked TcpClient, including unsolicited ones; only 0x61
        /// (swipe notice) and 0x70 are recognised, other message IDs are ignored.
        /// </summary>
        void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHead_S7, MessageBag_S7> e)
        {
            if (e.MessageBag != null)
            {
                // MessageData is a list of boxed values whose types depend on the message ID; the
                // casts below assume the layout documented for 0x61.
                switch (e.MessageBag.Head.MsgID)
                {
                    case 0x61:
                        {
                            ///0x61 时间描述来自设备转发给服务器
                            ///信息体1：门控刷卡状态 byte
                            ///  0x00成功开门
                            ///  0x01 门没关过，刷卡不能开门(上一次刷卡后 门需要先关闭才能刷卡)
                            ///  0x02 无效卡，非法卡(卡号不存在)
                            ///  0x03 卡过期，卡时效过期不能开门
                            ///  0x04 门没关，刷卡不能开门
                            ///  0x05 通行时段外，节假日或刷卡不允许开门
                            ///  0xFC 防盗报警触发
                            ///  0xFD 防盗报警解除

                            ///信息体2：刷卡卡内数据 UINT64
                            ///信息体3：刷卡日期时间 DateTime
                            ulong cardNo = 0;
                            SwingCardInfo info = null;
                            // The card field arrives as a string; parsing it to ulong both
                            // validates it and gives a number to compare with the tamper tags. A
                            // non-numeric card string produces no event, only the log line below.
                            if (ulong.TryParse((string)e.MessageBag.MessageData[1], out cardNo))
                            {
                                info = new SwingCardInfo();
                                // State is the door-control outcome byte listed above, copied as
                                // an int; it is overwritten below for tamper frames.
                                info.State = (int)e.MessageBag.MessageData[0];
                                info.CardNo = (string)e.MessageBag.MessageData[1];
                                info.CreateDateTime = (DateTime)e.MessageBag.MessageData[2];
                                info.DeviceGuid = this.Device.Identity;
                                info.MonitorType = MonitorType.Device;
                                // SDID is always 255 for swipes reported by this controller.
                                info.SDID = 255;
                                // A tamper frame is recognised by its card value, not by the state
                                // byte. For example the card string "8947848" parses to 0x888888
                                // (TamperAlarmTag26), so CardNo is emptied and State becomes 0xFC;
                                // "2290649224" parses to 0x88888888 with the same result.
                                if (cardNo == TamperAlarmTag34 || cardNo == TamperAlarmTag26)
                                {
                                    info.CardNo = "";
                                    info.State = 0xFC;

                                }
                                // Likewise a card value of 0x99999999 or 0x999999, for example
                                // "10066329", turns the swipe into a tamper-alarm release with
                                // State 0xFD and an empty card number.
                                if (cardNo == RelieveTamperAlarmTag34 || cardNo == RelieveTamperAlarmTag26)
                                {
                                    info.CardNo = "";
                                    info.State = 0xFD;
                                }
                            }
                            else
                            {
                                // Only logged; the frame is dropped and no event is raised.
                                Log.WriteLog(string.Format("G7接收到刷卡通知转换卡号格式不对！"), LogLevel.Info);
                            }


                            if (info != null)
                            {
                                // The capture task is queued before subscribers are notified,
                                // using the same SwingCardInfo instance for both.
                                CaptureManager.Single.AddCaptureTask(this.Device, info);
                                OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                            }
                            else
                            {
                                return;
                            }
                        }
                        break;

                    // An unsolicited 0x70 frame is read but produces no state change or event.
                    case 0x70://心跳包返回值
                        {
                            byte _pass = (byte)e.MessageBag.MessageData[0];
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 判断执行是否成功
        /// </summary>
        /// <param name="msgBag"></param>
        public ResultCode_S7 CheckProcessErrorCode(MessageBag_S7 msgBag)
        {
            // A null reply is how a lost response is reported, so it maps to Timeout
            // rather than OK.
            if (msgBag != null)
            {
                //设备未能执行命令
                if (msgBag.Head.MsgID == 0x70 && msgBag.MessageData.Count > 0)
                {
                    // The first body item is a boxed byte holding the device's error code, cast
                    // straight to ResultCode_S7; any reply with another MsgID, and a 0x70 reply
                    // with no body, count as OK whatever they contain.
                    byte errorcode = (byte)msgBag.MessageData[0];
                    return (ResultCode_S7)errorcode;
                }
                return ResultCode_S7.OK;
            }
            return ResultCode_S7.Timeout;
        }

        /// <summary>
        ////     tag=0x1c:发送读取设备事件参数
        ///信息体1: YYYY:MM:DD-ww hh：mm:ss   
        //21-01-27-0 19:49:35 
        /// </summary>
        public void Msg0x0000001CHandler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            // Like the handlers that follow, this returns with no callback when the link is down.
            if (!IsConnect)
                return;
            // resultInfo is returned even on failure, with StartTime left at its default unless a
            // valid reply fills it.
            S7CommInfo resultInfo = new S7CommInfo();
            DateTimeInfo time = new DateTimeInfo();
            time.DTime = info.StartTime;
            // Every request is built as a message ID plus a password in the header, with the body
            // items added in the order the device expects; here the body is the requested time
            // wrapped in DateTimeInfo.
            MessageBag_S7 m_MessageBag1C = new MessageBag_S7(0x1C, Password);
            m_MessageBag1C.MessageData.Add(time);
            YKTResultCode resultCode = YKTResultCode.OK;
            // The reply callback receives the reply bag (msgRnd) and a timeout flag; the last
            // argument here is the wait in milliseconds. All fields the callback writes are locals
            // captured by the lambda, so each call has its own result state.
            CmdHandler.SendMessageBag(m_MessageBag1C, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // A timed-out exchange is reported as Timeout without touching msgRnd.
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    // Otherwise the device's answer is first classified by CheckProcessErrorCode
                    // and then translated into the application's result code, the same two-step
                    // mapping used throughout this class.
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    // The body is read only when the code is OK and at least one item exists, so
                    // an OK reply with an empty body still returns OK with the default StartTime.
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        DateTimeInfo tmpTime = (DateTimeInfo)msgRnd.MessageData[0];
                        resultInfo.StartTime = tmpTime.DTime;
                    }
                }
                // Called exactly once per exchange, on the timeout and the reply path alike.
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        ////     tag=0x1D:发送读取设备日期时钟值
        ///信息体1: YYYY:MM:DD-ww hh：mm:ss   
        //21-01-27-0 19:49:35 
        /// </summary>
        public void Msg0x0000001DHandler(Action<YKTResultCode, S7CommInfo> resultAction)
        {
            // Sends the same 0x1D clock read that OnKeepAlive uses as its heartbeat, but without
            // setting IsBusy, so a heartbeat may be in flight at the same time.
            if (!IsConnect)
                return;
            S7CommInfo resultInfo = new S7CommInfo();
            // The 0x1D request carries no body; the device answers with its clock as DateTimeInfo.
            MessageBag_S7 m_MessageBag1D = new MessageBag_S7(0x1D, Password);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag1D, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        DateTimeInfo tmpTime = (DateTimeInfo)msgRnd.MessageData[0];
                        resultInfo.StartTime = tmpTime.DTime;
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// 描述：发送系统参数操作设置命令
        /// </summary>
        public void Msg0x0000001EHandler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // SpeedMode goes in as provided; its boxed type is whatever S7SysInfo declares.
            MessageBag_S7 m_MessageBag1E = new MessageBag_S7(0x1E, Password);
            m_MessageBag1E.MessageData.Add(info.SpeedMode);
            // Second is converted to byte through its string form, so it must be a whole number
            // from 0 to 255: 30 becomes byte 30, while 300 throws OverflowException here on the
            // caller's thread, before anything is sent.
            m_MessageBag1E.MessageData.Add(byte.Parse(info.Second.ToString()));
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag1E, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    // Both body items are needed; Second is parsed from ToString, so it reads
                    // correctly whether the device boxed it as byte or int.
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SpeedMode = (int)msgRnd.MessageData[0];
                        resultInfo.Second = int.Parse(msgRnd.MessageData[1].ToString());
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        ///        tag=0x20增加卡权限，卡有效期
        ///信息体1：卡号astr
        //0x01（0x00）增加/删除单个卡号(只能填0或1) byte
        ///信息体3:假日组（0，不检测假日；1，检测假日） byte
        ///信息体4:卡权限 int
        ///信息体5：有效期 DateTime
        /// </summary>
        public void Msg0x00000020Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            // IsBusy makes OnKeepAlive skip its heartbeat while the card write is outstanding; it
            // is cleared in the callback on both the timeout and reply paths.
            IsBusy = true;
            CardInfo cardinfo = new CardInfo();
            cardinfo.CardNo = info.CardNo;
            cardinfo.Name = info.Name;
            MessageBag_S7 m_MessageBag20 = new MessageBag_S7(0x20, Password);
            // The whole card goes as one CardInfo body item; for 0x20 only CardNo and Name are
            // filled, the other fields keep their defaults.
            m_MessageBag20.MessageData.Add(cardinfo);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag20, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // Cleared before the result is examined, so a failed or timed-out write still lets
                // heartbeats resume.
                IsBusy = false;
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }

        /// <summary>
        ///----- tag=0x21: 增加卡已开门次数和卡时效
        ///信息体1：卡号astr
        //0x01（0x00）增加/删除单个卡号(只能填0或1) byte
        ///信息体3:假日组（0，不检测假日；1，检测假日） byte
        ///信息体4:卡权限 int
        ///信息体5：有效期 DateTime
        /// </summary>
        public void Msg0x00000021Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            IsBusy = true;
            CardInfo cardinfo = new CardInfo();
            // AuthorizeParams must be an S7AuthorizeParamsInfo; with any other type the as-cast
            // gives null and the reads below throw before IsBusy can be cleared by a callback.
            S7AuthorizeParamsInfo authorizeInfo = info.AuthorizeParams as S7AuthorizeParamsInfo;
            cardinfo.CardNo = info.CardNo;
            cardinfo.Name = info.Name;
            // HolidayLimit, PermissionLimit and ValidityTime are copied into CardInfo, so for 0x21
            // the device receives the card's holiday rule, permission byte and expiry date.
            cardinfo.UseHolidayLimit = (UseType)authorizeInfo.HolidayLimit;
            cardinfo.PassAuthority = (byte)authorizeInfo.PermissionLimit;
            cardinfo.ValidityTime = authorizeInfo.ValidityTime;
            MessageBag_S7 m_MessageBag21 = new MessageBag_S7(0x21, Password);
            m_MessageBag21.MessageData.Add(cardinfo);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag21, (comm, msgRnd, msgRst, timeout, data) =>
            {
                IsBusy = false;
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }

        /// <summary>
        /// 描述：批量指定卡权限
        /// </summary>        
        public void Msg0x00000022Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            IsBusy = true;
            CardInfo cardinfo = new CardInfo();
            S7AuthorizeParamsInfo authorizeInfo = info.AuthorizeParams as S7AuthorizeParamsInfo;
            cardinfo.CardNo = info.CardNo;
            cardinfo.Name = info.Name;
            cardinfo.UseHolidayLimit = (UseType)authorizeInfo.HolidayLimit;
            cardinfo.PassAuthority = (byte)authorizeInfo.PermissionLimit;
            // Differs from 0x21 only here: NumOfTime is sent instead of ValidityTime, so this
            // message sets a use count rather than an expiry date.
            cardinfo.NumOfTime = authorizeInfo.NumOfTime;
            MessageBag_S7 m_MessageBag22 = new MessageBag_S7(0x22, Password);
            m_MessageBag22.MessageData.Add(cardinfo);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag22, (comm, msgRnd, msgRst, timeout, data) =>
            {
                IsBusy = false;
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }


        /// <summary>
        ///  tag=0x24:读取卡权限，一卡一卡的读（每次读取一定数量）
        ///信息体1：起始卡号 astr
        /// </summary>
        public void Msg0x00000024Handler(S7CommInfo info, Action<YKTResultCode, List<CardInfo>, bool> resultAction)
        {
            if (!IsConnect)
                return;
            //查询状态改为忙碌
            IsBusy = true;
            // Streaming read: the callback runs once per reply frame while the exchange lasts (up
            // to 10000 ms), and these captured locals carry state from one frame to the next.
            bool isReceiveFinish = true;
            CardInfo tmpInfo = null;
            MessageBag_S7 m_MessageBag24 = new MessageBag_S7(0x24, Password);
            // The start card number is padded to 10 characters with '?', for example "1234"
            // becomes "1234??????".
            m_MessageBag24.MessageData.Add(info.CardNo1.PadRight(10, '?'));
            YKTResultCode resultCode = YKTResultCode.OK;
            List<CardInfo> resultList = new List<CardInfo>();
            //记录当前的请求时间
            DateTime requestTime = DateTime.Now;
            // Card frames (0x20, 0x21, 0x22) each carry one CardInfo; a 0x25 frame marks the end.
            // Results go to the caller in batches, possibly through several resultAction calls for
            // one request.
            CmdHandler.SendMessageBag(m_MessageBag24, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            //卡操作反馈
                            case 0x20:
                            case 0x21:
                            case 0x22:
                                {
                                    if (msgRnd.MessageData.Count > 0)
                                    {
                                        tmpInfo = new CardInfo();
                                        // The CardInfo built on the line above is replaced by the
                                        // reply's object; if the body item is not a CardInfo,
                                        // tmpInfo becomes null and the frame adds nothing.
                                        tmpInfo = msgRnd.MessageData[0] as CardInfo;
                                        isReceiveFinish = false;
                                        // requestTime is refreshed on every card frame, so the
                                        // 2-second check below measures the gap since the last
                                        // card frame, not since the original request.
                                        requestTime = DateTime.Now;
                                    }
                                }
                                break;
                            //结束卡操作反馈
                            case 0x25:
                                {
                                    isReceiveFinish = true;
                                    IsBusy = false;
                                }
                                break;
                        }
                        // The end frame is never added, and no more than READ_MAX (500) records
                        // are held before a batch is delivered.
                        if (tmpInfo != null && resultList.Count < READ_MAX && msgRnd.Head.MsgID != 0x25)
                        {
                            resultList.Add(tmpInfo);
                        }

                        //如果设备2秒没有返回数据，则认为接收完成。
                        double time = (DateTime.Now - requestTime).TotalMilliseconds;
                        // A frame that is neither a card nor an end frame, arriving more than 2000
                        // ms after the last card frame, ends the read; for example a reply 2.5 s
                        // after the last card sets isReceiveFinish.
                        if (time > 2000)
                        {
                            isReceiveFinish = true;
                        }
                        // A batch goes out either when the read is finished or when exactly 500
                        // records have gathered; in the latter case the third argument is false,
                        // telling the caller more batches follow. With 1200 cards the caller gets
                        // 500, 500 (both false) and then 200 (true).
                        if (isReceiveFinish || resultList.Count == READ_MAX)
                        {
                            resultAction.Invoke(resultCode, resultList, isReceiveFinish);

                            //返回结果提交后,重新new集合
                            resultList = new List<CardInfo>();
                        }
                    }
                    else
                    {
                        // A device error ends the exchange with whatever has gathered but not yet
                        // been delivered; IsBusy is cleared here only by the heartbeat's busy-skip
                        // limit, since it is reset only on the 0x25 frame.
                        resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                    }
                }
            }, 10000);
        }

        /// <summary>
        ///  tag=0x25:读全部卡权限，一卡一卡的读（每次读取一定数量）
        ///信息体1：当前设备时钟值 DateTime
        /// </summary>
        public void Msg0x00000025Handler(S7CommInfo info, Action<YKTResultCode, List<S7CommInfo>, bool> resultAction)
        {
            if (!IsConnect)
                return;
            bool isReceiveFinish = true;
            S7CommInfo tmpInfo = null;
            MessageBag_S7 m_MessageBag25 = new MessageBag_S7(0x25, Password);
            // Unlike 0x24, the body is info.Name and IsBusy is not set, so heartbeats keep running
            // during this read.
            m_MessageBag25.MessageData.Add(info.Name);
            YKTResultCode resultCode = YKTResultCode.OK;
            List<S7CommInfo> resultList = new List<S7CommInfo>();
            // Same frame handling as 0x24 but with S7CommInfo records, a batch size of QueryCount
            // instead of READ_MAX, no 2-second gap rule and a 5000 ms wait.
            CmdHandler.SendMessageBag(m_MessageBag25, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            //卡操作反馈
                            case 0x20:
                            case 0x21:
                            case 0x22:
                                {
                                    if (msgRnd.MessageData.Count > 0)
                                    {
                                        tmpInfo = new S7CommInfo();
                                        tmpInfo = msgRnd.MessageData[0] as S7CommInfo;
                                        isReceiveFinish = false;
                                    }
                                }
                                break;
                            //结束卡操作反馈
                            case 0x25:
                                {
                                    isReceiveFinish = true;
                                }
                                break;
                        }
                        if (resultCode == YKTResultCode.OK)
                        {
                            // Records beyond QueryCount in one batch cannot pile up, because the
                            // list is delivered and replaced as soon as it reaches QueryCount.
                            if (tmpInfo != null && resultList.Count < QueryCount)
                            {
                                resultList.Add(tmpInfo);
                            }
                            // With QueryCount 100 and 250 records, the caller receives 100 and 100
                            // (finish false) and then 50 with finish true once the 0x25 frame
                            // arrives.
                            if (isReceiveFinish || resultList.Count == QueryCount)
                            {
                                resultAction.Invoke(resultCode, resultList, isReceiveFinish);

                                //返回结果提交后,重新new集合
                                resultList = new List<S7CommInfo>();
                            }
                        }
                        else
                        {
                            resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                        }
                    }
                    else
                    {
                        resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                    }
                }
            }, 5000);
        }


        /// <summary>
        /// 描述：批量删除卡
        /// </summary>
        public void Msg0x00000028Handler(List<CardAuthorize> cardAuthorizeList, Action<List<CardAuthorize>> resultAction)
        {
            if (!IsConnect)
                return;
            List<CardAuthorize> errorList = new List<CardAuthorize>();
            // One card is deleted per step: nextAction is invoked only from the reply callback, so
            // at most one 0x28 request is outstanding at a time and cards are processed in list
            // order.
            Action<CardAuthorize, Action> nextActionHandler = (cardAuthorize, nextAction) =>
            {
                MessageBag_S7 m_MessageBag28 = new MessageBag_S7(0x28, Password);
                m_MessageBag28.MessageData.Add(cardAuthorize.CardNo);
                // Each delete request carries just the card number string in its body.
                CmdHandler.SendMessageBag(m_MessageBag28, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        DeleteCardState errorcode = (DeleteCardState)(byte)msgRnd.MessageData[0];
                        string cardno = (string)msgRnd.MessageData[1];
                        // NotFound counts as handled: the card is not added to errorList, so
                        // deleting a card that is not on the device is not reported back as a
                        // failure.
                        if (errorcode == DeleteCardState.NotFound)
                        {
                            resultCode = YKTResultCode.NotFoundCard;
                        }
                    }
                    else
                    {
                        // Only replies that fail CheckProcessErrorCode, including timeouts that
                        // arrive as a null reply, put the card into errorList.
                        errorList.Add(cardAuthorize);
                    }
                    // Advancing happens whatever the outcome, so one failed card does not stop the
                    // remaining deletions.
                    nextAction();
                }, 1000);
            };
            // AsynForeachList chains the per-card steps; the final action hands back the cards
            // whose deletion did not succeed, so an empty result list means all deletions were
            // accepted.
            CommFunction.AsynForeachList<CardAuthorize>(cardAuthorizeList, nextActionHandler, () =>
              {
                  resultAction(errorList);
              });
        }

        /// <summary>
        /// 描述：读取系统参数操作
        /// </summary>
        public void Msg0x0000002AHandler(S7SysInfo info, Action<YKTResultCode, int> resultAction)
        {
            if (!IsConnect)
                return;
            // Step one is a 0x71 request authorised with info.SCODE rather than Password, carrying
            // OperatorTag.AllUserCard; the 0x2A read is sent only if the device accepts it.
            MessageBag_S7 m_MessageBag2A1 = new MessageBag_S7(0x71, info.SCODE);
            m_MessageBag2A1.MessageData.Add(OperatorTag.AllUserCard);
            // A timeout in step one ends the exchange with Timeout and a parameter value of 0.
            CmdHandler.SendMessageBag(m_MessageBag2A1, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultAction.Invoke(YKTResultCode.Timeout, 0);
                    return;
                }
                YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                if (resultCode.IsOK())
                {
                    // Step two asks for the parameter named by info.ParamTag and returns the
                    // device's first body item as an int.
                    MessageBag_S7 m_MessageBag2A = new MessageBag_S7(0x2A, Password);
                    m_MessageBag2A.MessageData.Add(info.ParamTag);
                    // The second reply is not checked for timeout. A null msgRnd2 maps to
                    // Timeout through CheckProcessErrorCode, which keeps this path
                    // from throwing.
                    CmdHandler.SendMessageBag(m_MessageBag2A, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd2));
                        if (resultCode.IsOK())
                        {
                            int _paramtag = (int)msgRnd2.MessageData[0];
                            resultAction.Invoke(resultCode, _paramtag);
                        }
                        else
                        {
                            resultAction.Invoke(resultCode, 0);
                        }
                    }, 1000);
                }
                else
                {
                    resultAction.Invoke(resultCode, 0);
                }
            }, 1000);
        }

        /// <summary>
        /// 描述：读取刷卡事件
        /// </summary>
        public void Msg0x00000030Handler(S7CommInfo info, Action<YKTResultCode, List<S7CommInfo>, bool> resultAction)
        {
            if (!IsConnect)
                return;
            IsBusy = true;
            int retryTimes = 0;
            MessageBag_S7 lastMsgBag = null;
            bool isReceiveFinish = true;
            S7CommInfo tmpInfo = null;
            // Event read by card and time range: the body carries the padded card number, the
            // start time and the end time, three items in all, which the timeout branch below
            // relies on.
            MessageBag_S7 m_MessageBag30 = new MessageBag_S7(0x30, Password);
            // As in 0x24, the card number is padded to 10 characters with '?'.
            m_MessageBag30.MessageData.Add(info.CardNo1.PadRight(10, '?'));
            m_MessageBag30.MessageData.Add(info.StartTime);
            m_MessageBag30.MessageData.Add(info.EndTime);
            // Left false so that one callback keeps receiving every frame of the exchange: 0x30
            // records, 0x31 pauses and the closing 0x32.
            m_MessageBag30.IsRemoveCallback = false;
            YKTResultCode resultCode = YKTResultCode.OK;
            List<S7CommInfo> resultList = new List<S7CommInfo>();
            // lastMsgBag tracks the most recent frame this side sent, starting with the request
            // and later the 0x31 acknowledgement, so a timeout can resend it.
            lastMsgBag = m_MessageBag30;
            CmdHandler.SendMessageBag(m_MessageBag30, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // On timeout records not yet delivered are discarded and no resultAction is made;
                // instead the last frame is resent so the device can continue.
                if (timeout)
                {
                    Log.WriteLog(string.Format("1 resultCode is {0}", resultCode), LogLevel.Info);
                    resultList.Clear();
                    // A one-item body means lastMsgBag is the 0x31 acknowledgement rather than the
                    // three-item request. Its body is rewritten to the byte 0x32 and resent with
                    // no callback, so the callback registered by the original request keeps
                    // handling later frames.
                    if (lastMsgBag.MessageData.Count == 1)
                    {
                        lastMsgBag.MessageData.Clear();
                        lastMsgBag.MessageData.Add((byte)0x32);
                        lastMsgBag.IsRemoveCallback = false;//重要
                        CmdHandler.SendMessageBag(lastMsgBag, null, 1000);
                        return;
                    }
                    // Still waiting on the original three-item request: it is resent once more,
                    // this time allowing its callback to be removed, and with no callback attached
                    // to the resend.
                    m_MessageBag30.IsRemoveCallback = true;
                    CmdHandler.SendMessageBag(lastMsgBag, null, 1000);
                }
                else
                {
                    retryTimes = 0;
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            // Each 0x30 frame is one event: state, card string and time. Records
                            // build up in resultList until the device pauses with 0x31 or ends
                            // with 0x32.
                            case 0x30:
                                {
                                    if (msgRnd.MessageData.Count > 2)
                                    {
                                        tmpInfo = new S7CommInfo();
                                        tmpInfo.State = (int)msgRnd.MessageData[0];
                                        ulong cardno;
                                        // The card string is normalised through ulong, so
                                        // "00012345" becomes "12345"; a non-numeric string leaves
                                        // CardNo1 at its default while the record is still kept.
                                        if (ulong.TryParse((string)msgRnd.MessageData[1], out cardno))
                                        {
                                            tmpInfo.CardNo1 = cardno.ToString();
                                        }
                                        tmpInfo.StartTime = (DateTime)msgRnd.MessageData[2];
                                        resultList.Add(tmpInfo);
                                        isReceiveFinish = false;
                                    }
                                }
                                break;
                            // 0x31 ends one page: the page gathered so far is handed over with
                            // finish false, and an acknowledgement is sent so the device sends the
                            // next page.
                            case 0x31:
                                {
                                    isReceiveFinish = false;
                                    // The same list object is cleared straight after this call, so
                                    // a caller that needs the records must copy them before
                                    // returning from resultAction.
                                    resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                                    resultList.Clear();
                                    int isOK = (int)msgRnd.MessageData[0];
                                    MessageBag_S7 m_MessageBag31 = new MessageBag_S7(0x31, Password);
                                    m_MessageBag31.MessageData.Add((byte)0x31);
                                    m_MessageBag31.IsRemoveCallback = false;//重要
                                    // The acknowledgement carries the byte 0x31 and no callback of
                                    // its own; replies to it reach the original callback.
                                    CmdHandler.SendMessageBag(m_MessageBag31, null, 1000);
                                    lastMsgBag = m_MessageBag31;
                                    // Blocks the thread running this callback for 50 ms after
                                    // sending the acknowledgement, before any further frame can be
                                    // handled on it.
                                    Thread.Sleep(50);
                                }
                                break;
                            // 0x32 ends the read: the busy flag is cleared and the last page is
                            // delivered with finish true.
                            case 0x32:
                                {
                                    IsBusy = false;
                                    isReceiveFinish = true;
                                    resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                                }
                                break;
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        Log.WriteLog(string.Format("3 resultCode is {0}", resultCode), LogLevel.Info);
                        resultAction.Invoke(resultCode, resultList, isReceiveFinish);
                    }
                }
            }, 10000);
        }


        /// <summary>
        ///  tag=0x38：增加/修改/删除 锁动作时段group
        ///-----信息体1: 操作时段group（1～8组 共8组）
        ///-----信息体2: 操作时段起点时间 TimeSpan
        ///-----信息体3: 操作时段终点时间 TimeSpan
        /// </summary>
        public void Msg0x00000038Handler(S7CommInfo info, Action<YKTResultCode, int> resultAction)
        {
            if (!IsConnect)
                return;
            CU_S7 device = info.Device as CU_S7;
            // The operator step is authorised with the device's system password, falling back to
            // CU_S7.GetSysPassword when none is set; info.Device must be a CU_S7 for this to work.
            string sysPWD = (string.IsNullOrWhiteSpace(device.SysPassword)) ? CU_S7.GetSysPassword(device) : device.SysPassword;
            // Step one is 0x71 with OperatorTag.AllCardRecord; the 0x38 request follows only after
            // it succeeds.
            MessageBag_S7 m_MessageBag1B1 = new MessageBag_S7(0x71, sysPWD);
            m_MessageBag1B1.MessageData.Add(OperatorTag.AllCardRecord);
            // Neither step reads its timeout flag; a missing reply reaches the caller as Timeout
            // only because CheckProcessErrorCode maps a null bag to Timeout.
            CmdHandler.SendMessageBag(m_MessageBag1B1, (comm, msgRnd, msgRst, timeout, data) =>
            {
                YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                if (resultCode.IsOK())
                {
                    // The 0x38 request is sent with an empty body, and the first item of the reply
                    // is returned to the caller as the group number.
                    MessageBag_S7 m_MessageBag38 = new MessageBag_S7(0x38, Password);
                    CmdHandler.SendMessageBag(m_MessageBag38, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd2));
                        if (resultCode.IsOK())
                        {
                            int _group = (int)msgRnd2.MessageData[0];
                            resultAction.Invoke(resultCode, _group);
                        }
                        else
                        {
                            resultAction.Invoke(resultCode, 0);
                        }
                    }, 1000);
                }
                else
                {
                    resultAction.Invoke(resultCode, 0);
                }
            }, 1000);
        }

        /// <summary>
        ///  tag=0x39：增加/修改/锁动作时段
        ///-----信息体1: 操作时段group（1～8组 共8组）
        ///-----信息体2: （可以设置多组组如(1-3展示一周1、2、3)）YYYY:MM:DD-ww hh：mm:ss 
        /// </summary>
        public void Msg0x00000039Handler(S7CommInfo info, Action<YKTResultCode, int> resultAction)
        {
            if (!IsConnect)
                return;
            CU_S7 device = info.Device as CU_S7;
            string sysPWD = (string.IsNullOrWhiteSpace(device.SysPassword)) ? CU_S7.GetSysPassword(device) : device.SysPassword;
            MessageBag_S7 m_MessageBag1B1 = new MessageBag_S7(0x71, sysPWD);
            // Same two-step pattern as 0x38, but the operator tag is DayBeforeCardRecord and the
            // second request carries info.StartTime.
            m_MessageBag1B1.MessageData.Add(OperatorTag.DayBeforeCardRecord);
            CmdHandler.SendMessageBag(m_MessageBag1B1, (comm, msgRnd, msgRst, timeout, data) =>
            {
                YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                if (resultCode.IsOK())
                {
                    MessageBag_S7 m_MessageBag39 = new MessageBag_S7(0x39, Password);
                    m_MessageBag39.MessageData.Add(info.StartTime);
                    CmdHandler.SendMessageBag(m_MessageBag39, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd2));
                        if (resultCode.IsOK())
                        {
                            int _group = (int)msgRnd2.MessageData[0];
                            resultAction.Invoke(resultCode, _group);
                        }
                        else
                        {
                            resultAction.Invoke(resultCode, 0);
                        }
                    }, 1000);
                }
                else
                {
                    resultAction.Invoke(resultCode, 0);
                }
            }, 1000);
        }

        /// <summary>
        /// tag=0x40: 读操作时段
        ///组编号 byte
        ///开始时间 TimeSpan
        ///结束时间 DateTime
        /// </summary>
        public void Msg0x00000040Handler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Only hour and minute are sent; seconds and the date are dropped, so 08:30:45 on any
            // day becomes the span 08:30:00.
            TimeSpan tsStart = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
            TimeSpan tsEnd = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
            MessageBag_S7 m_MessageBag40 = new MessageBag_S7(0x40, Password);
            m_MessageBag40.MessageData.Add(info.Group);
            m_MessageBag40.MessageData.Add(tsStart);
            m_MessageBag40.MessageData.Add(tsEnd);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag40, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    // On success the reply echoes the group and both bounds; the bounds come back
                    // as TimeSpans read from items 1 and 2.
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 1)
                    {
                        TimeSpan tmpTsStart = (TimeSpan)msgRnd.MessageData[1];
                        TimeSpan tmpTsEnd = (TimeSpan)msgRnd.MessageData[2];
                        resultInfo.Group = (int)msgRnd.MessageData[0];
                        // Returned spans are placed on the fixed date 1990-01-01 so they fit into
                        // DateTime fields; only hours and minutes carry meaning, for example 18:05
                        // becomes 1990-01-01 18:05:00.
                        resultInfo.StartTime = new DateTime(1990, 1, 1, tmpTsStart.Hours, tmpTsStart.Minutes, 0);
                        resultInfo.EndTime = new DateTime(1990, 1, 1, tmpTsEnd.Hours, tmpTsEnd.Minutes, 0);
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x41: 删除操作时段
        /// </summary>
        public void Msg0x00000041Handler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag41 = new MessageBag_S7(0x41, Password);
            m_MessageBag41.MessageData.Add(info.Group);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag41, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.Group = (int)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }


        /// <summary>
        /// tag=0x42: 读操作时段列表
        ///组编号 byte
        ///开始时间 TimeSpan
        ///结束时间 DateTime
        /// </summary>
        public void Msg0x00000042Handler(S7CommInfo info, Action<YKTResultCode, List<S7CommInfo>> resultAction)
        {
            // One request, many reply frames: each frame with three body items is one time group,
            // gathered into infoList over a 5000 ms window.
            MessageBag_S7 m_MessageBag42 = new MessageBag_S7(0x42, Password);
            YKTResultCode resultCode = YKTResultCode.OK;
            List<S7CommInfo> infoList = new List<S7CommInfo>();
            CmdHandler.SendMessageBag(m_MessageBag42, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // On timeout whatever has been gathered is delivered with the code of the last
                // frame seen, or OK if none arrived.
                if (timeout)
                {
                    resultAction.Invoke(resultCode, infoList);
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    // The same 1990-01-01 placement as in 0x40 is applied to each group's bounds.
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 2)
                    {
                        S7CommInfo tmpInfo = new S7CommInfo();
                        TimeSpan tmpTsStart = (TimeSpan)msgRnd.MessageData[1];
                        TimeSpan tmpTsEnd = (TimeSpan)msgRnd.MessageData[2];
                        tmpInfo.Group = (int)msgRnd.MessageData[0];
                        tmpInfo.StartTime = new DateTime(1990, 1, 1, tmpTsStart.Hours, tmpTsStart.Minutes, 0);
                        tmpInfo.EndTime = new DateTime(1990, 1, 1, tmpTsEnd.Hours, tmpTsEnd.Minutes, 0);
                        infoList.Add(tmpInfo);
                    }
                    // The list is handed over as soon as exactly 8 groups have arrived; with
                    // fewer, the caller hears only when the timeout fires.
                    if (infoList.Count == 8)
                    {
                        resultAction.Invoke(YKTResultCode.OK, infoList);
                    }
                }
            }, 5000);
        }


        /// <summary>
        /// tag=0x4B: 读锁状态
        ///信息体1: 锁状态 byte
        /// </summary>
        public void Msg0x0000004BHandler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag4B = new MessageBag_S7(0x4B, Password);
            // The body is info.State as provided; the reply's first item comes back as the lock
            // state.
            m_MessageBag4B.MessageData.Add(info.State);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag4B, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.State = (int)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x4C: 读设备时基
        ///信息体1: 设备时基 YYYY:MM:DD-ww hh：mm:ss  
        /// </summary>
        public void Msg0x0000004CHandler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag4C = new MessageBag_S7(0x4C, Password);
            // The request carries the caller's time; the device's time base comes back as a
            // DateTime in the first body item.
            m_MessageBag4C.MessageData.Add(info.StartTime);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag4C, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.StartTime = (DateTime)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x4D: 紧急开门
        ///信息体1: 时间 DateTime
        /// </summary>
        public void Msg0x0000004DHandler(S7CommInfo info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag4D = new MessageBag_S7(0x4D, Password);
            // Emergency open carries only a time; just the result code reaches the caller.
            m_MessageBag4D.MessageData.Add(info.StartTime);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag4D, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }


        /// <summary>
        /// tag=0x4E: 读假日groug
        /// </summary>        
        public void Msg0x0000004EHandler(S7CommInfo info, Action<YKTResultCode, List<S7CommInfo>> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag4E = new MessageBag_S7(0x4E, Password);
            YKTResultCode resultCode = YKTResultCode.OK;
            List<S7CommInfo> infoList = new List<S7CommInfo>();
            // The holiday read has no end frame: every frame with a body adds one date, and the
            // list is delivered only when the 1500 ms wait expires.
            CmdHandler.SendMessageBag(m_MessageBag4E, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    // Completion is judged by the timeout: with any dates collected the result is
                    // OK, for example 3 frames then silence give OK and 3 entries; with none it is
                    // ObjectNotFound.
                    resultCode = (infoList.Count > 0) ? YKTResultCode.OK : YKTResultCode.ObjectNotFound;
                    resultAction.Invoke(resultCode, infoList);
                    return;
                }
                {
                    // This unconditioned block is the non-timeout path; it only collects and never
                    // calls resultAction.
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        S7CommInfo tmpInfo = new S7CommInfo();
                        tmpInfo.StartTime = (DateTime)msgRnd.MessageData[0];
                        infoList.Add(tmpInfo);
                    }
                }
            }, 1500);
        }

        /// <summary>
        /// tag=0x4F: 增加/修改/删除假日group
        ///信息体1: 假日组（是星期几的数组）
        /// </summary>
        public void Msg0x0000004FHandler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag4F = new MessageBag_S7(0x4F, Password);
            // WeekendList goes out as one body item; the reply echoes the stored list as bytes.
            m_MessageBag4F.MessageData.Add(info.WeekendList);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag4F, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        List<int> resultInt = new List<int>();
                        // Each byte of the reply is widened to int, so a reply of bytes {1, 3}
                        // gives WeekendList {1, 3}.
                        List<byte> bytelist = msgRnd.MessageData[0] as List<byte>;
                        bytelist.ForEach(c =>
                        {
                            resultInt.Add(Convert.ToInt32(c));
                        });
                        resultInfo.WeekendList = resultInt;
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }


        /// <summary>
        /// tag=0x50: 修改管理员密码
        ///信息体1: 当前密码
        ///信息体2: 新密码
        /// </summary>
        public void Msg0x00000050Handler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Unlike ordinary commands, the header carries info.SCODE, and the body holds the
            // serial number followed by the new password.
            MessageBag_S7 m_MessageBag50 = new MessageBag_S7(0x50, info.SCODE);
            m_MessageBag50.MessageData.Add(info.SerialNumber);
            m_MessageBag50.MessageData.Add(info.NewPasswod);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag50, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        // On success Password is replaced by the value the device returns, so
                        // every later request that uses Password, including heartbeats,
                        // authenticates with the new one.
                        Password = (string)msgRnd.MessageData[0];
                        resultInfo.NewPasswod = (string)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }
        /// <summary>
        /// tag=0x51: 修改系统密码
        ///信息体1: 当前密码
        ///信息体2: 新密码
        /// </summary>
        public void Msg0x00000051Handler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Same layout as 0x50 but Password is not updated, because this request changes a
            // different password.
            MessageBag_S7 m_MessageBag51 = new MessageBag_S7(0x51, info.SCODE);
            m_MessageBag51.MessageData.Add(info.SerialNumber);
            m_MessageBag51.MessageData.Add(info.NewPasswod);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag51, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.NewPasswod = (string)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x52: 恢复出厂设置
        ///信息体1: 序列号
        /// </summary>
        public void Msg0x00000052Handler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Factory reset is authorised with a fixed literal password, not Password or SCODE;
            // the body is the serial number.
            MessageBag_S7 m_MessageBag52 = new MessageBag_S7(0x52, "123456");
            m_MessageBag52.MessageData.Add(info.SerialNumber);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag52, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        // The first reply item is returned through ParamTag.
                        resultInfo.ParamTag = (int)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        ///tag=0x53: 设置系统功能参数
        ///信息体1: 参数Tag int
        ///信息体2:  参数值 byte
        /// </summary>
        public void Msg0x00000053Handler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag53 = new MessageBag_S7(0x53, Password);
            // Sets one system parameter: the tag first, then its value; the reply echoes both.
            m_MessageBag53.MessageData.Add(info.ParamTag);
            m_MessageBag53.MessageData.Add(info.Param);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag53, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.ParamTag = (int)msgRnd.MessageData[0];
                        resultInfo.Param = (byte)msgRnd.MessageData[1];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);

        }

        /// <summary>
        ///tag=0x54: 设置系统功能LCD,开门秒数等
        ///信息体1: 开门秒数 byte
        ///信息体2：参数开门方式 byte
        ///信息体3: 报警秒数 byte
        ///信息体4: param(byte)
        ///信息体5: 参数门状态监测开关
        ///信息体6: 韦根类型
        ///信息体7: 语言
        /// </summary>
        public void Msg0x00000054Handler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Before the 0x54 request, LCD and then Language are set through two separate 0x53
            // parameter writes.
            MessageBag_S7 m_MessageBag551 = new MessageBag_S7(0x53, Password);
            m_MessageBag551.MessageData.Add(ParamTag.LCD);
            m_MessageBag551.MessageData.Add(info.LCD);
            // SendMessageBagWait is called synchronously with a 5000 ms limit and its result is
            // not examined, so the 0x54 request is sent whether or not these writes succeed.
            CmdHandler.SendMessageBagWait(m_MessageBag551, 5000, true);

            MessageBag_S7 m_MessageBag541 = new MessageBag_S7(0x53, Password);
            m_MessageBag541.MessageData.Add(ParamTag.Language);
            m_MessageBag541.MessageData.Add((byte)info.Language);
            CmdHandler.SendMessageBagWait(m_MessageBag541, 5000, true);

            // The seven body items must stay in this order, matching the reply items read back
            // below; Language is sent here as info.Language itself, not cast to byte as in the
            // 0x53 write.
            MessageBag_S7 m_MessageBag54 = new MessageBag_S7(0x54, Password);
            m_MessageBag54.MessageData.Add(info.OpenDoorSecond);
            m_MessageBag54.MessageData.Add(info.OpenDoorMode);
            m_MessageBag54.MessageData.Add(info.AlarmSecond);
            m_MessageBag54.MessageData.Add(info.Param);
            m_MessageBag54.MessageData.Add(info.DoorStateMonitor);
            m_MessageBag54.MessageData.Add(info.WiegandType);
            m_MessageBag54.MessageData.Add(info.Language);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag54, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    // All seven items are required; a shorter OK reply leaves resultInfo at its
                    // defaults.
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 6)
                    {
                        resultInfo.OpenDoorSecond = (int)(byte)msgRnd.MessageData[0];
                        resultInfo.OpenDoorMode = (int)(byte)msgRnd.MessageData[1];
                        resultInfo.AlarmSecond = (int)(byte)msgRnd.MessageData[2];
                        resultInfo.Param = (byte)msgRnd.MessageData[3];
                        // Item 4 is boxed as bool; the other items are bytes widened to int,
                        // except Param, which stays a byte.
                        resultInfo.DoorStateMonitor = (bool)msgRnd.MessageData[4];
                        resultInfo.WiegandType = (int)(byte)msgRnd.MessageData[5];
                        resultInfo.Language = (int)(byte)msgRnd.MessageData[6];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);

        }

        /// <summary>
        /// tag=0x55: 设置联机校时时间
        ///信息体1: 校时时间 TimeSpan
        ///说明：设置指定时间校时
        /// </summary>
        public void Msg0x00000055Handler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag55 = new MessageBag_S7(0x55, Password);
            // Only hour and minute of StartTime are sent, as a TimeSpan with zero seconds.
            m_MessageBag55.MessageData.Add(new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0));
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag55, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        TimeSpan tmpTS = (TimeSpan)msgRnd.MessageData[0];
                        // The returned span is placed on 1990-01-01 like the time groups in 0x40.
                        resultInfo.StartTime = new DateTime(1990, 1, 1, tmpTS.Hours, tmpTS.Minutes, 0);
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x5A: 修改用户密码,客户端输入原密码和新密码
        ///信息体1: 新密码int
        /// </summary>
        public void Msg0x0000005AHandler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Authorised with Password and the new password as the only body item; Password itself
            // is not updated from the reply.
            MessageBag_S7 m_MessageBag5A = new MessageBag_S7(0x5A, Password);
            m_MessageBag5A.MessageData.Add(info.NewPasswod);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag5A, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.NewPasswod = (string)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// tag=0x5B: 修改维护密码,客户端输入原密码和新密码
        ///信息体1: 新密码int
        /// </summary>
        public void Msg0x0000005BHandler(S7SysInfo info, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            if (!IsConnect)
                return;
            // Same as 0x5A except that the header carries info.SCODE instead of Password.
            MessageBag_S7 m_MessageBag5B = new MessageBag_S7(0x5B, info.SCODE);
            m_MessageBag5B.MessageData.Add(info.NewPasswod);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7SysInfo resultInfo = new S7SysInfo();
            CmdHandler.SendMessageBag(m_MessageBag5B, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.NewPasswod = (string)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }

        /// <summary>
        /// 描述：增加/修改/删除节假日组
        /// </summary>
        public void Msg0x0000005EHandler(S7SysInfo info, Action<YKTResultCode, UseType> resultAction)
        {
            if (!IsConnect)
                return;
            // Step one is 0x71 with OperatorTag.ResetSysParam, authorised with info.SCODE; 0x5E is
            // sent only if that step succeeds.
            MessageBag_S7 m_MessageBag151 = new MessageBag_S7(0x71, info.SCODE);
            m_MessageBag151.MessageData.Add(OperatorTag.ResetSysParam);
            CmdHandler.SendMessageBag(m_MessageBag151, (comm, msgRnd, msgRst, timeout, data) =>
            {
                YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                if (resultCode.IsOK())
                {
                    // Sent with an empty body; the reply's first item is cast to UseType for the
                    // caller.
                    MessageBag_S7 m_MessageBag5E = new MessageBag_S7(0x5E, Password);
                    CmdHandler.SendMessageBag(m_MessageBag5E, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd2));
                        if (resultCode.IsOK())
                        {
                            UseType _addr = (UseType)msgRnd2.MessageData[0];
                            resultAction.Invoke(resultCode, _addr);
                        }
                        else
                        {
                            // The failure paths pass 0, the zero value of UseType, alongside the
                            // error code.
                            resultAction.Invoke(resultCode, 0);
                        }
                    }, 1000);
                }
                else
                {
                    resultAction.Invoke(resultCode, 0);
                }
            }, 1000);
        }

        /// <summary>
        /// 描述：增加/修改/删除节假日组
        /// </summary>
        public void Msg0x0000005FHandler(S7SysInfo info, Action<YKTResultCode, UseType> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag15F1 = new MessageBag_S7(0x71, info.SCODE);
            // Same two-step pattern with OperatorTag.ResetFactory as the operator request.
            m_MessageBag15F1.MessageData.Add(OperatorTag.ResetFactory);
            CmdHandler.SendMessageBag(m_MessageBag15F1, (comm, msgRnd, msgRst, timeout, data) =>
            {
                YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                if (resultCode.IsOK())
                {
                    MessageBag_S7 m_MessageBag15F = new MessageBag_S7(0x5F, Password);
                    // The 0x5F reply is not checked. Once operator mode has been granted, the
                    // caller always receives the first step's code together with UseType.Yes.
                    CmdHandler.SendMessageBag(m_MessageBag15F, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                    {
                        resultAction.Invoke(resultCode, UseType.Yes);
                    }, 1000);
                }
                else
                {
                    resultAction.Invoke(resultCode, 0);
                }
            }, 1000);
        }

        /// <summary>
        /// 描述：在线发送消息
        /// </summary>
        public void Msg0x0000006AHandler(S7CommInfo info, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag6A = new MessageBag_S7(0x6A, Password);
            // Content is sent as the single body item; the reply's first item, a string, is
            // returned through resultInfo.Content.
            m_MessageBag6A.MessageData.Add(info.Content);
            YKTResultCode resultCode = YKTResultCode.OK;
            S7CommInfo resultInfo = new S7CommInfo();
            CmdHandler.SendMessageBag(m_MessageBag6A, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            resultInfo.Content = (string)msgRnd.MessageData[0];
                        }

                    }
                }
                resultAction.Invoke(resultCode, resultInfo);
            }, 1000);
        }


        /// <summary>
        /// tag=0x73: 读取设备信息
        ///信息体1: ReadInfoType byte
        /// </summary>
        public void Msg0x00000073Handler(S7CommInfo info, Action<YKTResultCode, string> resultAction)
        {
            if (!IsConnect)
                return;
            string resultStr = string.Empty;
            MessageBag_S7 m_MessageBag73 = new MessageBag_S7(0x73, Password);
            // info.State is cast to ReadInfoType to pick which device information is wanted; the
            // answer comes back as a string, left empty if the read fails.
            m_MessageBag73.MessageData.Add((ReadInfoType)info.State);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag73, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK() && msgRnd.MessageData.Count > 0)
                    {
                        resultStr = (string)msgRnd.MessageData[0];
                    }
                }
                resultAction.Invoke(resultCode, resultStr);
            }, 1000);
        }

        /// <summary>
        /// tag=0x74: 清空G7所有卡权限
        ///无信息体
        /// </summary>
        public void Msg0x00000074Handler(S7CommInfo info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            // No body; only the result code is returned.
            MessageBag_S7 m_MessageBag74 = new MessageBag_S7(0x74, Password);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag74, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }

        /// <summary>
        /// 描述：重启门控
        /// </summary>
        public void Msg0x00000075Handler(S7CommInfo info, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
                return;
            MessageBag_S7 m_MessageBag75 = new MessageBag_S7(0x75, Password);
            // info.State is cast to UrgentType and sent as the single body item; only the result
            // code reaches the caller.
            m_MessageBag75.MessageData.Add((UrgentType)info.State);
            YKTResultCode resultCode = YKTResultCode.OK;
            CmdHandler.SendMessageBag(m_MessageBag75, (comm, msgRnd, msgRst, timeout, data) =>
            {
                if (timeout)
                {
                    resultCode = YKTResultCode.Timeout;
                }
                else
                {
                    resultCode = ResultCodeConverter.ToYKTResultCode(CheckProcessErrorCode(msgRnd));
                    if (resultCode.IsOK())
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            UrgentType _OperatorType = (UrgentType)msgRnd.MessageData[0];
                        }
                    }
                }
                resultAction.Invoke(resultCode);
            }, 1000);
        }
        #endregion

        #region 登陆验证设备
        /// <summary>
        /// 验证设备密码
        /// </summary>
        public static void CheckConnect(BaseControllerParams m_BaseControllerParams, string pwd, Action<bool, YKTResultCode> resultAction)
        {
            // Static check usable before a handler exists: it asks the manager for a handler on
            // the given IP with the fixed port value 0x1234 rather than ServerPort.
            ServerManagerS7.Single.GetServerComHandler(m_BaseControllerParams.IP, 0x1234, serverComHandler =>
                {
                    bool hasConn = serverComHandler != null && serverComHandler.IsTcpOpen;
                    // Request 0x62 carries the password under test in its header and no body.
                    MessageBag_S7 bag = new MessageBag_S7(0x62, pwd);
                    if (hasConn)
                    {
                        serverComHandler.SendMessageBag(bag, (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            if (!timeout)
                            {
                                // A 0x70 reply means the device rejected the request; its first
                                // item is parsed through its string form into an error code,
                                // logged, and returned with false.
                                if (msgRnd.Head.MsgID == 0x70)
                                {
                                    int errorCode = int.Parse(msgRnd.MessageData[0].ToString());
                                    Log.WriteLog(string.Format("与型号：G7 心跳包返回失败 错误码：{0}", (Selnetix.S7.Struct.ErrorCode)errorCode), LogLevel.Info);
                                    YKTResultCode resultCode = ResultCodeConverter.ToYKTResultCode((ResultCode_S7)errorCode);
                                    resultAction.Invoke(false, resultCode);
                                }
                                else
                                {
                                    // Any other reply counts as a valid password.
                                    resultAction.Invoke(true, YKTResultCode.OK);
                                }
                            }
                            // The connection is closed after every reply, accepted or not, so this
                            // check leaves no open link behind for Connect.
                            serverComHandler.TcpClient.Close();
                        }, 1000);
                    }
                    else
                    {
                        // No open handler means the device is reported offline without sending
                        // anything.
                        resultAction.Invoke(false, YKTResultCode.DeviceOffline);
                    }
                });
        }
        #endregion

        #region 发送心跳包方法
        /// <summary>
        /// 描述：发送心跳包
        /// </summary>
        protected override void OnKeepAlive()
        {

            //停止心跳包时钟
            StopKeepAliveTime();
            // Every path below, including the exception handler, restarts the timer exactly once;
            // the reply path restarts it only inside the callback, after the heartbeat has been
            // answered or timed out.
            try
            {
                // When the link is down no frame is sent; StateInfo is marked Offline and the
                // timer is simply rearmed.
                if (IsConnect)
                {
                    // While a card operation holds IsBusy the heartbeat is skipped so its 0x1D
                    // frame does not interleave with a streaming read.
                    if (!IsBusy)
                    {
                        // A heartbeat that is actually sent ends any run of busy skips.
                        Number = 0;
                        //读取设备时钟
                        MessageBag_S7 m_MessageBag1D = new MessageBag_S7(0x1D, Password);
                        // The heartbeat is the 0x1D clock read; its wait comes from TimeOutMillSec
                        // rather than the fixed values used by the command handlers.
                        CmdHandler.SendMessageBag(m_MessageBag1D, (comm, msgRnd, msgRst, timeout, data) =>
                            {
                                if (!timeout)
                                {
                                    // A reply that arrives in time brings the device back from
                                    // Offline before the body is examined.
                                    if (StateInfo.State == DeviceState.Offline)
                                    {
                                        StateInfo.State = DeviceState.Online;
                                        OnDoorState(new DeviceEventArgs(this));
                                    }
                                    if (msgRnd != null && msgRnd.MessageData.Count > 0)
                                    {
                                        //心跳包返回
                                        if (msgRnd.Head.MsgID == 0x1D)
                                        {
                                            // The device clock is passed to CheckValidTime on
                                            // every successful heartbeat.
                                            DateTimeInfo tmpTimeInfo = (DateTimeInfo)msgRnd.MessageData[0];
                                            CheckValidTime(tmpTimeInfo.DTime);
                                            // StateInfo is replaced with a fresh Online object
                                            // whose sensor list is empty, so values held in the
                                            // old StateInfo are dropped on each heartbeat.
                                            DeviceStateInfo newInfo = new DeviceStateInfo();
                                            newInfo.State = DeviceState.Online;
                                            newInfo.DoorSensorList.Clear();
                                            // Subscribers are notified on every successful
                                            // heartbeat, not only when the state changes.
                                            StateInfo = newInfo;
                                            OnDoorState(new DeviceEventArgs(this));
                                        }
                                        else if (msgRnd.Head.MsgID == 0x70)
                                        {
                                            // The error code is boxed as byte by the 0x70 reply,
                                            // as CheckProcessErrorCode reads it.
                                            int errorCode = (byte)msgRnd.MessageData[0];
                                            Log.WriteLog(string.Format("与型号：{0} 心跳包返回失败 错误码：{1}", this.Device.ObjectType, (Selnetix.S7.Struct.ErrorCode)errorCode), LogLevel.Info);
                                        }
                                    }
                                }
                                else
                                {
                                    // A heartbeat timeout is what turns the device Offline while
                                    // the TCP link still reports open.
                                    StateInfo.State = DeviceState.Offline;
                                    OnDoorState(new DeviceEventArgs(this));
                                }
                                //开启定时
                                StartKeepAliveTime();
                            }, this.TimeOutMillSec);
                    }
                    else
                    {
                        // Forces IsBusy off after a run of skips: Number counts 0, 1, 2 and so on,
                        // and on the eleventh consecutive busy tick it has reached 10, so the flag
                        // is cleared and the following tick sends a heartbeat.
                        if (Number >= 10)
                        {
                            IsBusy = false;
                        }
                        Number++;
                        StartKeepAliveTime();
                        Log.WriteLog(string.Format("设备：{0} 繁忙，重试次数：{1}", this.Device.Name, Number), LogLevel.Info);
                    }
                }
                else
                {
                    if (!IsConnect && StateInfo != null)
                    {
                        // Offline is recorded without raising OnDoorState, so subscribers learn of
                        // it through TcpClient_Closed instead.
                        StateInfo.State = DeviceState.Offline;
                    }

                    StartKeepAliveTime();
                }


            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", DeviceType.ToString(), ex.Message), LogLevel.Info);
                // An exception while building or sending the heartbeat is logged and the timer
                // rearmed, so a failing tick does not stop later heartbeats.
                StartKeepAliveTime();
            }
        }
        #endregion
    }
}
