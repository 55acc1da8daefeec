/*
 * Keeps one BH/BL device linked over TCP and turns its replies into device state and events.
 * Connect either takes an already open command handler from BHClientManager by serial number or
 * asks ServerManagerBM for one by IP and port. It then subscribes this object to the handler's
 * TcpClient events, raises connect or disconnect events, and starts the keep-alive timer. The
 * shared CmdHandler property is what IsConnect and State read, and each later command goes through
 * it. DisConnect, Close and Dispose each unsubscribe the message handler and stop or release the
 * link in different ways. OnKeepAlive and the reopen handler refresh StateInfo from device
 * replies.
 */
using System;
using System.Text;
using Selnetix.YKT;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Language;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// BH 客户端
    /// </summary>
    public partial class BH804ServerHandler:BaseDeviceServerHandler
    {
        /// <summary>
        /// 防拆消息命令ID
        /// </summary>
        public const uint TamperAlarmTag34 = 0x88888888;

        public const uint TamperAlarmTag26 = 0x888888;

        /// <summary>
        /// 解除防拆消息命令ID
        /// </summary>
        public const uint RelieveTamperAlarmTag34 = 0x99999999;

        public const uint RelieveTamperAlarmTag26 = 0x999999;

        /// <summary>
        /// Counts keep-alive ticks that found the device busy. A tick with IsBusy false resets it
        /// to 0 before the heartbeat. On busy ticks the count runs 0, 1, …, and on the tick where
        /// it reads 10, IsBusy is cleared and it becomes 11, so the next tick sends a heartbeat.
        /// </summary>
        private int Number = 0;

        /// <summary>
        /// Static, so a single value is shared by every handler instance.
        /// </summary>
        public static bool IsShowMsg=false;

        private object ReciveLock = new object();

        public BH804ServerHandler(MJNetDevice device)
            : base(device)
        {
            // Precondition: device must be a BHCommDevice; any other type makes the cast null and
            // the next line throws NullReferenceException.
            BHCommDevice tmpDevice = device as BHCommDevice;
            SN = tmpDevice.SN;
            Password = tmpDevice.Password;

            // The sensor list is rebuilt with one Open entry per configured Maxmum for this object
            // type, so it has a size before the device reports anything; for example, Maxmum 4
            // gives four Open entries.
            StateInfo.DoorSensorList.Clear();
            DeviceStruct info = DeviceConfig.Single.GetDeviceStruct((int)device.ObjectType);

            for (int i = 0; i < info.Maxmum; i++)
            {
                StateInfo.DoorSensorList.Add(DoorSensorState.Open);            
            }

        }
        /// <summary>
        /// 命令行的服务管理
        /// </summary>
        public ServerComHandlerBM CmdHandler { get; set; }

        /// <summary>
        /// 保活时间
        /// </summary>
        protected override int KeepAliveSec
        {
            get { return 15 * 1000; }
        }

        protected override int TimeOutMillSec
        {
            get
            {
                return 10 * 1000;
            }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// 设备通讯受限码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 是否监控
        /// </summary>
        public bool IsMonitor { get; protected set; }


        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType DeviceType
        {
            get { return ObjectType.BH804; }
        }

        public override bool IsConnect
        {
            get
            {
                // True only while a handler exists and its TCP link is open; OnKeepAlive uses this
                // to choose between sending a heartbeat and the offline branch.
                return (CmdHandler != null) && CmdHandler.IsTcpOpen;
            }
        }

        public override int ServerPort
        {
            get
            {
                // A BHCommDevice supplies its own listen port; otherwise the per-type default from
                // DeviceConfig is used.
                if (Device != null && Device is BHCommDevice)
                    return (Device as BHCommDevice).TcpListenPort;
                else
                    return DeviceConfig.Single.GetServerPort((int)DeviceType);
            }
        }

        public override DeviceState State
        {
            get
            {
                // Mirrors IsConnect: Online requires both a handler and an open TCP link; a
                // missing handler counts as Offline.
                if (CmdHandler != null)
                {

                    if (!CmdHandler.IsTcpOpen)
                        return DeviceState.Offline;
                    return DeviceState.Online;
                }
                return DeviceState.Offline;

            }
        }

        public override void Connect(Action<bool> resultAction = null)
        {

            MJNetDevice device = Device as MJNetDevice;
            // Clearing IsBusy here means the first keep-alive tick after connecting sends a
            // heartbeat instead of counting a busy retry.
            IsBusy = false;

            //清除之前绑定的这个处理程序的方法
            if (CmdHandler != null)
            {
                // The old handler's events are detached before CmdHandler is replaced, so a
                // previous link no longer calls into this object. Removing with a new delegate
                // works because delegate equality compares target and method.
                CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                CmdHandler.TcpClient.Closed -= new EventHandler<EventArgs>(TcpClient_Closed);
                CmdHandler.TcpClient.Opened -= new EventHandler<EventArgs>(TcpClient_Opened);
            }

            //BL型号的设备连接
            BHCommDevice tmpBLDevice = device as BHCommDevice;
            // Only device types 205, 206 and 207 with TcpMode 1 take the already-open handler from
            // BHClientManager by serial number; every other device dials out through
            // ServerManagerBM by IP and ServerPort.
            if (tmpBLDevice.TcpMode == 1 && ((int)device.ObjectType == 205 ||  //梯禁模块
                                             (int)device.ObjectType == 206 || //开关量模块
                                             (int)device.ObjectType == 207))  //BL410T微型卡读写器
            {
                // A null result, meaning no handler for this serial number, falls through to the
                // disconnect branch below.
                CmdHandler = BHClientManager.Single.GetCommHandler((Device as MJNetDevice).SerialNumber);


                bool isOpen = CmdHandler != null && CmdHandler.IsTcpOpen;
                if (isOpen)
                {
                    // Remove-then-add leaves exactly one subscription even if Connect runs
                    // repeatedly; removing an absent handler does nothing. Only MessageBagReceived
                    // is wired on this path, so TcpClient_Opened and TcpClient_Closed never run
                    // for these devices.
                    CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                    CmdHandler.TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);

                    OnDeviceConnect(new DeviceEventArgs(this));
                    // On this path the keep-alive starts only when the link is open, unlike the
                    // dial-out path below, which starts it either way.
                    StartKeepAliveTime();
                    Msg0xBL804065Handler((resultCode) =>
                    {
                        IsMonitor = resultCode == YKTResultCode.OK;
                        Log.WriteLog(string.Format("开启设备：{0} 实时监控：{1}", Device.Name, LanguageManager.GetString(resultCode)));                       
                    });
                }
                else
                {
                    OnDeviceDisConnect(new DeviceEventArgs(this));
                }

                if (resultAction != null)
                    resultAction(isOpen);

                // The state is copied after the events, so listeners run while StateInfo still
                // holds the earlier value.
                StateInfo.State = State;
                return;
            }

            Log.WriteLog(string.Format("BL/BH正在连接：{0}", (Device as MJNetDevice).IP));
            // The handler arrives in a callback, so Connect returns before CmdHandler is set.
            // CmdHandler is assigned even when the result is null or closed, and IsConnect then
            // reads false.
            ServerManagerBM.Single.GetServerComHandler((Device as MJNetDevice).IP, ServerPort, serverComHandler =>
            {
                CmdHandler = serverComHandler;
                bool bt = serverComHandler != null && serverComHandler.IsTcpOpen;

                    Log.WriteLog(string.Format("BL/BH设备IP：{0} 是否连接：{1}", (Device as MJNetDevice).IP, bt));
                if (bt)
                {
                    CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                    CmdHandler.TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);

                    CmdHandler.TcpClient.Closed -= new EventHandler<EventArgs>(TcpClient_Closed);
                    CmdHandler.TcpClient.Closed += new EventHandler<EventArgs>(TcpClient_Closed);

                    CmdHandler.TcpClient.Opened -= new EventHandler<EventArgs>(TcpClient_Opened);
                    CmdHandler.TcpClient.Opened += new EventHandler<EventArgs>(TcpClient_Opened);

                    // The state is set before OnDeviceConnect so listeners already see Online.
                    StateInfo.State = State;
                    OnDeviceConnect(new DeviceEventArgs(this));
                    OnDoorState(new DeviceEventArgs(this));
                    //实时监控
                    Msg0xBL804065Handler((resultCode) =>
                    {
                        IsMonitor = resultCode == YKTResultCode.OK;
                        Log.WriteLog(string.Format("开启设备：{0} 实时监控：{1}", Device.Name, LanguageManager.GetString(resultCode)));
                        // The port-status query is sent only from the monitoring reply callback,
                        // so it always follows that command.
                        Msg0xBL804032Handler((resultCode2, getPortInfo) =>
                       {
                           if (resultCode2.IsOK() && getPortInfo != null)
                           {
                               // A new DeviceStateInfo replaces StateInfo whole, which drops the
                               // Maxmum-sized list built in the constructor. At most four sensors
                               // are kept: a reply with 2 entries gives 2, and one with 6 gives 4.
                               // A true DoorSensorStatus maps to Open.
                               DeviceStateInfo tmpStage = new DeviceStateInfo();
                               tmpStage.State = State;
                               tmpStage.DoorSensorList.Clear();
                               for (int i = 0; i < 4; i++)
                               {
                                   if (getPortInfo.DoorStatusList.Count > i)
                                   {
                                       tmpStage.DoorSensorList.Add(getPortInfo.DoorStatusList[i].DoorSensorStatus ? DoorSensorState.Open : DoorSensorState.Close);
                                   }
                               }
                               StateInfo = tmpStage;
                               OnDoorState(new DeviceEventArgs(this));
                           }
                       });
                    });
                }
                else
                {
                    OnDeviceDisConnect(new DeviceEventArgs(this));
                }

                // Started even when the connection failed, so every tick takes the offline branch
                // of OnKeepAlive and raises a disconnect event again.
                StartKeepAliveTime();

                if (resultAction != null)
                    resultAction(bt);
            });
        }
   
        /// <summary>
        /// resultAction(true) means the link is now down. If the old handler still reports open
        /// after CloseComHandler, a fresh handler is fetched by IP, and success is reported only if
        /// that result is null or closed. With no handler at all the callback gets false.
        /// StopKeepAliveTime runs at once, possibly before that callback.
        /// </summary>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            if (CmdHandler != null)
            {
                CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                ServerManagerBM.Single.CloseComHandler(CmdHandler.IP);

                if (CmdHandler.IsTcpOpen)
                {
                    ServerManagerBM.Single.GetServerComHandler(CmdHandler.IP, (serverComHandler) =>
                        {
                            CmdHandler = serverComHandler;
                            if (resultAction != null)
                                resultAction(serverComHandler == null || !serverComHandler.IsTcpOpen);
                        });
                }
                else if (resultAction != null)
                    resultAction(true);
            }
            else if (resultAction != null)
                resultAction(false);
            StopKeepAliveTime();
        }

        public override void Close()
        {
            // Unlike DisConnect, this closes the TcpClient directly and keeps the CmdHandler
            // reference, so IsConnect afterwards depends on what IsTcpOpen reports.
            if (CmdHandler != null)
            {
                if (CmdHandler.TcpClient != null)
                {
                    CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                    CmdHandler.TcpClient.Close();
                }
            }
            StopKeepAliveTime();
        }
        /// <summary>
        /// Reads the device's current network settings and writes them back only when they differ
        /// from the device record. Precondition: tmpDevice must be an MJNetDevice, and a
        /// BHCommDevice in the failure branch.
        /// </summary>
        public override void SetTcpParams(Device tmpDevice, Action<bool> resultAction = null)
        {
            MJNetDevice device = tmpDevice as MJNetDevice;
            Msg0xBL804003Handler((resultCode, ipInfo) =>
                    {
                        if (resultCode.IsOK())
                        {
                            // MAC takes part in the comparison but is not copied back. For
                            // example, a MAC mismatch with the same IP still triggers a write, and
                            // that write keeps the MAC from the reply.
                            if (ipInfo.IP != device.IP || ipInfo.SubMask != device.SubMask || ipInfo.Gateway != device.Gateway || ipInfo.MAC != device.MAC)
                            {
                                ipInfo.IP = device.IP;
                                ipInfo.SubMask = device.SubMask;
                                ipInfo.Gateway = device.Gateway;
                                Msg0xBL804004Handler(ipInfo, (resultCode2) =>
                                {
                                    if (resultAction != null)
                                        resultAction(resultCode2.IsOK());
                                });
                            }
                            else
                            {
                                if (resultAction != null)
                                    resultAction(resultCode.IsOK());
                            }

                        }
                        else
                        {
                            // Used when the read fails. A complete IPInfo is built from the device
                            // record and sent through Search.SearchToBL, bypassing CmdHandler,
                            // with the message carrying the device's SN and Password.
                            BHCommDevice blDevice = device as BHCommDevice;
                            IPInfo newIp = new IPInfo();
                            newIp.DNS = device.DNS;
                            newIp.DNS_Reserve = blDevice.DNS_Reserve;
                            newIp.Gateway = device.Gateway;
                            newIp.IP = device.IP;
                            newIp.LocalTcpPort = blDevice.TcpListenPort;
                            newIp.LocalUdpPort = blDevice.UdpListenPort;
                            newIp.MAC = device.MAC;
                            newIp.Mode = 1; // UDP
                            newIp.SubMask = device.SubMask;
                            newIp.TargetDomainName = string.Empty;
                            newIp.TargetIP = "0.0.0.0";
                            newIp.TargetPort = 0;

                            MessageBagBM tmpMsg0xBL804004 = new MessageBagBM(4, 
                                (device as BHCommDevice).SN, 
                                (device as BHCommDevice).Password);
                            tmpMsg0xBL804004.MessageData.Add(newIp);
                            byte[] bytes = tmpMsg0xBL804004.ToBytes();
                            Search.SearchToBL.Single.Send(bytes);
                            // resultCode is not OK in this branch, so the caller always receives
                            // false here, even though the message was sent.
                            if (resultAction != null)
                                resultAction(resultCode.IsOK());
                        }
                    });
        }
        internal override void Dispose()
        {
            // Unlike Close, this detaches the message handler and drops the reference without
            // closing the TcpClient.
            base.Dispose();
            if (CmdHandler != null)
            {
                if (CmdHandler.TcpClient != null)
                {
                    CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHeadBM, MessageBagBM>>(TcpClient_MessageBagReceived);
                }
            }
            CmdHandler = null;
        }

        protected override void OnKeepAlive()
        {
            // The timer is stopped first so a slow heartbeat reply cannot overlap the next tick.
            // Every branch, including the catch, restarts it; on the heartbeat path the restart
            // waits for the reply callback.
            StopKeepAliveTime();
            try
            {
                if (IsConnect)
                {
                    if (!IsBusy)
                    {
                        Number = 0;
                        Msg0xBL804063Handler((resultCode, getTime) =>
                        {
                            // A failed heartbeat raises OnDoorState every time, but a successful
                            // one raises it only on the change from Offline to Online, so steady
                            // online ticks stay quiet.
                            if (resultCode.IsOK() == false)
                            {
                                StateInfo.State = DeviceState.Offline;
                                OnDoorState(new DeviceEventArgs(this));
                            }
                            else
                            {
                                CheckValidTime(getTime);
                                if (StateInfo.State == DeviceState.Offline)
                                {
                                    StateInfo.State = DeviceState.Online;
                                    OnDoorState(new DeviceEventArgs(this));
                                }
                            }
                            StartKeepAliveTime();
                        });
                    }
                    else
                    {
                        // See Number: after enough busy ticks the flag is forced off instead of
                        // waiting on whatever set it.
                        if (Number >= 10)
                        {
                            IsBusy = false;
                        }
                        Number++;
                        StartKeepAliveTime();
                        Log.WriteLog(string.Format("设备：{0} 繁忙，重试次数：{1}", Device.Name, Number));
                    }
                }
                else
                {
                    // This marks the device offline on every tick while the link is down, and each
                    // tick raises the disconnect event again.
                    if (StateInfo != null)
                        StateInfo.State = DeviceState.Offline;

                    OnDeviceDisConnect(new DeviceEventArgs(this));
                    Log.WriteLog(string.Format("门状态通知失败 IP地址：{0}", (Device as MJNetDevice).IP));
                    StartKeepAliveTime();
                }
            }
            catch (Exception ebc)
            {
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", DeviceType.ToString(), ebc.Message));
                StartKeepAliveTime();
            }
        }

        void TcpClient_Closed(object sender, EventArgs e)
        {
            // Only logs; the state change is left to the next keep-alive tick, which finds
            // IsConnect false.
            Log.WriteLog(string.Format("设备：{0} 断开连接", Device.Name));
        }

        void TcpClient_Opened(object sender, EventArgs e)
        {
            // When the link reopens, the door sensors are re-read and monitoring is requested
            // again only if IsMonitor is false. IsMonitor is never cleared on close, so monitoring
            // that was on before the drop is not re-requested.
            Msg0xBL804032Handler((resultCode, getPortInfo) =>
            {
                if (resultCode.IsOK() && getPortInfo != null)
                {
                    DeviceStateInfo tmpStage = new DeviceStateInfo();
                    tmpStage.State = State;
                    tmpStage.DoorSensorList.Clear();
                    for (int i = 0; i < 4; i++)
                    {
                        if (getPortInfo.DoorStatusList.Count > i)
                        {
                            tmpStage.DoorSensorList.Add(getPortInfo.DoorStatusList[i].DoorSensorStatus ? DoorSensorState.Open : DoorSensorState.Close);
                        }
                    }
                    StateInfo = tmpStage;
                    OnDoorState(new DeviceEventArgs(this));

                    //实时监控
                    if (!IsMonitor)
                    {
                        Msg0xBL804065Handler((resultCode2) =>
                        {
                            IsMonitor = resultCode2 == YKTResultCode.OK;
                            Log.WriteLog(string.Format("重连时 开启设备：{0} 实时监控：{1}", Device.Name, LanguageManager.GetString(resultCode2)));
                        });
                    }
                }
            });
            // Logged at once, before the port-status reply arrives, so it does not mean the
            // refresh succeeded.
            Log.WriteLog(string.Format("设备：{0} 重新连接", Device.Name));
        }
    }
}
