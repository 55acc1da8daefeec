/*
 * Manages one CU5816A access-control controller over a TCP link obtained from ServerManagerFC8864,
 * tracking its online state and each door's contact state in StateInfo. Connect fetches a command
 * handler for the device's IP and port, hooks its message, open and close events, raises connect
 * and door-state notifications, and sends the Msg0xCU5816041Handler request whose result sets
 * IsMonitor. A keep-alive tick then sends the Msg0xCU5816039Handler request and moves StateInfo
 * between Online and Offline. Records the device pushes on its own are turned into SwingCardInfo
 * events, and some are also queued for photo capture. Commands go through CmdHandler with the
 * stored SN and Password, and each result reaches the caller through a callback rather than a
 * return value.
 */
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.U20C.Struct;
using Selnetix.F396.Struct;

namespace Selnetix.YKT.Devices
{
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// The device must be a CU5816A, because the as-cast yields null otherwise and reading SN
        /// then throws. The door-contact list is rebuilt with one Close entry per door. Its length
        /// comes from the configured Maxmum for this object type, because the door-sensor record
        /// handler later indexes it by door number minus one.
        /// </summary>
        public CU5816AServerHandler(MJNetDevice device)
            : base(device)
        {
            CU5816A tmpDevice = device as CU5816A;

            this.SN = tmpDevice.SN;
            this.Password = tmpDevice.Password;

            StateInfo.DoorSensorList.Clear();
            DeviceStruct tmpDeviceStruct = DeviceConfig.Single.GetDeviceStruct((int)device.ObjectType);

            for (int i = 0; i < tmpDeviceStruct.Maxmum; i++)
            {
                StateInfo.DoorSensorList.Add(Selnetix.DataStructure.DoorSensorState.Close);
            }
        }

        /// <summary>
        /// Shared link to the device, handed out by ServerManagerFC8864 for the device's IP. It is
        /// null until the first Connect callback and again after Dispose. IsConnect and State both
        /// read its IsTcpOpen, so replacing it changes what they report.
        /// </summary>
        public Selnetix.FC8864.Protocol.ServerComHandlerFC8864 CmdHandler { get; set; }

        /// <summary>
        /// These are fixed values for this device type, 3000 here and 10000 for TimeOutMillSec.
        /// Both are overrides for the base class, and neither is read elsewhere in this class.
        /// </summary>
        protected override int KeepAliveSec { get { return 3000; } }

        protected override int TimeOutMillSec { get { return 10000; } }

