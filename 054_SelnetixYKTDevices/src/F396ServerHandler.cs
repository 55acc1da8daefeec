/*
 * Drives one access-control terminal over a TCP link that ServerManagerF396 hands out for the
 * device's IP and port. Connect fetches a ServerComHandlerF396, subscribes to its TCP events and
 * starts the keep-alive timer. OnKeepAlive then polls the device with GetDeviceInfo and moves
 * StateInfo between Online and Offline. Each MsgF396xxxHandler builds a RequesttJsonF396 named
 * after a device command, serializes it, wraps it in a MessageBagF396 with a numeric code and
 * sends it through CmdHandler. The reply's first MessageData item is read as ResultJsonF396 and
 * its code is converted to YKTResultCode for the callback. The IsBusy flag is shared by the log
 * download, the single-user write and the heartbeat: while it is set, heartbeats are skipped and
 * counted in Number.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.F396.Protocol;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;


namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Handler for one F396 terminal. Commands go out as JSON through CmdHandler. Every result
    /// arrives asynchronously through the callback passed to each method. No command method throws
    /// when the device is offline; each reports DeviceOffline through its callback instead.
    /// </summary>
    public class F396ServerHandler : BaseDeviceServerHandler
    {
        public const int LOG_MAX_COUNT = 50;
        /// <summary>
        /// Counts keep-alive ticks in a row that were skipped because IsBusy was set. OnKeepAlive
        /// resets it to 0 whenever it actually sends a heartbeat, and it lets IsBusy be cleared
        /// once the count reaches 10.
        /// </summary>
        private int Number = 0;
        /// <summary>
        /// Timeouts in a row for the paged log download in MsgF396006Handler. Any reply that is not
        /// a timeout resets it to 0. It is one field per handler instance, so all log downloads on
        /// this device share it.
        /// </summary>
        private int RETRY_COUNT = 0;

        private bool isConnectBusy = false;

        public F396ServerHandler(MJNetDevice device)
            : base(device)
        {
            // CurrentDevice is the same object typed as F396Device. The SerialNumber read below
            // dereferences it, so the constructor depends on the device being an F396Device.
            CurrentDevice = device as F396Device;
            byte machineNum;
            if (!string.IsNullOrWhiteSpace(CurrentDevice.SerialNumber))
            {
                // MachineNum is set only when the serial number parses as a byte. "12" gives 12,
                // while "300" (out of range) or "A1" fail TryParse and leave MachineNum at its
                // default of 0.
                if (byte.TryParse(CurrentDevice.SerialNumber, out machineNum))
                {
                    MachineNum = machineNum;
                }
            }
        }

        #region 属性
        public F396Device CurrentDevice
        {
            get;
            protected set;
        }

        /// <summary>
        /// Connect and DisConnect overwrite this with whatever ServerManagerF396 returns, which may
        /// be null. IsConnect and State both read it, and every command method sends through it.
        /// </summary>
        public ServerComHandlerF396 CmdHandler { get; set; }

        protected override int KeepAliveSec
        {
            // The base class reads this period for its keep-alive timer. This class starts and
            // stops that timer, and OnKeepAlive handles the ticks.
            get { return 30000; }
        }

        /// <summary>
        /// 发送命令超时时间
        /// </summary>
        protected override int TimeOutMillSec
        {
            // The base class reads this value. The Msg handlers below pass their own 1000 argument
            // to SendMessageBag instead.
            get { return 7000; }
        }

        /// <summary>
        /// Stays 0 unless the constructor could parse the device serial number as a byte.
        /// </summary>
        public byte MachineNum { get; set; }

        //设备密码
        public ulong Password { get; set; }

        #endregion

        public override ObjectType DeviceType
        {
            get { return ObjectType.F396Device; }
        }

        public override bool IsConnect
        {
            // Each command method checks this before sending. It is true only when a handler
            // exists and its TCP link reports open.
            get { return CmdHandler != null && CmdHandler.IsTcpOpen; }
        }

        public override int ServerPort
        {
            get
            {
                // The device's own TcpListenPort wins. The configured per-type port, keyed by the
                // integer value of ObjectType.F396Device, is used only when Device is null or of
                // another type.
                if (this.Device != null && this.Device is F396Device)
                {
                    return (this.Device as F396Device).TcpListenPort;
                }

                return Selnetix.Config.DeviceConfig.Single.GetServerPort((int)this.DeviceType);
            }
        }

        public override DeviceState State
        {
            get
            {
                // The result matches IsConnect: Online needs a handler whose link is open. A
                // missing handler and a closed link both give Offline.
                if (null != CmdHandler)
                {
                    if (!CmdHandler.IsTcpOpen)
                    {
                        return DeviceState.Offline;
                    }
                    else
                    {
                        return DeviceState.Online;
                    }

                }

                return DeviceState.Offline;
            }
        }

        public override void Connect(Action<bool> resultAction = null)
        {
            MJNetDevice mJNetDevice = Device as MJNetDevice;
            // Clearing the flag here means a busy mark left over from an earlier link, such as an
            // unfinished log download, cannot keep suppressing heartbeats after a reconnect.
            IsBusy = false;
            // Unsubscribe from the old handler's client first, so events from a link that is about
            // to be replaced stop reaching this instance.
            if (null != CmdHandler)
            {
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                CmdHandler.TcpClient.Closed -= TcpClient_Closed;
                CmdHandler.TcpClient.Opened -= TcpClient_Opened;
            }

            Log.WriteLog(string.Format("F396正在连接：{0}", (Device as MJNetDevice).IP), LogLevel.Info);
            // The lookup returns through a callback, and all work below runs inside it. CmdHandler
            // is overwritten even when the manager returns null, which makes IsConnect false from
            // then on.
            ServerManagerF396.Single.GetServerComHandler(mJNetDevice.IP, this.ServerPort, (serverComHandler) =>
            {
                CmdHandler = serverComHandler;
                bool isOk = null != serverComHandler && serverComHandler.IsTcpOpen;
                Log.WriteLog(string.Format("F396设备IP：{0} 是否连接：{1}", (Device as MJNetDevice).IP, isOk), LogLevel.Info);
                if (isOk)
                {
                    // Removing before adding keeps the subscription single: if the manager hands
                    // back the same handler again, each event still reaches this instance once
                    // rather than twice.
                    CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                    CmdHandler.TcpClient.MessageBagReceived += TcpClient_MessageBagReceived;

                    CmdHandler.TcpClient.Closed -= TcpClient_Closed;
                    CmdHandler.TcpClient.Closed += TcpClient_Closed;

                    CmdHandler.TcpClient.Opened -= TcpClient_Opened;
                    CmdHandler.TcpClient.Opened += TcpClient_Opened;

                    // isOk already requires IsTcpOpen, so State evaluates to Online at this point.
                    StateInfo.State = this.State;

                    OnDeviceConnect(new DeviceEventArgs(this));
                }
                else
                {
                    OnDeviceDisConnect(new DeviceEventArgs(this));
                }

                // The timer is started on both outcomes. After a failed connect, each tick of
                // OnKeepAlive raises the disconnect event and logs until a link reports open.
                this.StartKeepAliveTime();

                if (null != resultAction)
                {
                    // The callback receives true only when a handler came back with its TCP link
                    // open.
                    resultAction(isOk);
                }
            });
        }

        public override void DisConnect(Action<bool> resultAction = null)
        {
            if (null != CmdHandler)
            {
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;

                // The manager is asked to close the handler for this IP. The same CmdHandler
                // object's IsTcpOpen then decides whether to query the manager again.
                ServerManagerF396.Single.CloseComHandler(CmdHandler.IP);
                if (CmdHandler.IsTcpOpen)
                {
                    // The link still reports open, so the manager is queried again (this overload
                    // takes no port) and CmdHandler is replaced. The callback gets true when the
                    // returned handler is null or closed, which means the disconnect took effect.
                    ServerManagerF396.Single.GetServerComHandler(CmdHandler.IP, (serverComHandler) =>
                    {
                        CmdHandler = serverComHandler;
                        if (null != resultAction)
                        {
                            resultAction(!(null != serverComHandler && serverComHandler.IsTcpOpen));
                        }
                    });
                }
                else
                {
                    // The link was already closed, so the disconnect counts as done.
                    if (null != resultAction)
                    {
                        resultAction(true);
                    }
                }
            }
            else
            {
                // With no handler there was nothing to disconnect, and the caller gets false.
                if (null != resultAction)
                {
                    resultAction(false);
                }
            }

            // The timer is stopped in every branch, right after the request to the manager is made
            // and whether or not its callback has fired yet.
            this.StopKeepAliveTime();
        }

        public override void Close()
        {
            // Closes the client directly instead of going through ServerManagerF396. CmdHandler
            // itself is kept, so IsConnect then depends on that client's IsTcpOpen.
            if (null != CmdHandler && null != CmdHandler.TcpClient)
            {
                CmdHandler.TcpClient.MessageBagReceived -= TcpClient_MessageBagReceived;
                CmdHandler.TcpClient.Close();
            }

            this.StopKeepAliveTime();
        }

        protected override void OnKeepAlive()
        {
            // The timer is stopped on entry and restarted on each exit path: in the heartbeat
            // callback, after a skipped busy tick, after an offline report and after an exception.
            // This keeps ticks from overlapping while a heartbeat is still outstanding.
            this.StopKeepAliveTime();
            try
            {
                if (this.IsConnect)
                {
                    if (!IsBusy)
                    {
                        // A real heartbeat is about to go out, so the busy-skip counter starts
                        // over.
                        Number = 0;
                        MsgF396001Handler((resultCode, baseInfo) =>
                        {
                            // Any non-OK result, Timeout included, marks the device Offline and
                            // raises the door-state event on that tick. An OK result raises the
                            // event only on the change back from Offline, so steady online ticks
                            // stay silent.
                            if (!YKTResultCodeHelper.IsOK(resultCode))
                            {
                                StateInfo.State = DeviceState.Offline;
                                base.OnDoorState(new DeviceEventArgs(this));
                            }
                            else if (StateInfo.State == DeviceState.Offline)
                            {
                                StateInfo.State = DeviceState.Online;
                                base.OnDoorState(new DeviceEventArgs(this));
                            }
                            this.StartKeepAliveTime();
                        });
                    }
                    else
                    {
                        // Trace from Number = 0 with IsBusy stuck: busy ticks 1 to 10 raise Number
                        // to 10. Tick 11 sees 10, clears IsBusy and raises Number to 11. Tick 12
                        // finds the handler free, resets Number and sends a heartbeat.
                        if (Number >= 10)
                        {
                            IsBusy = false;
                        }
                        Number++;
                        this.StartKeepAliveTime();
                        // The logged count is the value after the increment, so the first skipped
                        // tick logs 1.
                        Log.WriteLog(string.Format("F396设备：{0} 繁忙，重试次数：{1}", this.Device.Name,Number), LogLevel.Info);
                    }
                }
                else
                {
                    // While the link is down, each tick marks the device Offline and raises the
                    // disconnect event again.
                    if (StateInfo != null)
                    {
                        StateInfo.State = DeviceState.Offline;
                    }
                    OnDeviceDisConnect(new DeviceEventArgs(this));
                    Log.WriteLog(string.Format("门状态通知失败 IP地址：{0}", (this.Device as MJNetDevice).IP), LogLevel.Info);
                    this.StartKeepAliveTime();
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and the timer restarted, so one failing tick does not
                // end the keep-alive loop.
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", this.DeviceType.ToString(), ex.Message), LogLevel.Info);
                this.StartKeepAliveTime();
            }

        }

        #region Tcp事件
        private void TcpClient_Closed(object sender, EventArgs e)
        {
            Log.WriteLog(string.Format("F396设备：{0} 断开连接", this.Device.Name), LogLevel.Info);
        }

        private void TcpClient_Opened(object sender, EventArgs e)
        {
            Log.WriteLog(string.Format("F396设备：{0} 重新连接", this.Device.Name), LogLevel.Info);
        }

        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadF396, MessageBagF396> e)
        {
            var rec = e.MessageBag;

        }
        #endregion

        #region Msg001 心跳包 设备参数
        /// <summary>
        /// 心跳包 设备参数
        /// </summary>
        public void MsgF396001Handler(Action<YKTResultCode, DevBaseInfoRecordF396> resultAction)
        {
            if (this.IsConnect)
            {
                // GetDeviceInfo carries no data object, only the command name.
                RequesttJsonF396 request = new RequesttJsonF396("GetDeviceInfo");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(01, "GetDeviceInfo");
                msg.MessageData.Add(json);

                // The callback gets a timeout flag and the reply bag msgRnd. The code only reads
                // MessageData on the reply path.
                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            DevBaseInfoRecordF396 devBaseInfoRecordF396 = null;
                            // The as-cast gives null when the first item is not a ResultJsonF396.
                            // That case is reported as Unkown with a null record.
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (null != resultJson)
                            {
                                // The record is deserialized only for an OK code with data
                                // present. A non-OK code still reaches the caller, converted, with
                                // a null record.
                                if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                {
                                    devBaseInfoRecordF396 = JsonHelper.ToObject<DevBaseInfoRecordF396>((resultJson.result_data).ToString(), typeof(DevBaseInfoRecordF396));
                                }
                                resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code), devBaseInfoRecordF396);
                            }
                            else
                            {
                                resultAction(YKTResultCode.Unkown, devBaseInfoRecordF396);
                            }
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown, null);
                        }
                    }
                    else
                    {
                        // On timeout the caller gets a null record. OnKeepAlive treats this as not
                        // OK and marks the device Offline.
                        resultAction(YKTResultCode.Timeout, null);
                    }

                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region Msg002 获取人员注册信息
        /// <summary>
        /// Pages through the registered user list. The device's packageId of 0 marks the last page,
        /// and the method calls itself with the next package number until then.
        /// </summary>
        public void MsgF396002Handler(int m_packageID, Action<YKTResultCode, Dictionary<string, string>, bool> resultAction)
        {
            if (this.IsConnect)
            {
                RequesttJsonF396 request = new RequesttJsonF396("GetUserIdList");

                {
                    // The package number goes into the request as the PackageId property of an
                    // anonymous object. JObject.FromObject keeps that name as the JSON key.
                    var data = new { PackageId = m_packageID };

                    request.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(request);

                // Each call, including each recursive one, builds its own dictionary. Each page's
                // callback therefore receives only that page's users, and merging across pages is
                // left to the caller.
                Dictionary<string, string> resultDic = new Dictionary<string, string>();

                MessageBagF396 msg = new MessageBagF396(02, "GetUserIdList");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            RegisterUserInfo registerUserInfo = null;
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (null != resultJson)
                            {
                                if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                {
                                    registerUserInfo = JsonHelper.ToObject<RegisterUserInfo>((resultJson.result_data).ToString(), typeof(RegisterUserInfo));
                                    // done is true when the reply's packageId is 0. Starting at 1
                                    // with replies nonzero, nonzero, 0, the requests are 1, 2 and
                                    // 3, and the caller gets three callbacks with only the third
                                    // marked done.
                                    bool flag = registerUserInfo.packageId == 0;
                                    if (registerUserInfo.users != null)
                                    {
                                        foreach (var item in registerUserInfo.users)
                                        {
                                            // A userId repeated within one page keeps the first
                                            // name seen. Later duplicates on the same page are
                                            // dropped.
                                            if (!resultDic.ContainsKey(item.userId))
                                            {
                                                resultDic.Add(item.userId, item.name);
                                            }

                                        }
                                    }
                                    // This code comes from the message head, not from
                                    // resultJson.result_code, which decided whether the page was
                                    // parsed.
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), resultDic, flag);
                                    if (!flag)
                                    {
                                        // The next page is requested only after the current page's
                                        // callback has run, so the caller sees pages in order.
                                        m_packageID += 1;
                                        MsgF396002Handler(m_packageID, resultAction);
                                    }
                                }
                                else
                                {

                                    // A non-OK code or missing data ends the paging with done true
                                    // and the empty dictionary of this page.
                                    resultAction(YKTResultCode.Unkown, resultDic, true);

                                }

                            }
                            else
                            {

                                resultAction(YKTResultCode.Unkown, resultDic, true);
                            }
                        }
                        else
                        {

                            // An empty reply ends paging with a null dictionary, unlike the two
                            // branches above, which pass an empty one.
                            resultAction(YKTResultCode.Unkown, null, true);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, null, true);
                    }

                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }
        #endregion

        #region Msg003 设置人员信息
        public void MsgF396003Handler(List<PersonnelRecordF396> m_PersonnelRecordF396List, Action<YKTResultCode, bool> resultAction)
        {
            if (this.IsConnect)
            {
                // Records are sent one at a time. Each SetUserInfo goes out only after nextAction
                // is called for the previous one, so requests on this link do not overlap.
                CommFunction.AsynForeachList(m_PersonnelRecordF396List, (item, nextAction) =>
                {
                    // Create converts the record to its wire form. Each request carries a users
                    // list with exactly this one entry.
                    var data = PersonnelRecordF396.Create(item);

                    var dataPersonnel = new SetPersonnelInfo();
                    dataPersonnel.users.Add(data);

                    RequesttJsonF396 request = new RequesttJsonF396("SetUserInfo");
                    request.data = dataPersonnel;

                    string json = JsonHelper.ToJson(request);

                    MessageBagF396 msg = new MessageBagF396(03, "SetUserInfo");
                    msg.MessageData.Add(json);

                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                    {
                        if (!timeout)
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                                resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code), false);
                            }
                        }
                        else
                        {
                            // A timeout is reported for this record as CommunicationError
                            // converted to the YKT code, still with done false.
                            resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeF396.CommunicationError), false);
                        }
                        // Called on both the reply path and the timeout path, so one record that
                        // gets no answer does not stop the rest of the list.
                        nextAction();
                    }, 1000);
                }, () =>
                {
                    // This closing callback carries OK and true whatever the per-record codes
                    // were. Per-record failures show up only in the earlier callbacks marked
                    // false.
                    resultAction(YKTResultCode.OK, true);
                });
            }
            else
            {
                // Offline means no per-record callbacks at all. There is only this single call
                // marked done.
                resultAction(YKTResultCode.DeviceOffline, true);
            }
        }
        #endregion

        #region Msg004 获取人员信息
        public void MsgF396004Handler(List<string> machineIDList, Action<YKTResultCode, List<PersonnelRecordF396>, bool> resultAction)
        {
            if (this.IsConnect)
            {
                // The list starts empty and is filled only from a parsed reply, so non-OK replies
                // reach the caller with an empty list rather than null.
                List<PersonnelRecordF396> perList = new List<PersonnelRecordF396>();

                var data = new GetPersonnelInfo();
                // All requested IDs go out in one GetUserInfo request. This method sends no
                // further pages itself.
                data.usersId = machineIDList;

                RequesttJsonF396 request = new RequesttJsonF396("GetUserInfo");
                request.data = data;

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(04, "GetUserInfo");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            GetUserInfoInfoRespone getUserInfoInfoRespone = null;
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (null != resultJson)
                            {
                                if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                {
                                    getUserInfoInfoRespone = JsonHelper.ToObject<GetUserInfoInfoRespone>((resultJson.result_data).ToString(), typeof(GetUserInfoInfoRespone));

                                    // Users are converted only when the reply's packageId is above
                                    // 0.
                                    if (getUserInfoInfoRespone.packageId > 0)
                                    {
                                        foreach (PersonnelInfoF396 item in getUserInfoInfoRespone.users)
                                        {
                                            perList.Add(PersonnelRecordF396.Create(item));
                                        }
                                    }
                                }
                                // done is true when nothing was parsed, which covers non-OK codes,
                                // or when the reply's packageId is 0. The code passed on comes
                                // from the message head.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), perList, getUserInfoInfoRespone == null || getUserInfoInfoRespone.packageId == 0);
                            }
                            else
                            {
                                resultAction(YKTResultCode.Unkown, null, true);
                            }
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown, null, true);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, null, true);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }
        #endregion

        #region Msg005 删除特定人员
        public void MsgF396005Handler(List<string> machineIDList, Action<YKTResultCode, List<string>> resultAction)
        {
            if (this.IsConnect)
            {
                var data = new DeletePersonnel();
                // Every ID goes into one DeleteUserInfo request, with usersCount set to match the
                // list length.
                data.usersCount = machineIDList.Count;
                data.usersId = machineIDList;

                RequesttJsonF396 request = new RequesttJsonF396("DeleteUserInfo");
                request.data = data;

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(05, "DeleteUserInfo");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            // The caller's list is echoed back on each path, so the callback can
                            // tell which deletion batch the code belongs to.
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code), machineIDList);
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown, machineIDList);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, machineIDList);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, machineIDList);
            }
        }
        #endregion

        #region Msg006 获取日志信息
        // int m_packageID ，从1开始，每次加1
        public void MsgF396006Handler(int m_packageID, GetLogDataRecord m_GetLogDataRecord, Action<YKTResultCode, List<LogDataInfoRecord>, bool> resultAction)
        {
            if (this.IsConnect)
            {
                // The flag stays set across the recursive page requests, so heartbeats pause for
                // the whole download. It is cleared on the last page, on a null result and when
                // retries run out.
                IsBusy = true;
                // The caller's record object is changed in place. Each recursive call reuses it
                // with the new package number before Create builds the request data.
                m_GetLogDataRecord.PackageId = m_packageID;

                {
                    var data = m_GetLogDataRecord.Create();
                    RequesttJsonF396 request = new RequesttJsonF396("GetLogData");
                    request.data = data;
                    string json = JsonHelper.ToJson(request);

                    MessageBagF396 msg = new MessageBagF396(06, "GetLogData");
                    msg.MessageData.Add(json);

                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                    {
                        if (!timeout)
                        {
                            // Any reply that is not a timeout resets the timeout streak, so the
                            // retry limit applies to timeouts in a row, not to the whole download.
                            RETRY_COUNT = 0;
                            if (msgRnd.MessageData.Count > 0)
                            {
                                GetLogDataResponse getLogData = null;
                                ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                                if (resultJson != null)
                                {
                                    List<LogDataInfoRecord> logResultList = new List<LogDataInfoRecord>();
                                    // On a non-OK code or missing data, the list stays empty and
                                    // getLogData stays null, which marks the download done below.
                                    if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                    {
                                        getLogData = JsonHelper.ToObject<GetLogDataResponse>((resultJson.result_data).ToString(), typeof(GetLogDataResponse));
                                        if (getLogData.logs != null)
                                        {
                                            foreach (LogDataInfo logData in getLogData.logs)
                                            {
                                                logResultList.Add(LogDataInfoRecord.Create(logData));
                                            }
                                        }

                                    }
                                    // done uses the same test as the recursion below: a callback
                                    // marked false is always followed by a request for the next
                                    // page. Pages 1 and 2 with nonzero replies and page 3 with 0
                                    // give three callbacks.
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), logResultList, getLogData == null || getLogData.packageId == 0);
                                    if (getLogData != null && getLogData.packageId != 0)
                                    {
                                        // Only the local parameter is incremented. The recursive
                                        // call writes it into the shared record.
                                        m_packageID++;
                                        MsgF396006Handler(m_packageID, m_GetLogDataRecord, resultAction);
                                    }
                                    else
                                    {
                                        IsBusy = false;
                                    }
                                }
                                else
                                {
                                    IsBusy = false;
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, true);
                                }
                            }
                        }
                        else
                        {
                            // A timeout re-sends the same package number. With the counter at 0,
                            // timeouts one to three raise it to 3 and retry, and the fourth
                            // timeout gives up, so one page is sent at most four times.
                            if (RETRY_COUNT < 3)
                            {
                                RETRY_COUNT++;
                                MsgF396006Handler(m_packageID, m_GetLogDataRecord, resultAction);

                            }
                            else
                            {
                                // After the retries run out, the paging ends: the caller gets
                                // Timeout with a null list and done set to true.
                                IsBusy = false;
                                resultAction(YKTResultCode.Timeout, null, true);
                            }
                        }
                    }, 1000);
                }
            }
            else
            {
                // This branch also runs when the link drops between recursive page requests.
                // Clearing the flag lets heartbeats resume and detect the outage.
                IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }

        }
        #endregion

        #region Msg007 清除日志信息
        public void MsgF396007Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                // ClearLogData carries no data object. The reply's result_code alone decides the
                // callback code.
                RequesttJsonF396 request = new RequesttJsonF396("ClearLogData");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(07, "ClearLogData");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {

                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {

                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg008 设置时间
        public void MsgF396008Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                RequesttJsonF396 request = new RequesttJsonF396("SetTime");

                {
                    // The device clock is set from this host's local time in fourteen digits, from
                    // year down to seconds, in 24-hour form.
                    var data = new
                    {
                        Time = DateTime.Now.ToString("yyyyMMddHHmmss"),
                    };

                    // Converting the anonymous object with JObject.FromObject keeps the property
                    // name Time as the JSON key.
                    request.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(08, "SetTime");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {

                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg009 重启设备
        public void MsgF396009Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                // Restart carries no data object. The reply, if one arrives before the link goes
                // away, is converted like the other simple commands.
                RequesttJsonF396 request = new RequesttJsonF396("Restart");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(09, "Restart");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg00A 清除管理员
        /// <summary>
        /// 清除管理员
        /// </summary>
        /// <param name="resultAction">返回操作结果</param>
        public void MsgF39600AHandler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                RequesttJsonF396 request = new RequesttJsonF396("ClearManager ");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0A, "ClearManager");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg00B 设置管理员
        /// <summary>
        /// 设置管理员
        /// </summary>
        /// <param name="resultAction">返回操作结果</param>
        public void MsgF39600BHandler(EnterEnrollRecord m_EnterEnrollRecord, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                string FeatureValue = string.Empty;
                // Face becomes "face" and Finger becomes "fp". Any other value falls to default,
                // and an empty Feature string is sent.
                switch (m_EnterEnrollRecord.Feature)
                {
                    case EnterEnrollType.Face:
                        FeatureValue = "face";
                        break;
                    case EnterEnrollType.Finger:
                        FeatureValue = "fp";
                        break;
                    default:
                        break;
                }

                RequesttJsonF396 request = new RequesttJsonF396("EnterEnroll");

                {
                    // The user ID is passed through unchanged next to the mapped feature string.
                    var data = new
                    {
                        UserId = m_EnterEnrollRecord.UserId,
                        Feature = FeatureValue,
                    };

                    request.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0B, "EnterEnroll");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg00C 设置门禁参数
        /// <summary>
        /// 设置门禁参数
        /// </summary>
        public void MsgF39600CHandler(DevParamsInfoRecordF396 m_DevParamsInfoRecordF396, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                // Create builds the wire form from the record. The language is then overwritten
                // for CHS and EN only, and other values keep whatever Create set.
                var data = DevParamsInfoRecordF396.Create(m_DevParamsInfoRecordF396);
                //语言 "en" or "CHS"
                switch (m_DevParamsInfoRecordF396.Language)
                {
                    case LanguageType.CHS:
                        data.language = "CHS";
                        break;
                    case LanguageType.EN:
                        data.language = "en";
                        break;
                }

                RequesttJsonF396 request = new RequesttJsonF396("SetDeviceSetting");

                request.data = data;

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0C, "SetDeviceSetting");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg00D 获取门禁参数
        /// <summary>
        /// 获取门禁参数
        /// </summary>
        public void MsgF39600DHandler(Action<YKTResultCode, DevParamsInfoRecordF396> resultAction)
        {
            if (this.IsConnect)
            {
                // GetDeviceSetting carries no data. The reply data is converted twice: first into
                // DeviceParamsInfo, then into the record type handed to the caller.
                RequesttJsonF396 request = new RequesttJsonF396("GetDeviceSetting");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0D, "GetDeviceSetting");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        DeviceParamsInfo deviceParamsInfo = null;
                        DevParamsInfoRecordF396 recordF396 = null;
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (null != resultJson)
                            {
                                if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                {
                                    deviceParamsInfo = JsonHelper.ToObject<DeviceParamsInfo>((resultJson.result_data).ToString(), typeof(DeviceParamsInfo));
                                    recordF396 = DevParamsInfoRecordF396.Create(deviceParamsInfo);
                                }
                                // The record is null unless the code was OK and data was present.
                                // The code passed on is read from the message head.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), recordF396);
                            }
                            else
                            {
                                resultAction(YKTResultCode.Unkown, recordF396);
                            }
                        }
                        else
                        {
                            // An empty reply still gets a callback, with Unkown and the record
                            // that was never filled, which is null.
                            resultAction(YKTResultCode.Unkown, recordF396);
                        }
                    }
                    else
                    {

                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, 1000);
            }
            else
            {

                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region Msg00E 重置设备
        /// <summary>
        /// 重置设备
        /// </summary>
        /// <param name="resultAction">返回操作结果</param>
        public void MsgF39600EHandler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                // ResetDevice carries no data object. As with the other simple commands, only the
                // converted result_code comes back.
                RequesttJsonF396 request = new RequesttJsonF396("ResetDevice");
                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0E, "ResetDevice");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg00F 设置门状态
        /// <summary>
        /// 设置门状态
        /// </summary>
        /// <param name="resultAction">返回操作结果</param>
        public void MsgF39600FHandler(DoorStatus m_DoorStatus, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                string doorStatusValue = string.Empty;
                // Close becomes "close", Open becomes "open" and OpenClose becomes "open_close".
                // Any other value falls to default, and an empty DoorStatus string is sent.
                switch (m_DoorStatus)
                {
                    case DoorStatus.Close:
                        doorStatusValue = "close";
                        break;
                    case DoorStatus.Open:
                        doorStatusValue = "open";
                        break;
                    case DoorStatus.OpenClose:
                        doorStatusValue = "open_close";
                        break;
                    default:
                        break;
                }

                RequesttJsonF396 request = new RequesttJsonF396("SetDoorStatus");

                {
                    var data = new
                    {
                        DoorStatus = doorStatusValue,
                    };

                    request.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x0F, "SetDoorStatus");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        #endregion Msg00F 设置门状态

        #region Msg010 获取日志信息
        // GetLogDataPage
        public void MsgF396010Handler(GetPageLogDataRecord request, Action<YKTResultCode, List<LogDataInfoRecord>> resultAction)
        {
            if (this.IsConnect)
            {
                RequesttJsonF396 jsonData = new RequesttJsonF396("GetLogDataPage");

                {
                    // Only the date part of the bounds is sent, as yyyyMMdd. The time of day in
                    // BeginTime and EndTime is dropped. Page and PageCount go out as given.
                    var data = new
                    {
                        BeginTime = request.BeginTime.ToString("yyyyMMdd"),
                        EndTime = request.EndTime.ToString("yyyyMMdd"),
                        Page = request.Page,
                        PageCount = request.PageCount,
                    };

                    jsonData.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(jsonData);

                MessageBagF396 msg = new MessageBagF396(0x10, "GetLogDataPage");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        List<LogDataInfoRecord> resultList = null;

                        if (msgRnd.MessageData.Count > 0)
                        {

                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            var jsonResult = JsonHelper.ToObject<GetPageLogDataResponse>((resultJson.result_data).ToString(), typeof(GetPageLogDataResponse));

                            // One page per call. This method does not recurse, so the caller
                            // chooses which page to ask for next.
                            resultList = new List<LogDataInfoRecord>();

                            foreach (var item in jsonResult.logs)
                            {
                                resultList.Add(LogDataInfoRecord.Create(item));
                            }

                            // The caller gets OK whenever a reply with data has been converted.
                            // Neither result_code nor the head code is read in this method.
                            resultAction(YKTResultCode.OK, resultList);
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown, resultList);
                        }
                    }
                    else
                    {

                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region Msg011 设置人员权限
        /// <summary>
        /// 设置人员权限
        /// </summary>
        public void MsgF396011Handler(SetUsersTimeGroupsRecord m_SetUsersTimeGroupsRecord, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                RequesttJsonF396 request = new RequesttJsonF396("SetUsersTimeGroups");
                {
                    // Both lists are copied into an anonymous object by reference value, and their
                    // property names become the JSON keys.
                    var data = new
                    {
                        UsersId = m_SetUsersTimeGroupsRecord.UsersId,
                        TimeGroups = m_SetUsersTimeGroupsRecord.TimeGroups,
                    };

                    request.data = JObject.FromObject(data);
                }

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(0x11, "SetUsersTimeGroups");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region Msg012 批量删除特定人员
        public void MsgF396012Handler(List<string> machineIDList, Action<YKTResultCode, string,bool> resultAction)
        {
            if (this.IsConnect)
            {
                // One DeleteUserInfo request per ID, sent in sequence. Each next ID waits for
                // nextAction from the previous send's callback.
                CommFunction.AsynForeachList(machineIDList, (item, nextAction) =>
                {
                    
                    var data = new DeletePersonnel();
                    // Each request is a one-element delete, so usersCount is fixed at 1.
                    data.usersCount = 1;
                    data.usersId = new List<string>() { item };

                    RequesttJsonF396 request = new RequesttJsonF396("DeleteUserInfo");
                    request.data = data;

                    string json = JsonHelper.ToJson(request);

                    // The message code and command name are the same as in MsgF396005Handler. Only
                    // the request body is limited to one ID.
                    MessageBagF396 msg = new MessageBagF396(05, "DeleteUserInfo");
                    msg.MessageData.Add(json);

                    CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                    {
                        if (!timeout)
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                                // Each reply is reported with the ID it belongs to and done false.
                                resultAction(ResultCodeConverter.ToYKTResultCode((ResultCodeF396)resultJson.result_code), item, false);
                                
                            }
                        }
                        // Called whether or not a reply arrived, so the loop moves on to the next
                        // ID either way.
                        nextAction();
                    }, 1000);
                }, () =>
                {
                    // The closing callback carries OK, an empty ID and true, after the list has
                    // been worked through.
                    resultAction(YKTResultCode.OK, string.Empty, true);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, string.Empty, true);
            }
        }
        #endregion

        #region Msg013 获取人员信息
        public void MsgF396013Handler(string machineID, Action<YKTResultCode, PersonnelRecordF396> resultAction)
        {
            if (this.IsConnect)
            {
                // The record starts as a fresh empty instance, so a non-OK code or a reply with no
                // users gives the caller an empty record rather than null.
                PersonnelRecordF396 perRecord = new PersonnelRecordF396();

                var data = new GetPersonnelInfo();
                data.usersId = new List<string>() { machineID };

                RequesttJsonF396 request = new RequesttJsonF396("GetUserInfo");
                request.data = data;

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(04, "GetUserInfo");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            GetUserInfoInfoRespone getUserInfoInfoRespone = null;
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (null != resultJson)
                            {
                                if (ResultCodeHelper.IsOK((ResultCodeF396)resultJson.result_code) && null != resultJson.result_data)
                                {
                                    getUserInfoInfoRespone = JsonHelper.ToObject<GetUserInfoInfoRespone>((resultJson.result_data).ToString(), typeof(GetUserInfoInfoRespone));

                                    // Only the first user in the reply is converted, and the loop
                                    // breaks right after it.
                                    foreach (PersonnelInfoF396 item in getUserInfoInfoRespone.users)
                                    {
                                        perRecord = PersonnelRecordF396.Create(item);
                                        break;
                                    }
                                }
                                // The code passed on is read from the message head, as in
                                // MsgF396004Handler.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), perRecord);
                            }
                            else
                            {
                                resultAction(YKTResultCode.Unkown, null);
                            }
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region Msg014 设置人员信息
        public void MsgF396014Handler(PersonnelRecordF396 m_PersonnelRecordF396, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                // Marking the handler busy makes keep-alive ticks skip their heartbeat while this
                // write is in flight.
                IsBusy = true;
                var data = PersonnelRecordF396.Create(m_PersonnelRecordF396);

                var dataPersonnel = new SetPersonnelInfo();
                dataPersonnel.users.Add(data);

                RequesttJsonF396 request = new RequesttJsonF396("SetUserInfo");
                request.data = dataPersonnel;

                string json = JsonHelper.ToJson(request);

                MessageBagF396 msg = new MessageBagF396(03, "SetUserInfo");
                msg.MessageData.Add(json);

                CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, _data) =>
                {
                    // The flag is cleared first in the callback, so it drops on the reply path and
                    // the timeout path alike.
                    IsBusy = false;
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            ResultJsonF396 resultJson = msgRnd.MessageData[0] as ResultJsonF396;
                            if (resultJson != null)
                            {
                                if (resultJson.result_data != null)
                                {
                                    resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeF396.Error));
                                }
                                else
                                {
                                    resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeF396.OK));
                                }
                            }
                            else
                            {
                                resultAction(YKTResultCode.Unkown);
                            }
                        }
                        else
                        {
                            resultAction(YKTResultCode.Unkown);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, 1000);
            }
            else
            {
                // The busy flag is set only in the connected branch, so the offline path leaves it
                // as it was.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        #endregion


    }
}
