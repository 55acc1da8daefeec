/*
 * Manages one access controller over a TCP command link obtained from ServerManagerBM, and turns
 * that link's traffic into device, door-state and real-time events. Connect swaps in a handler,
 * subscribes to its client's received, closed and opened events, then turns on real-time
 * monitoring and reads port info to fill the door sensor list. A keep-alive timer polls the device
 * time while the handler is not busy and moves the cached StateInfo between Offline and Online.
 * Pushed message bags are dispatched by message ID into SwingCardInfo records raised through
 * OnDeviceActualTimeState. CmdHandler, StateInfo, IsBusy, IsMonitor and Number are shared across
 * these paths, and every cast to TcpClientHandler<MessageHeadBM, MessageBagBM> requires CmdHandler
 * to be of that type.
 */
using Selnetix.YKT.Comm;
using System;
using System.Linq;
using System.Text;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// BLBH
    /// </summary>
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// 锁对象
        /// </summary>
        private object ReciveLock = new object();

        /// <summary>
        /// Counts consecutive keep-alive ticks skipped while IsBusy is set. A non-busy tick resets
        /// it to 0. On a busy tick the check runs before the increment, so the 11th busy tick in a
        /// row (Number == 10) clears IsBusy, and the 12th tick polls again.
        /// </summary>
        private int Number = 0;

        /// <summary>
        /// Static, so one value is shared by every handler instance.
        /// </summary>
        public static bool IsShowMsg = false;

        /// <summary>
        /// Only passes the device to the base class; event wiring happens later in Connect.
        /// </summary>
        public BM604ServerHandler(MJNetDevice device)
            : base(device)
        {

        }

        public override ObjectType DeviceType
        {
            // Used as the key for the configured default port in ServerPort and in the keep-alive
            // exception log.
            get { return ObjectType.BM604; }
        }

        public override bool IsConnect
        {
            // OnKeepAlive and Msg0xBL804001Handler use this check to decide whether to send
            // anything at all.
            get { return CmdHandler != null && CmdHandler.IsTcpOpen; }
        }

        public override int ServerPort
        {
            get
            {
                // A BHCommDevice carries its own TCP listen port, and that port takes precedence
                // over the per-type default.
                if (this.Device != null && this.Device is BHCommDevice)
                {
                    return (this.Device as BHCommDevice).TcpListenPort;
                }
                // Falls back to the configured port looked up by the integer value of DeviceType.
                return Selnetix.Config.DeviceConfig.Single.GetServerPort((int)this.DeviceType);
            }
        }

        public override DataStructure.DeviceState State
        {
            get
            {
                // Computed live from the handler on each read, unlike StateInfo.State, which is a
                // cached copy that keep-alive and pushed events update.
                if (CmdHandler != null)
                {
                    if (!CmdHandler.IsTcpOpen)
                        return DataStructure.DeviceState.Offline;
                    else
                        return DataStructure.DeviceState.Online;
                }
                else
                    return DataStructure.DeviceState.Offline;
            }
        }

        public override void Connect(Action<bool> resultAction = null)
        {
            MJNetDevice addDevice = this.Device as MJNetDevice;
            //只在一次连接时不忙
            IsBusy = false;

            // Detaches from the current client before CmdHandler is replaced, so events from that
            // client stop reaching this handler.
            if (CmdHandler != null)
            {
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Closed -= new EventHandler<EventArgs>(TcpClient_Closed);
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Opened -= new EventHandler<EventArgs>(TcpClient_Opened);
            }
            Log.WriteLog("BL/BH正在连接：" + (this.Device as MJNetDevice).IP, LogLevel.Debug);
            // The handler arrives through a callback, so Connect returns before the outcome is
            // known and all later steps run inside that callback.
            ServerManagerBM.Single.GetServerComHandler(addDevice.IP, ServerPort, serverComHandler =>
            {
                this.CmdHandler = serverComHandler;
                var isConnect = serverComHandler != null && serverComHandler.IsTcpOpen;

                Log.WriteLog("BL/BH设备IP：" + (this.Device as MJNetDevice).IP + " 是否连接：" + isConnect, LogLevel.Debug);
                // Each event is removed before it is added, and equal delegates compare equal, so
                // repeated Connect calls on the same client leave exactly one subscription per
                // event.
                if (isConnect)
                {
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Closed -= new EventHandler<EventArgs>(TcpClient_Closed);
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Closed += new EventHandler<EventArgs>(TcpClient_Closed);
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Opened -= new EventHandler<EventArgs>(TcpClient_Opened);
                    (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Opened += new EventHandler<EventArgs>(TcpClient_Opened);

                    // The live state is cached before the events are raised, so listeners read the
                    // current value.
                    this.StateInfo.State = State;
                    this.OnDeviceConnect(new DeviceEventArgs(this));
                    this.OnDoorState(new DeviceEventArgs(this));
                    //开启设备
                    this.Msg0xBL804065Handler(resultCode =>
                    {
                        // IsMonitor is true only for an exact OK. TcpClient_Opened checks it to
                        // decide whether monitoring must be re-enabled after a reconnect.
                        this.IsMonitor = resultCode == YKTResultCode.OK;
                        Log.WriteLog("开启设备：" + Device.Name + " 实时监控：" + LanguageManager.GetString(resultCode));
                        // The port-info read is nested in the monitoring reply, so it runs after
                        // that reply whether or not monitoring was enabled.
                        Msg0xBL804032Handler((resultCode2, getPortInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2) && getPortInfo != null)
                            {
                                // A new DeviceStateInfo is built and swapped in at the end, rather
                                // than editing the cached one in place.
                                DeviceStateInfo info = new DeviceStateInfo();
                                info.State = this.State;

                                info.DoorSensorList.Clear();
                                // Takes at most four door sensors. A reply with two statuses
                                // yields a two-entry list, and entries past the fourth are
                                // ignored. The list length later bounds door sensor updates in
                                // TcpClient_MessageBagReceived.
                                for (int i = 0; i < 4; i++)
                                {
                                    if (getPortInfo.DoorStatusList.Count > i)
                                    {
                                        info.DoorSensorList.Add(getPortInfo.DoorStatusList[i].DoorSensorStatus ? DoorSensorState.Open : DoorSensorState.Close);
                                    }
                                }
                                this.StateInfo = info;
                                this.OnDoorState(new DeviceEventArgs(this));
                            }
                        });
                    });
                }
                else
                {
                    // A failed connect still falls through to start keep-alive, so later ticks
                    // keep reporting the device as disconnected.
                    this.OnDeviceDisConnect(new DeviceEventArgs(this));
                }
                //开启保活
                this.StartKeepAliveTime();
                if (resultAction != null)
                {
                    // Reports only whether the TCP link was open when the handler arrived. It does
                    // not wait for the monitoring or port-info replies.
                    resultAction(isConnect);
                }
            });
        }

        public override void DisConnect(Action<bool> resultAction = null)
        {
            if (CmdHandler != null)
            {
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                // The handler is closed by IP through the manager. If the client still reports
                // open afterwards, a handler is requested again for that IP. Success is then
                // reported only if none comes back or the returned one is closed.
                ServerManagerBM.Single.CloseComHandler(CmdHandler.IP);
                if (CmdHandler.IsTcpOpen)
                {
                    ServerManagerBM.Single.GetServerComHandler(CmdHandler.IP, serverComHandler =>
                                {
                                    this.CmdHandler = serverComHandler;
                                    if (resultAction != null)
                                    {
                                        resultAction(serverComHandler == null || !serverComHandler.IsTcpOpen);
                                    }
                                });
                }
                else
                {
                    if (resultAction != null)
                    {
                        // An already closed link counts as a successful disconnect.
                        resultAction(true);
                    }
                }
            }
            else
            {
                if (resultAction != null)
                {
                    // With no handler there is nothing to close, and the result is false.
                    resultAction(false);
                }
            }
            // Keep-alive stops synchronously, possibly before the callback at the re-request has
            // run.
            this.StopKeepAliveTime();
        }

        public override void Close()
        {
            // Closes the client directly without going through ServerManagerBM, and leaves
            // CmdHandler assigned. Only MessageBagReceived is detached; Closed and Opened stay
            // subscribed.
            if (CmdHandler != null && (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient != null)
            {
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.Close();
            }
            this.StopKeepAliveTime();
        }

        public override void SetTcpParams(Device tmpDevice, Action<bool> resultAction = null)
        {
            // tmpDevice must be an MJNetDevice. The fallback branch also requires it to be a
            // BHCommDevice.
            var device = tmpDevice as MJNetDevice;
            // Reads the device's current IP settings first and writes new ones only when they
            // differ.
            this.Msg0xBL804003Handler(delegate(YKTResultCode resultCode, IPInfo ipInfo)
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // MAC is part of the comparison, but only IP, mask and gateway are copied into
                    // the read-back info. Every other field goes back to the device exactly as it
                    // was read.
                    if (ipInfo.IP != device.IP || ipInfo.SubMask != device.SubMask || ipInfo.Gateway != device.Gateway || ipInfo.MAC != device.MAC)
                    {
                        ipInfo.IP = device.IP;
                        ipInfo.SubMask = device.SubMask;
                        ipInfo.Gateway = device.Gateway;
                        this.Msg0xBL804004Handler(ipInfo, resultCode2 =>
                        {
                            if (resultAction != null)
                            {
                                resultAction(YKTResultCodeHelper.IsOK(resultCode2));
                            }
                        });
                    }
                    else
                    {
                        // Nothing differs, so no write is sent and the callback reports the read's
                        // OK result as true.
                        if (resultAction != null)
                        {
                            resultAction(YKTResultCodeHelper.IsOK(resultCode));
                        }
                    }
                }
                else
                {
                    //使用BL，BH设备修改参数
                    BHCommDevice tmpDev = device as BHCommDevice;
                    // When the read fails, a complete IPInfo is built from the local device record
                    // instead of from read-back values.
                    IPInfo ipInfoTmp = new IPInfo();
                    ipInfoTmp.DNS = device.DNS;
                    ipInfoTmp.DNS_Reserve = tmpDev.DNS_Reserve;
                    ipInfoTmp.Gateway = device.Gateway;
                    ipInfoTmp.IP = device.IP;
                    ipInfoTmp.LocalTcpPort = tmpDev.TcpListenPort;
                    ipInfoTmp.LocalUdpPort = tmpDev.UdpListenPort;
                    ipInfoTmp.MAC = device.MAC;
                    ipInfoTmp.Mode = (byte)1;
                    ipInfoTmp.SubMask = device.SubMask;
                    ipInfoTmp.TargetDomainName = string.Empty;
                    ipInfoTmp.TargetIP = "0.0.0.0";
                    ipInfoTmp.TargetPort = 0;

                    // Message ID 4, addressed by the device's SN and password, carrying the
                    // assembled IP settings.
                    var Message = new MessageBagBM(4, (device as BHCommDevice).SN, (device as BHCommDevice).Password);
                    Message.MessageData.Add(ipInfoTmp);

                    //打包数据
                    var msgBytes = Message.ToBytes();

                    // Sent through the search channel instead of CmdHandler, so it does not depend
                    // on the TCP link.
                    Search.SearchToBL.Single.Send(msgBytes);
                    if (resultAction != null)
                    {
                        // resultCode already failed the check above, so the callback receives
                        // false even though the broadcast went out. No reply to it is awaited.
                        resultAction(YKTResultCodeHelper.IsOK(resultCode));
                    }
                }
            });
        }

        internal override void Dispose()
        {
            // The base cleanup runs first; then the received event is detached and CmdHandler is
            // cleared, so IsConnect is false afterwards.
            base.Dispose();
            if (CmdHandler != null && (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient != null)
            {
                (CmdHandler as TcpClientHandler<MessageHeadBM, MessageBagBM>).TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
            }
            CmdHandler = null;
        }

        /// <summary>
        /// 保活
        /// </summary>
        protected override void OnKeepAlive()
        {
            // The timer is stopped on entry and restarted on every path. On the polling path it
            // restarts only inside the reply callback, so ticks do not overlap while a reply is
            // pending.
            this.StopKeepAliveTime();
            try
            {
                if (this.IsConnect)
                {
                    if (!IsBusy)
                    {
                        Number = 0;
                        // The device-time query doubles as the heartbeat, and its reply decides
                        // the cached online state.
                        this.Msg0xBL804063Handler((resultCode, getTime) =>
                        {
                            //将设备状态设置为未连接
                            if (!YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Each failed poll marks the device Offline and raises the
                                // door-state event again.
                                this.StateInfo.State = DataStructure.DeviceState.Offline;
                                this.OnDoorState(new DeviceEventArgs(this));
                            }
                            else
                            {
                                // A successful reply passes the device time to CheckValidTime
                                // before the state is updated.
                                CheckValidTime(getTime);
                           
                                // The event is raised only on the transition from Offline back to
                                // Online, not on every successful poll.
                                if (this.StateInfo.State == DataStructure.DeviceState.Offline)
                                {
                                    this.StateInfo.State = DataStructure.DeviceState.Online;
                                    this.OnDoorState(new DeviceEventArgs(this));
                                }
                            }
                            this.StartKeepAliveTime();
                        });
                    }
                    else
                    {
                        // Stops a stuck IsBusy flag from suppressing the heartbeat for good. See
                        // the count trace on Number.
                        if (Number >= 10)
                        {
                            IsBusy = false;
                        }
                        ++Number;
                        this.StartKeepAliveTime();
                        Log.WriteLog("设备：" + Device.Name + " 繁忙，重试次数：" + Number, LogLevel.Debug);
                    }
                }
                else
                {
                    // With no open link, every tick marks the device Offline and raises the
                    // disconnect event again.
                    if (this.StateInfo != null)
                    {
                        this.StateInfo.State = DataStructure.DeviceState.Offline;
                    }
                    this.OnDeviceDisConnect(new DeviceEventArgs(this));
                    Log.WriteLog("门状态通知失败 IP地址：" + (this.Device as MJNetDevice).IP, LogLevel.Debug);
                    this.StartKeepAliveTime();
                }
            }
            catch (Exception ex)
            {
                // Catches only exceptions thrown synchronously in this method. The timer is
                // restarted so polling continues.
                Log.WriteLog("设备型号：" + this.DeviceType.ToString() + " 心跳包接收异常 原因:" + ex.Message, LogLevel.Debug);
                this.StartKeepAliveTime();
            }
        }

        private void TcpClient_Closed(object sender, EventArgs e)
        {
            // Only logs. The cached state changes on the next keep-alive tick.
            Log.WriteLog("设备：" + Device.Name + " 断开连接");
        }

        private void TcpClient_Opened(object sender, EventArgs e)
        {
            // After the link reopens, port info is read again to rebuild the door sensor list, in
            // the same way Connect does.
            Msg0xBL804032Handler((resultCode, getPortInfo) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode) && getPortInfo != null)
                {
                    DeviceStateInfo info = new DeviceStateInfo();
                    info.State = this.State;

                    info.DoorSensorList.Clear();
                    for (int i = 0; i < 4; i++)
                    {
                        if (getPortInfo.DoorStatusList.Count > i)
                        {
                            info.DoorSensorList.Add(getPortInfo.DoorStatusList[i].DoorSensorStatus ? DoorSensorState.Open : DoorSensorState.Close);
                        }
                    }
                    this.StateInfo = info;
                    this.OnDoorState(new DeviceEventArgs(this));
                    //开启设备
                    if (!IsMonitor)
                    {
                        // Monitoring is re-enabled only when it is off, and only after a
                        // successful port-info read, because the call sits inside that success
                        // branch.
                        this.Msg0xBL804065Handler(resultCode2 =>
                        {
                            this.IsMonitor = resultCode2 == YKTResultCode.OK;
                            Log.WriteLog("重连时 开启设备：" + Device.Name + " 实时监控：" + LanguageManager.GetString(resultCode2));
                        });
                    }
                }
            });
            // Runs right away, before the port-info reply arrives.
            Log.WriteLog("设备：" + Device.Name + " 重新连接");
        }

        void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<Selnetix.BM.Protocol.MessageHeadBM, Selnetix.BM.Protocol.MessageBagBM> e)
        {
            if (e.MessageBag != null)
            {
                SwingCardInfo info = null;

                // Message IDs not listed here are ignored. Each case uses only the first data item
                // and requires it to be of the expected record type.
                switch (e.MessageBag.Head.MsgID)
                {
                    case 61441://刷卡
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            ulong numUlong = 0;
                            RecordReadCardFormatInfoBM readCardInfo = e.MessageBag.MessageData[0] as RecordReadCardFormatInfoBM;
                            // A card number that does not parse as ulong is logged and dropped
                            // without raising any event.
                            if (ulong.TryParse(readCardInfo.CardNo, out numUlong))
                            {
                                // These four card numbers are raised as alarm events instead of
                                // card reads. The first two map to TamperAlarm and the other two
                                // to RelieveTamperAlarm, and the record carries no CardNo.
                                if (numUlong == 2290649224 || numUlong == 8947848 || numUlong == 2576980377 || numUlong == 10066329)
                                {
                                    RecordAlarmFormatType type;
                                    if (numUlong == 2290649224 || numUlong == 8947848)
                                    {
                                        type = RecordAlarmFormatType.TamperAlarm;
                                    }
                                    else
                                    {
                                        type = RecordAlarmFormatType.RelieveTamperAlarm;
                                    }
                                    info = new SwingCardInfo();
                                    info.SDID = readCardInfo.DoorNum;
                                    info.CreateDateTime = readCardInfo.DTime;
                                    info.DeviceGuid = Device.Identity;
                                    info.State = (int)type;
                                    info.MonitorType = Selnetix.DataStructure.MonitorType.Alarm;
                                    // DoorGuid is passed as left on the new SwingCardInfo; nothing
                                    // here assigns it.
                                    this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));

                                }
                                else
                                {
                                    info = new SwingCardInfo();
                                    // An ordinary card read keeps the card number, its state and
                                    // the access sign from the record.
                                    info.CardNo = readCardInfo.CardNo;
                                    info.SDID = readCardInfo.DoorNum;
                                    info.CreateDateTime = readCardInfo.DTime;
                                    info.DeviceGuid = Device.Identity;
                                    info.State = (int)readCardInfo.State;
                                    info.MonitorType = Selnetix.DataStructure.MonitorType.Device;
                                    info.AccessSign = (int)readCardInfo.AccessSign;
                                    this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));

                                }
                            }
                            else
                            {
                                Log.WriteLog("BLBH接收到刷卡通知转换卡号格式不对！");
                            }
                        }
                        break;
                    case 61442://开门
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            FC8800.Struct.RecordOutSwitchFormatInfo openInfo = e.MessageBag.MessageData[0] as FC8800.Struct.RecordOutSwitchFormatInfo;
                            info = new SwingCardInfo();
                            info.SDID = openInfo.DoorNum;
                            info.CreateDateTime = openInfo.DTime;
                            info.DeviceGuid = Device.Identity;
                            info.State = (int)openInfo.State;
                            info.MonitorType = Selnetix.DataStructure.MonitorType.OutDoorSwitch;
                            // AccessSign is the fixed value 2 here instead of coming from the
                            // record.
                            info.AccessSign = 2;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                        }
                        break;
                    case 61443://门磁
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            FC8800.Struct.RecordDoorSensorFormatInfo doorSensorInfo = e.MessageBag.MessageData[0] as FC8800.Struct.RecordDoorSensorFormatInfo;
                            info = new SwingCardInfo();
                            info.SDID = doorSensorInfo.DoorNum;
                            info.CreateDateTime = doorSensorInfo.DTime;
                            info.DeviceGuid = Device.Identity;
                            info.State = (int)doorSensorInfo.State;
                            info.MonitorType = Selnetix.DataStructure.MonitorType.DoorSensor;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));

                            // DoorNum is 1-based, so door 1 updates index 0. The guard skips doors
                            // beyond the sensor list built from port info.
                            if (doorSensorInfo.DoorNum <= this.StateInfo.DoorSensorList.Count)
                            {

                                // OpenDoor and DoorIsNotProperlyClosed both mark the sensor as on; only CloseDoor
                                // marks it off, and any other state leaves the cached sensor value
                                // unchanged while still raising the event.
                                if (doorSensorInfo.State == RecordDoorSensorType.OpenDoor || doorSensorInfo.State == RecordDoorSensorType.DoorIsNotProperlyClosed)
                                {
                                    this.StateInfo.DoorSensorList[doorSensorInfo.DoorNum - 1] = DoorSensorState.Open;
                                }
                                else if (doorSensorInfo.State == RecordDoorSensorType.CloseDoor)
                                {
                                    this.StateInfo.DoorSensorList[doorSensorInfo.DoorNum - 1] = DoorSensorState.Close;
                                }
                            }
                            // Any door sensor message also marks the device Online and raises the
                            // door-state event.
                            this.StateInfo.State = DataStructure.DeviceState.Online;
                            this.OnDoorState(new DeviceEventArgs(this));

                        }
                        break;
                    case 61444://远程开门
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            FC8800.Struct.RecordRemoteOpenDoorFormatInfo openInfo =
                            e.MessageBag.MessageData[0] as FC8800.Struct.RecordRemoteOpenDoorFormatInfo;
                            info = new SwingCardInfo();
                            info.SDID = openInfo.DoorNum;
                            info.CreateDateTime = openInfo.DTime;
                            info.DeviceGuid = Device.Identity;
                            info.State = (int)openInfo.State;
                            // Remote open is tagged as a Software event.
                            info.MonitorType = MonitorType.Software;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                        }
                        break;
                    case 61445://设备告警
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            RecordAlarmFormatInfo alarmInfo = e.MessageBag.MessageData[0] as RecordAlarmFormatInfo;
                            info = new SwingCardInfo();
                            info.SDID = alarmInfo.DoorNum;
                            info.CreateDateTime = alarmInfo.DTime;
                            info.DeviceGuid = Device.Identity;
                            info.State = (int)alarmInfo.State;
                            info.MonitorType = Selnetix.DataStructure.MonitorType.Alarm;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                        }
                        break;
                    case 61446://系统事件
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // System events carry no door number, so SDID is not set.
                            RecordSystemFormatInfo sysInfo = e.MessageBag.MessageData[0] as RecordSystemFormatInfo;
                            info = new SwingCardInfo();
                            info.CreateDateTime = sysInfo.DTime;
                            info.DeviceGuid = Device.Identity;
                            info.State = (int)sysInfo.State;
                            info.MonitorType = Selnetix.DataStructure.MonitorType.System;
                            this.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 读取门状态
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        /// <param name="timeOutMillSec">通讯超时时间MS</param>
        public override void Msg0xBL804001Handler(Action<YKTResultCode, string> resultAction, int timeOutMillSec = 5000)
        {
            // With no open link, the callback runs immediately with DeviceOffline and a null
            // value, and nothing is sent.
            if (IsConnect)
            {
                // Message ID 1, addressed by the handler's SN and password.
                var message = new MessageBagBM(1, SN, Password);

                CmdHandler.SendMessageBag(
                    message,
                    (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            // If a reply arrives with no data, the callback gets the reply's
                            // result code with a null value.
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // The first data item must be a string, or the cast throws inside
                                // the callback.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), (string)msgRnd.MessageData[0]);
                            }
                            else
                            {
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                            }
                        }
                        else
                        {
                            // A timeout is reported as the no-reply code converted to
                            // YKTResultCode, with a null value.
                            resultAction(ResultCodeConverter.ToYKTResultCode(FC8800.Protocol.ResultCodeFC8800.无应答), null);
                        }
                    },
                    timeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
    }
}