        /// <summary>
        /// Copied from the device at construction and put into every command message this class
        /// builds. Msg0xCU5816002Handler replaces Password only after the device accepts the new
        /// one.
        /// </summary>
        public string SN { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Set only by the callbacks of the Msg0xCU5816041Handler requests sent from Connect and
        /// TcpClient_Opened, and true when that request returned OK. While it is true, the reopen
        /// handler does not send the request again.
        /// </summary>
        public bool IsMonitor { get; private set; }

        public override ObjectType DeviceType
        {
            get { return DataStructure.ObjectType.CU5816A; }
        }

        public override bool IsConnect
        {
            get
            {
                return this.CmdHandler != null && this.CmdHandler.IsTcpOpen;
            }
        }

        /// <summary>
        /// A CU5816A device uses its own configured TcpListenPort. Any other device object, or
        /// none, falls back to the port configured for the CU5816A object type.
        /// </summary>
        public override int ServerPort
        {
            get
            {
                if (this.Device != null && this.Device is CU5816A)
                {
                    return ((this.Device as CU5816A) as MJNetDevice).TcpListenPort;
                }
                else
                {
                    return DeviceConfig.Single.GetServerPort((int)this.DeviceType);
                }
            }
        }

        /// <summary>
        /// Derived live from the link rather than stored: Online only while CmdHandler exists and
        /// its TCP connection is open. The connect, open and close handlers copy it into
        /// StateInfo.State before announcing.
        /// </summary>
        public override Selnetix.DataStructure.DeviceState State
        {
            get
            {
                if (this.CmdHandler != null)
                {
                    if (this.CmdHandler.IsTcpOpen)
                    {
                        return Selnetix.DataStructure.DeviceState.Online;
                    }
                    else
                    {
                        return Selnetix.DataStructure.DeviceState.Offline;
                    }
                }
                else
                {
                    return Selnetix.DataStructure.DeviceState.Offline;
                }
            }
        }

        /// <summary>
        /// The callback from GetServerComHandler may run after this method returns, so the state
        /// updates and resultAction happen there. IsBusy is cleared first so the keep-alive started
        /// at the end does not treat the device as busy from an earlier session.
        /// </summary>
        public override void Connect(Action<bool> resultAction = null)
        {
            MJNetDevice tmpDevice = this.Device as MJNetDevice;

            this.IsBusy = false;

            // Detaches from the previous handler before it is replaced, so events from an old
            // connection no longer reach this instance.
            if (this.CmdHandler != null)
            {
                CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);
                CmdHandler.TcpClient.Closed -= new EventHandler<EventArgs>(this.TcpClient_Closed);
                CmdHandler.TcpClient.Opened -= new EventHandler<EventArgs>(this.TcpClient_Opened);
            }

            Log.WriteLog(string.Format("CU5816正在连接：{0}", (this.Device as MJNetDevice).IP), LogLevel.Warn);

            // The port comes from ServerPort. The callback may receive null or a handler whose
            // link is closed, and both count as not connected.
            ServerManagerFC8864.Single.GetServerComHandler(tmpDevice.IP, this.ServerPort, (serverComHandler) =>
                {
                    this.CmdHandler = serverComHandler;

                    bool isConncect = serverComHandler != null && serverComHandler.IsTcpOpen;

                    Log.WriteLog(string.Format("CU5816设备IP：{0} 是否连接：{1}", (this.Device as MJNetDevice).IP, isConncect), LogLevel.Warn);

                    if (isConncect)
                    {
                        // Each handler is removed before being added. If the manager returns the
                        // same handler object, as on a repeated Connect, this leaves exactly one
                        // subscription per event.
                        this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);
                        this.CmdHandler.TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);

                        this.CmdHandler.TcpClient.Closed -= new EventHandler<EventArgs>(this.TcpClient_Closed);
                        this.CmdHandler.TcpClient.Closed += new EventHandler<EventArgs>(this.TcpClient_Closed);

                        this.CmdHandler.TcpClient.Opened -= new EventHandler<EventArgs>(this.TcpClient_Opened);
                        this.CmdHandler.TcpClient.Opened += new EventHandler<EventArgs>(this.TcpClient_Opened);

                        // State is written before OnDeviceConnect so listeners already see Online
                        // when the event fires.
                        this.StateInfo.State = State;
                        this.OnDeviceConnect(new DeviceEventArgs(this));

                        this.OnDoorState(new DeviceEventArgs(this));

                        // Its result only sets IsMonitor and is logged; it does not change the
                        // value later passed to resultAction.
                        Msg0xCU5816041Handler((resultCode) =>
                        {
                            this.IsMonitor = (resultCode == YKTResultCode.OK) ? true : false;

                            Log.WriteLog(string.Format("开启设备：{0} 实时监控：{1}", this.Device.Name, LanguageManager.GetString(resultCode)), LogLevel.Warn);
                        });
                    }
                    else
                    {
                        this.OnDeviceDisConnect(new DeviceEventArgs(this));
                    }

                    // Started on both success and failure, so a failed connect is still followed
                    // by keep-alive ticks, which report the disconnect on each tick.
                    this.StartKeepAliveTime();

                    if (resultAction != null)
                    {
                        resultAction(isConncect);
                    }
                }
            );
        }

        /// <summary>
        /// Reports true when the link ends up closed and false when there was no handler at all.
        /// After the manager is asked to close the handler for this IP, a link that is still open
        /// triggers a fresh lookup by IP whose result replaces CmdHandler. Success then means that
        /// lookup returned null or a closed link. Only MessageBagReceived is detached here.
        /// </summary>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            if (this.CmdHandler != null)
            {
                this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);

                ServerManagerFC8864.Single.CloseComHandler(this.CmdHandler.IP);

                if (this.CmdHandler.IsTcpOpen)
                {
                    ServerManagerFC8864.Single.GetServerComHandler(this.CmdHandler.IP, (serverComHandler) =>
                    {
                        this.CmdHandler = serverComHandler;

                        if (resultAction != null)
                        {
                            resultAction(serverComHandler == null || serverComHandler.IsTcpOpen == false);
                        }
                    }
                    );
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction(false);
                }
            }

            // Runs right after the close request, possibly before the lookup callback above has
            // fired, so no heartbeat follows a disconnect.
            this.StopKeepAliveTime();
        }

        /// <summary>
        /// Closes the TCP client itself instead of going through the manager. The message handler
        /// is detached first so nothing pushed during shutdown is processed.
        /// </summary>
        public override void Close()
        {
            if (this.CmdHandler != null && this.CmdHandler.TcpClient != null)
            {
                this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);
                this.CmdHandler.TcpClient.Close();
            }

            this.StopKeepAliveTime();
        }

        /// <summary>
        /// Reads the device's current network settings and writes them back only when IP, mask,
        /// gateway or MAC differ from the configured device. For example, if the read returns the
        /// old IP and the configured IP is new, the read structure gets the configured IP, mask and
        /// gateway and is written back. Its other fields keep the values read from the device.
        /// Matching settings report success without a write.
        /// </summary>
        public override void SetTcpParams(Device tmpDevice, Action<bool> resultAction = null)
        {
            MJNetDevice device = tmpDevice as MJNetDevice;

            this.Msg0xCU5816003Handler((resultCode, ipInfo) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (ipInfo.IP != device.IP || ipInfo.SubMask != device.SubMask || ipInfo.Gateway != device.Gateway || ipInfo.MAC != device.MAC)
                    {
                        ipInfo.IP = device.IP;
                        ipInfo.SubMask = device.SubMask;
                        ipInfo.Gateway = device.Gateway;

                        this.Msg0xCU5816004Handler(ipInfo, (resultCode2) =>
                        {
                            if (resultAction != null)
                            {
                                resultAction(YKTResultCodeHelper.IsOK(resultCode2));
                            }
                        });
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(YKTResultCodeHelper.IsOK(resultCode));
                        }
                    }
                }
                else
                {
                    // When the read fails, a full IPInfo is built from the configuration and sent
                    // through SearchToBL instead of the TCP link. resultAction still gets the
                    // failed read code, so the caller sees false even though that message was
                    // sent.
                    CU5816A tmpDevice2 = device as CU5816A;
                    Selnetix.FC8800.Struct.IPInfo ipInfo2 = new Selnetix.FC8800.Struct.IPInfo();

                    ipInfo2.DNS = device.DNS;
                    ipInfo2.DNS_Reserve = tmpDevice2.DNS_Reserve;
                    ipInfo2.Gateway = device.Gateway;
                    ipInfo2.IP = device.IP;
                    ipInfo2.LocalTcpPort = (tmpDevice2 as MJNetDevice).TcpListenPort;
                    ipInfo2.LocalUdpPort = (tmpDevice2 as MJNetDevice).UdpListenPort;
                    ipInfo2.MAC = device.MAC;
                    ipInfo2.Mode = (byte)1;
                    ipInfo2.SubMask = device.SubMask;
                    ipInfo2.TargetDomainName = string.Empty;
                    ipInfo2.TargetIP = "0.0.0.0";
                    ipInfo2.TargetPort = (ushort)0;

                    MessageBagFC8864 msgRnd = new Selnetix.FC8864.Protocol.MessageBagFC8864(4, (tmpDevice as CU5816A).SN, (tmpDevice as CU5816A).Password);

                    msgRnd.MessageData.Add(ipInfo2);

                    byte[] buffer = msgRnd.ToBytes();

                    SearchToBL.Single.Send(buffer);

                    if (resultAction != null)
                    {
                        resultAction(YKTResultCodeHelper.IsOK(resultCode));
                    }
                }
            });
        }

        /// <summary>
        /// Base cleanup runs first. Clearing CmdHandler afterwards makes IsConnect false and State
        /// Offline for any later caller.
        /// </summary>
        internal override void Dispose()
        {
            base.Dispose();

            if (this.CmdHandler != null && this.CmdHandler.TcpClient != null)
            {
                this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864>>(this.TcpClient_MessageBagReceived);
            }

            this.CmdHandler = null;
        }

        /// <summary>
        /// The timer is stopped on entry, and every path below restarts it; the heartbeat path does
        /// so only inside its callback. This way a tick never overlaps a heartbeat that is still
        /// waiting for a reply.
        /// </summary>
        protected override void OnKeepAlive()
        {
            this.StopKeepAliveTime();

            try
            {
                if (this.IsConnect)
                {
                    if (!this.IsBusy)
                    {
                        // Number counts consecutive busy ticks and is reset whenever a heartbeat
                        // is actually sent.
                        this.Number = 0;

                        // A failed heartbeat marks the device Offline; a successful one brings
                        // it back to Online only when it was Offline, so an Online state raises
                        // no repeated event.
                        Msg0xCU5816039Handler((resultCode, getTime) =>
                        {
                            if (!YKTResultCodeHelper.IsOK(resultCode))
                            {
                                this.StateInfo.State = Selnetix.DataStructure.DeviceState.Offline;
                                this.OnDoorState(new DeviceEventArgs(this));
                            }
                            else if (this.StateInfo.State == Selnetix.DataStructure.DeviceState.Offline)
                            {
                                this.StateInfo.State = Selnetix.DataStructure.DeviceState.Online;
                                this.OnDoorState(new DeviceEventArgs(this));
                            }

                            this.StartKeepAliveTime();
                        });
                    }
                    else
                    {
                        // Bounds how long IsBusy can hold off heartbeats. Starting from 0, each
                        // busy tick raises Number by one. On the eleventh busy tick Number is 10,
                        // so IsBusy is cleared and Number becomes 11, and the next tick sends a
                        // heartbeat.
                        if (this.Number >= 10)
                        {
                            this.IsBusy = false;
                        }

                        this.Number++;

                        this.StartKeepAliveTime();

                        Log.WriteLog(string.Format("设备：{0} 繁忙，重试次数：{1}", this.Device.Name, this.Number), LogLevel.Warn);
                    }
                }
                else
                {
                    // While the link is down this branch runs on every tick, so OnDeviceDisConnect
                    // is raised again and again until the link is back.
                    if (this.StateInfo != null)
                    {
                        this.StateInfo.State = Selnetix.DataStructure.DeviceState.Offline;
                    }

                    this.OnDeviceDisConnect(new DeviceEventArgs(this));

                    Log.WriteLog(string.Format("门状态通知失败 IP地址：{0}", (this.Device as MJNetDevice).IP), LogLevel.Warn);

                    this.StartKeepAliveTime();
                }
            }
            catch (Exception e)
            {
                // Catches only exceptions thrown synchronously in this method. The timer is
                // restarted so one failure does not stop later ticks.
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", this.DeviceType.ToString(), e.Message), LogLevel.Warn);

                this.StartKeepAliveTime();
            }
        }

        #region FC8864--event
        /// <summary>
        /// Busy-tick counter, read and written only by OnKeepAlive.
        /// </summary>
        private int Number;

        private object ReciveLock = new object();

        // 链接断开
        private void TcpClient_Closed(object sender, EventArgs e)
        {
            // 断开清除门磁状态
            for (int i = 0; i < this.StateInfo.DoorSensorList.Count; i++)
            {
                // Every door is forced back to Close, because no contact report can arrive over a
                // closed link; otherwise the stored values would keep whatever the last record
                // set.
                this.StateInfo.DoorSensorList[i] = Selnetix.DataStructure.DoorSensorState.Close;
            }

            // Refreshed from the link through State, then announced together with the reset door
            // states.
            this.StateInfo.State = this.State;
            this.OnDoorState(new DeviceEventArgs(this));
            Log.WriteLog(string.Format("设备：{0} 断开连接", this.Device.Name), LogLevel.Warn);
        }

        // 链接打开
        private void TcpClient_Opened(object sender, EventArgs e)
        {
            // Runs when the handler's link reopens. The state is refreshed from the link and
            // announced, and monitoring is requested again only if no earlier request has set
            // IsMonitor.
            Log.WriteLog(string.Format("设备：{0} 重新连接", this.Device.Name), LogLevel.Warn);
            this.StateInfo.State = this.State;

            this.OnDoorState(new DeviceEventArgs(this));

            if (!this.IsMonitor)
            {
                Msg0xCU5816041Handler((resultCode) =>
                   {
                       this.IsMonitor = (resultCode == YKTResultCode.OK) ? true : false;

                       Log.WriteLog(string.Format("重连时 开启设备：{0} 实时监控：{1}", this.Device.Name, LanguageManager.GetString(resultCode)), LogLevel.Warn);
                   });
            }
        }

        // 主动上传的消息
        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadFC8864, MessageBagFC8864> e)
        {
            // Handles records the device pushes without a request. A null bag or a message ID
            // outside the six cases is ignored. Each case reads only the first data item, cast
            // with as to the record type for that ID.
            if (e.MessageBag != null)
            {
                SwingCardInfo swingCardInfo = null;

                switch (e.MessageBag.Head.MsgID)
                {
                    // Card swipes, exit-button presses and door-contact changes are queued for
                    // photo capture before the event is raised. Remote opens, alarms and system
                    // events are only raised.
                    case 0xF001: // 刷卡记录
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var bag = e.MessageBag.MessageData[0] as RecordReadCardFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.CardNo = bag.CardNo;
                            swingCardInfo.SDID = bag.DoorNum;
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.Device;
                            swingCardInfo.AccessSign = (int)bag.AccessSign;
                            // 加入拍照队列
                            CaptureManager.Single.AddCaptureTask(this.Device, swingCardInfo);

                            // DoorGuid is passed as SwingCardInfo holds it; none of these cases
                            // sets it.
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));
                        }
                        break;
                    case 0xF002: // 开出按钮记录
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var bag = e.MessageBag.MessageData[0] as RecordOutSwitchFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.SDID = bag.DoorNum;
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.OutDoorSwitch;
                            // A fixed 2 is stored here, while the card case copies the record's
                            // own AccessSign.
                            swingCardInfo.AccessSign = 2;
                            // 加入拍照队列
                            CaptureManager.Single.AddCaptureTask(this.Device, swingCardInfo);

                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));
                        }
                        break;
                    case 0xF003: // 门磁
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var bag = e.MessageBag.MessageData[0] as RecordDoorSensorFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.SDID = bag.DoorNum;
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.DoorSensor;
                            // 加入拍照队列
                            CaptureManager.Single.AddCaptureTask(this.Device, swingCardInfo);

                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));


                            // DoorNum is one-based. With four doors in the list, door 4 writes
                            // index 3 and door 5 is skipped.
                            if (bag.DoorNum <= this.StateInfo.DoorSensorList.Count)
                            {
                                // Both DoorIsNotProperlyClosed and CloseDoor mark the door
                                // closed; any other sensor state leaves the stored value as it
                                // was.
                                switch (bag.State)
                                {
                                    case RecordDoorSensorType.CloseDoor:
                                    case RecordDoorSensorType.DoorIsNotProperlyClosed:
                                        this.StateInfo.DoorSensorList[bag.DoorNum - 1] = Selnetix.DataStructure.DoorSensorState.Close;
                                        break;
                                    case RecordDoorSensorType.OpenDoor:
                                        this.StateInfo.DoorSensorList[bag.DoorNum - 1] = Selnetix.DataStructure.DoorSensorState.Open;
                                        break;
                                }
                            }

                            // A door-contact report counts as proof of a live link, so the device
                            // state goes back to Online even if the heartbeat had set Offline.
                            this.StateInfo.State = Selnetix.DataStructure.DeviceState.Online;
                            this.OnDoorState(new DeviceEventArgs(this));
                        }
                        break;
                    case 0xF004: // 远程开门
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var bag = e.MessageBag.MessageData[0] as RecordRemoteOpenDoorFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.SDID = bag.DoorNum;
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.Software;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));
                        }
                        break;
                    case 0xF005: // 报警记录
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var bag = e.MessageBag.MessageData[0] as RecordAlarmFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.SDID = bag.DoorNum;
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.Alarm;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));
                        }
                        break;
                    case 0xF006: // 其他事件
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // System records carry no door number, so SDID is left unset.
                            var bag = e.MessageBag.MessageData[0] as RecordSystemFormatInfo;
                            swingCardInfo = new Selnetix.DataStructure.SwingCardInfo();
                            swingCardInfo.CreateDateTime = bag.DTime;
                            swingCardInfo.DeviceGuid = this.Device.Identity;
                            swingCardInfo.State = (int)bag.State;
                            swingCardInfo.MonitorType = Selnetix.DataStructure.MonitorType.System;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, swingCardInfo.DoorGuid, swingCardInfo));

                        }
                        break;
                }
            }
        }
        #endregion

        #region FC8800--指令处理
        /// <summary>
        /// Sends command 1 with no payload and returns the converted result code with the first
        /// reply item as a string. A reply with no data items invokes nothing. A timeout after
        /// timeOutMillSec (5000 by default) takes the branch below. When not connected,
        /// DeviceOffline is returned at once without sending.
        /// </summary>
        public void Msg0xCU5816001Handler(Action<YKTResultCode, string> resultAction, int timeOutMillSec = 5000)
        {
            Selnetix.FC8864.Protocol.MessageBagFC8864 msgRnd = null;

            if (IsConnect)
            {
                msgRnd = new Selnetix.FC8864.Protocol.MessageBagFC8864(1, this.SN, this.Password);

                this.CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            if (msgRnd2.MessageData.Count > 0)
                            {
                                resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode), (string)msgRnd2.MessageData[0]);
                            }
                        }
                        else
                        {
                            // A timeout is reported as the converted 无应答 code with a null string.
                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null);
                        }
                    }, timeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Sends command 2 with the new password as its only item, still signed with the current
        /// Password. It waits a fixed 12000 rather than a caller-chosen timeout.
        /// </summary>
        public void Msg0xCU5816002Handler(string pwd, Action<YKTResultCode> resultAction)
        {
            Selnetix.FC8864.Protocol.MessageBagFC8864 msgRnd = null;

            if (IsConnect)
            {
                msgRnd = new Selnetix.FC8864.Protocol.MessageBagFC8864(2, this.SN, this.Password);

                msgRnd.MessageData.Add(pwd);

                this.CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            //设置成功后变更密码
                            if (SUResultCodeHelper.IsOK(msgRnd2.Head.ResultCode))
                            {
                                // Later messages are built with the new value; a rejected or
                                // timed-out request leaves the old one in place.
                                this.Password = pwd;
                            }

                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                        }
                        else
                        {
                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答));
                        }
                    }, 12000);
            }
            else
            {
                // Not connected, so the password is never sent and Password keeps its current
                // value.
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion
    }
}
