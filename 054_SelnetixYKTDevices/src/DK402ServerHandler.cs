/*
 * Drives one network access-control unit over a shared TCP command channel. It turns each
 * application request into a MessageBag401 with a numeric message ID, and turns the device's
 * replies back into result codes and info objects, always through asynchronous callbacks. Connect
 * obtains a ServerComHandlerDK401 from the ServerManagerDK401 singleton and subscribes to its
 * pushed messages. A keep-alive probe then reads door states and tears the link down when a reply
 * times out. Every command checks IsConnect first and reports DeviceOffline without sending when
 * the link is down. Card-swipe and similar pushes arrive through the MessageBagReceived handler
 * and are forwarded as capture tasks and real-time state events.
 */
namespace Selnetix.YKT.Devices
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.Config;
    using Selnetix.Mellatro.Logic;
    using Selnetix.Mellatro.Protocol;
    using Selnetix.Mellatro.Struct;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Adds the DK402 message set and the door-state heartbeat to the base device handler; all link
    /// state lives in CmdHandler and is read through IsConnect and State.
    /// </summary>
    public class DK402ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// Door count from the heartbeat that is reported as two door sensors; for example, a count
        /// of 6 yields a two-entry sensor list, and any other count is used as it stands.
        /// </summary>
        public const int TMP_DK202_DOOR_TAG = 6;
        /// <summary>
        /// Guards the reply callback of Msg0x00040206Handler, so that appending a row, testing the
        /// batch size and swapping in a fresh list happen as one step if callbacks for that
        /// exchange run concurrently.
        /// </summary>
        private object LockObj = new object();
        private int index = 1;

        public DK402ServerHandler(MJNetDevice device) : base(device)
        {
        }

        /// <summary>
        /// Fixed to DK402; it is also the key for the port lookup in ServerPort and appears in
        /// keep-alive log text.
        /// </summary>
        public override ObjectType DeviceType
        {
            get
            {
                return ObjectType.DK402;
            }
        }

        public override int ServerPort
        {
            get
            {
                // The port is looked up by the enum's integer value, so it depends on the numeric
                // value of ObjectType.DK402 and not on its name.
                return DeviceConfig.Single.GetServerPort((int) this.DeviceType);
            }
        }

        public override DeviceState State
        {
            get
            {
                // Online needs both a handler and an open TCP link; a handler whose link has
                // dropped reads as Offline, the same test IsConnect applies.
                if (this.CmdHandler != null)
                {
                    if (!this.CmdHandler.IsTcpOpen)
                    {
                        return DeviceState.Offline;
                    }
                    return DeviceState.Online;
                }
                return DeviceState.Offline;
            }
        }

        public override bool IsConnect
        {
            get
            {
                // Short-circuit evaluation keeps a null CmdHandler from being dereferenced, so
                // this is safe to call before Connect has ever completed.
                return (this.CmdHandler != null) && this.CmdHandler.IsTcpOpen;
            }
        }

        /// <summary>
        /// Assigned only inside the GetServerComHandler callbacks of Connect and DisConnect, and
        /// cleared by Dispose; every MsgXXX handler tests IsConnect before sending through it.
        /// </summary>
        public ServerComHandlerDK401 CmdHandler { get; set; }

        public override void Close()
        {
            // Detaches the push listener before closing the socket so no message arriving during
            // shutdown reaches this object; CmdHandler itself is kept, so IsConnect afterwards
            // depends on IsTcpOpen.
            if ((this.CmdHandler != null) && (this.CmdHandler.TcpClient != null))
            {
                this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
                this.CmdHandler.TcpClient.Close();
            }
        }

        public override void Connect(Action<bool> resultAction = null)
        {
            try
            {
                // If Device is not an MJNetDevice the cast yields null, the IP access below
                // throws, and the catch block reports false.
                MJNetDevice mJNetDevice = base.Device as MJNetDevice;
                // Drops the subscription on the previous handler first, so a reconnect that yields
                // a different handler object does not leave this listener attached to the old
                // connection.
                if (this.CmdHandler != null)
                {
                    this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
                }
                // The handler is delivered asynchronously; everything below, including the
                // caller's resultAction, runs inside this callback and not before Connect returns.
                ServerManagerDK401.Single.GetServerComHandler(mJNetDevice.IP, this.ServerPort, delegate (ServerComHandlerDK401 serverComHandler) {
                    this.CmdHandler = serverComHandler;
                    // A handler that exists but whose link is closed counts as a failed connect,
                    // the same as a null handler.
                    bool isOpen = (serverComHandler != null) && serverComHandler.IsTcpOpen;
                    // The caller hears the result before the listener is attached and before the
                    // connect event, but CmdHandler is already assigned at that point.
                    if (resultAction != null)
                    {
                        resultAction(isOpen);
                    }
                    if (isOpen)
                    {
                        // Removing before adding leaves exactly one subscription, even when the
                        // manager hands back the same handler object this instance was already
                        // listening on.
                        this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
                        this.CmdHandler.TcpClient.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
                        // The connect event is raised and the keep-alive timer started only after
                        // a successful open; a failed connect leaves the timer alone.
                        base.OnDeviceConnect(new DeviceEventArgs(this));
                        base.StartKeepAliveTime();
                    }
                });
            }
            catch (Exception exception)
            {
                // Any exception from the lookup or its setup is logged at Error with the device
                // identity and message, and the caller receives false.
                Log.WriteLog(string.Format("DK设备：{0}，建立连接异常 原因：{1}", this.Device.Identity.ToString(), exception.Message), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(false);
                }
            }
        }

        public override void DisConnect(Action<bool> resultAction = null)
        {
            try
            {
                // When a handler exists but its link is already closed, neither inner branch runs,
                // so resultAction is not invoked on that path.
                if (this.CmdHandler != null)
                {
                    // The listener is removed before the connection is closed so pushes arriving
                    // during teardown are ignored.
                    this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
                    if (this.CmdHandler.IsTcpOpen)
                    {
                        // Closes the manager's handler for this IP, then asks the manager again
                        // for that IP through the overload without a port, to learn the state
                        // after closing.
                        ServerManagerDK401.Single.CloseComHandler(this.CmdHandler.IP);
                        ServerManagerDK401.Single.GetServerComHandler(this.CmdHandler.IP, delegate (ServerComHandlerDK401 serverComHandler) {
                            this.CmdHandler = serverComHandler;
                            if (resultAction != null)
                            {
                                // Success means the link is gone: a null handler or one whose TCP
                                // link is closed gives true, while a handler still open gives
                                // false.
                                resultAction((serverComHandler == null) || !serverComHandler.IsTcpOpen);
                            }
                        });
                    }
                }
                else if (resultAction != null)
                {
                    // With no handler there is nothing to disconnect, and the caller receives
                    // false.
                    resultAction(false);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged with the device identity at Error and reported as false.
                Log.WriteLog(string.Format("DK设备：{0}，断开连接异常 原因：{1}", this.Device.Identity.ToString(), exception.Message), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(false);
                }
            }
        }

        public override void SetTcpParams(Device device, Action<bool> resultAction = null)
        {
        }

        /// <summary>
        /// Base cleanup runs first; then the listener is detached and CmdHandler dropped, so
        /// IsConnect and State read as disconnected afterwards.
        /// </summary>
        internal override void Dispose()
        {
            base.Dispose();
            this.CmdHandler.TcpClient.MessageBagReceived -= new EventHandler<MessageBagEventArgs<MessageHead401, MessageBag401>>(this.TcpClient_MessageBagReceived);
            this.CmdHandler = null;
        }

        protected override void OnKeepAlive()
        {
            // The timer is stopped for the whole probe so no new tick starts while a reply is
            // pending; each path below restarts it, except the timeout path, which hands over to
            // DisConnect.
            base.StopKeepAliveTime();
            try
            {
                // The probe is skipped while IsBusy is set, which Msg0x00040225Handler does around
                // its exchange, so the two sends do not interleave.
                if (this.IsConnect && !base.IsBusy)
                {
                    // Message ID 10 carries no data; the first item of the reply is a byte that
                    // holds the door-state information.
                    MessageBag401 msgSnd = new MessageBag401(10, 0x20);
                    this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                        if (!timeout)
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                byte doorState = (byte) msgRnd.MessageData[0];
                                // SplitToTuple gives a door count in Item1 and a string in Item2
                                // that holds one character per door; a null result means no state
                                // is published for this reply.
                                Tuple<byte, string> doorTuple = ParseUtilityEx.SplitToTuple(doorState);
                                if (doorTuple != null)
                                {
                                    int doorCount = doorTuple.Item1;
                                    // A fresh DeviceStateInfo replaces the previous one on every
                                    // good reply, and the raw tuple is kept on it in ValueTuple.
                                    DeviceStateInfo stateInfo = new DeviceStateInfo();
                                    stateInfo.State = this.State;
                                    stateInfo.DoorSensorList.Clear();
                                    stateInfo.ValueTuple = doorTuple;
                                    // Worked example: with Item1 = 6 and Item2 = "01", doorCount
                                    // becomes 2 and the list reads Close, Open.
                                    doorCount = (TMP_DK202_DOOR_TAG == doorCount) ? 2 : doorCount;
                                    // The loop stops at the smaller of doorCount and the string
                                    // length; for example, count 4 with "01" gives only two
                                    // entries, and '0' maps to Close while any other character
                                    // maps to Open.
                                    for (int i = 0; i < doorCount; i++)
                                    {
                                        if (doorTuple.Item2.Length > i)
                                        {
                                            stateInfo.DoorSensorList.Add((doorTuple.Item2[i] == '0') ? DoorSensorState.Close : DoorSensorState.Open);
                                        }
                                    }
                                    // State is copied from the State property, which is Online at
                                    // this point because IsConnect held when the probe was sent.
                                    base.StateInfo = stateInfo;
                                    base.OnDoorState(new DeviceEventArgs(this));
                                }
                            }
                            // The timer restarts after any reply that did not time out, including
                            // one with no data or an unparsable state byte.
                            base.StartKeepAliveTime();
                        }
                        else
                        {
                            // On timeout the cached state is marked Offline if present, and the
                            // loss is logged with identity and name at Error.
                            if (base.StateInfo != null)
                            {
                                base.StateInfo.State = DeviceState.Offline;
                            }
                            Log.WriteLog(string.Format("设备信息：{0}，名称：{1} 断开连接", this.Device.Identity.ToString(), this.Device.Name), LogLevel.Error);
                            // The disconnect event is raised from DisConnect's callback whatever
                            // result it reports, so it fires only when DisConnect invokes
                            // resultAction.
                            this.DisConnect(delegate (bool result) {
                                base.OnDeviceDisConnect(new DeviceEventArgs(this));
                            });
                        }
                    }, base.TimeOutMillSec, null);
                }
                else
                {
                    // Only a missing link marks the cached state Offline; a busy but connected
                    // device keeps its state and is probed on a later tick.
                    if (!this.IsConnect && (base.StateInfo != null))
                    {
                        base.StateInfo.State = DeviceState.Offline;
                    }
                    base.StartKeepAliveTime();
                }
            }
            catch (Exception exception)
            {
                // A failure while building or sending the probe is logged with the device type,
                // and the timer restarts so one failure does not end the heartbeat.
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", this.DeviceType.ToString(), exception.Message), LogLevel.Error);
                base.StartKeepAliveTime();
            }
        }

        public void Msg0x00040201Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            // The command handlers share one shape: when the link is down the callback gets
            // DeviceOffline at once, with null for any data argument; otherwise a MessageBag401
            // goes out with the handler's own ID and the reply callback maps a timeout to Timeout.
            if (this.IsConnect == true)
            {
                CardInfo cardInfo = new CardInfo();
                // AuthorizeParams must be a DKAuthorizeParamsInfo; its type, holiday and
                // permission values are copied into the card record below.
                DKAuthorizeParamsInfo authorizeParams = info.AuthorizeParams as DKAuthorizeParamsInfo;
                // The enum casts copy numeric values without range checks, since C# casts to an
                // enum never validate the value.
                cardInfo.SDID = (SDIDType) info.SDID;
                cardInfo.CardNo = info.CardNo;
                cardInfo.CardType = (CardUserType) authorizeParams.AuthorizeType;
                cardInfo.UseHolidayLimit = (UseType) authorizeParams.HolidayLimit;
                cardInfo.PassAuthority = (byte) authorizeParams.PermissionLimit;
                cardInfo.Password = info.Password;
                // Message 0x20 carries the whole CardInfo object as a single data item.
                MessageBag401 msgSnd = new MessageBag401(0x20, 0x20);
                msgSnd.MessageData.Add(cardInfo);
                // The reply's ID and data are not examined, so any reply that arrives in time
                // yields OK.
                YKTResultCode resultCode = YKTResultCode.OK;
                // Here and in most handlers the wait limit is 0x3e8; the list and query handlers
                // further down pass larger values such as 0x7d0, 0x1388 and 0x2710.
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Revokes a card by SDID, type and number. Only reply IDs 0x29 or 0x2a count as Success;
        /// any other reply leaves ParamsError.
        /// </summary>
        public void Msg0x00040202Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // A full CardInfo is built as in Msg0x00040201Handler, but only three of its
                // fields go into the message.
                CardInfo cardInfo = new CardInfo();
                DKAuthorizeParamsInfo authorizeParams = info.AuthorizeParams as DKAuthorizeParamsInfo;
                cardInfo.SDID = (SDIDType) info.SDID;
                cardInfo.CardNo = info.CardNo;
                cardInfo.CardType = (CardUserType) authorizeParams.AuthorizeType;
                cardInfo.UseHolidayLimit = (UseType) authorizeParams.HolidayLimit;
                cardInfo.PassAuthority = (byte) authorizeParams.PermissionLimit;
                cardInfo.Password = info.Password;
                // Message 0x29 carries SDID, card type and card number as three separate items, in
                // that order.
                MessageBag401 msgSnd = new MessageBag401(0x29, 0x20);
                msgSnd.MessageData.Add(cardInfo.SDID);
                msgSnd.MessageData.Add(cardInfo.CardType);
                msgSnd.MessageData.Add(cardInfo.CardNo);
                YKTResultCode resultCode = YKTResultCode.ParamsError;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Only the reply header's MsgID decides the outcome; the reply data are
                        // not read.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x29:
                            case 0x2a:
                                resultCode = YKTResultCode.OK;
                                break;

                            default:
                                break;
                        }
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Only reply IDs 0x2b or 0x2c count as Success; any other reply leaves ParamsError.
        /// </summary>
        public void Msg0x00040203Handler(DK402CommInfo info, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x2b carries only CardNo1; no SDID is sent.
                MessageBag401 msgSnd = new MessageBag401(0x2b, 0x20);
                msgSnd.MessageData.Add(info.CardNo1);
                YKTResultCode resultCode = YKTResultCode.ParamsError;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // As in Msg0x00040202Handler, the outcome depends only on the reply header
                        // ID.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x2b:
                            case 0x2c:
                                resultCode = YKTResultCode.OK;
                                break;

                            default:
                                break;
                        }
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x00040204Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // tmpInfo is created up front, so a reply with fewer than two items still yields
                // OK with an empty DK402CommInfo, never null.
                DK402CommInfo tmpInfo = new DK402CommInfo();
                // Message 0x2d carries SDID then CardNo1.
                MessageBag401 msgSnd = new MessageBag401(0x2d, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.CardNo1);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        // An (int) cast on an object unboxes, so reply items 0 and 1 must be boxed
                        // ints, item 0 being the SDID and item 1 the count.
                        tmpInfo.SDID = (int) msgRnd.MessageData[0];
                        tmpInfo.Count = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, tmpInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040205Handler(DevBaseInfo info, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x2e carries only the SDID; any reply in time counts as OK.
                MessageBag401 msgSnd = new MessageBag401(0x2e, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x00040206Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                // isReceiveFinish, tmpInfo, resultCode and resultList are captured by the callback
                // and shared by every reply of this exchange, so their values carry over from one
                // reply to the next.
                bool isReceiveFinish = true;
                DK402CommInfo tmpInfo = null;
                // Message 0x31 carries only the SDID; the same ID is also the end marker in the
                // replies below.
                MessageBag401 msgSnd = new MessageBag401(0x31, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> resultList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    // A timeout only records Timeout in resultCode; this branch does not call
                    // resultAction.
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Every reply of the exchange takes the lock before touching the shared
                        // list and flag.
                        lock (LockObj)
                        {
                            switch (msgRnd.Head.MsgID)
                            {
                                // Each 0x30 reply with at least four items is one row: SDID,
                                // State, CardNo1 and StartTime, in that order; the flag is cleared
                                // so that more rows are awaited.
                                case 0x30:
                                {
                                    if (msgRnd.MessageData.Count > 3)
                                    {
                                        tmpInfo = new DK402CommInfo();
                                        tmpInfo.SDID = (int) msgRnd.MessageData[0];
                                        tmpInfo.State = (int) msgRnd.MessageData[1];
                                        tmpInfo.CardNo1 = (string) msgRnd.MessageData[2];
                                        tmpInfo.StartTime = (DateTime) msgRnd.MessageData[3];
                                        isReceiveFinish = false;
                                        resultList.Add(tmpInfo);
                                    }
                                    break;
                                }
                                // The end marker sets the flag, which makes the check below hand
                                // over whatever rows remain.
                                case 0x31:
                                    isReceiveFinish = true;
                                    break;

                                // On 0x33 the handler waits 50 ms, then sends 0x36 with no reply
                                // callback, and keeps the exchange open.
                                case 0x33:
                                {
                                    Thread.Sleep(50);
                                    MessageBag401 msg = new MessageBag401(0x36, 0x20);
                                    this.CmdHandler.SendMessageBag(msg, null, 0x3e8, null);
                                    isReceiveFinish = false;
                                    break;
                                }
                            }
                            // Rows go out in batches of QueryCount; for example, with QueryCount
                            // 10, 25 rows followed by 0x31 produce calls carrying 10, 10 and 5
                            // rows, and only the last has isReceiveFinish true. A reply of any
                            // other ID leaves the flag as it was.
                            if (isReceiveFinish || (resultList.Count >= base.QueryCount))
                            {
                                Thread.Sleep(50);
                                resultAction(resultCode, resultList, isReceiveFinish);
                                // A fresh list after each delivery means the caller keeps each
                                // batch it received, and rows are not sent twice.
                                resultList = new List<DK402CommInfo>();
                            }
                        }
                    }
                }, 0x1388, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x00040207Handler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                // The flag and resultList are captured and shared across replies, but here every
                // reply is passed on with no batching.
                bool isReceiveFinish = true;
                // Message ID 50 carries SDID then CardNo1; the reply IDs handled below match
                // Msg0x00040206Handler.
                MessageBag401 msgSnd = new MessageBag401(50, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.CardNo1);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> resultList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Row, end-marker and 0x33 handling match Msg0x00040206Handler, but
                        // without the lock and without the 50 ms pauses.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x30:
                            {
                                if (msgRnd.MessageData.Count > 3)
                                {
                                    DK402CommInfo item = new DK402CommInfo();
                                    item.SDID = (int) msgRnd.MessageData[0];
                                    item.State = (int) msgRnd.MessageData[1];
                                    item.CardNo1 = (string) msgRnd.MessageData[2];
                                    item.StartTime = (DateTime) msgRnd.MessageData[3];
                                    resultList.Add(item);
                                    isReceiveFinish = false;
                                }
                                break;
                            }
                            case 0x31:
                                isReceiveFinish = true;
                                break;

                            case 0x33:
                            {
                                MessageBag401 msg = new MessageBag401(0x36, 0x20);
                                this.CmdHandler.SendMessageBag(msg, null, 0x3e8, null);
                                isReceiveFinish = false;
                                break;
                            }
                        }
                    }
                    // resultAction runs after every reply and after a timeout, always with the
                    // same growing list; a caller that adds each delivery to its own collection
                    // will count earlier rows again.
                    resultAction(resultCode, resultList, isReceiveFinish);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x00040208Handler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                bool isReceiveFinish = true;
                // Message 0x34 carries SDID, StartTime and EndTime as three items, so the device
                // can be asked for rows within that time range.
                MessageBag401 msgSnd = new MessageBag401(0x34, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.StartTime);
                msgSnd.MessageData.Add(info.EndTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> resultList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Reply handling is the same as in Msg0x00040207Handler: rows on 0x30, end
                        // on 0x31, and a 0x36 follow-up on 0x33.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x30:
                            {
                                if (msgRnd.MessageData.Count > 3)
                                {
                                    DK402CommInfo item = new DK402CommInfo();
                                    item.SDID = (int) msgRnd.MessageData[0];
                                    item.State = (int) msgRnd.MessageData[1];
                                    item.CardNo1 = (string) msgRnd.MessageData[2];
                                    item.StartTime = (DateTime) msgRnd.MessageData[3];
                                    resultList.Add(item);
                                    isReceiveFinish = false;
                                }
                                break;
                            }
                            case 0x31:
                                isReceiveFinish = true;
                                break;

                            case 0x33:
                            {
                                MessageBag401 msg = new MessageBag401(0x36, 0x20);
                                this.CmdHandler.SendMessageBag(msg, null, 0x3e8, null);
                                isReceiveFinish = false;
                                break;
                            }
                        }
                    }
                    // Called once per reply with the cumulative list, as in Msg0x00040207Handler.
                    resultAction(resultCode, resultList, isReceiveFinish);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x00040209Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // count stays 0 when the reply has no data or the wait times out, so the caller
                // always gets a DK402CommInfo and never null.
                int count = 0;
                // Message 0x38 carries only StartTime, and it waits 0x2710, the longest limit
                // among these handlers.
                MessageBag401 msgSnd = new MessageBag401(0x38, 0x20);
                msgSnd.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        // The first reply item must be a boxed int; it becomes Count on the
                        // returned object.
                        count = (int) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, new DK402CommInfo { Count = count });
                }, 0x2710, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020AHandler(Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                int count = 0;
                // Message 0x3a has no payload and shares the 0x2710 wait and the Count-only result
                // of Msg0x00040209Handler.
                MessageBag401 msgSnd = new MessageBag401(0x3a, 0x20);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        count = (int) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, new DK402CommInfo { Count = count });
                }, 0x2710, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020BHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Only hour and minute are sent; for example, a StartTime of 08:30:45 becomes the
                // span 08:30:00, and the date part is dropped.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 0x40 carries SDID, Group and the two spans, in that order.
                MessageBag401 msgSnd = new MessageBag401(0x40, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                msgSnd.MessageData.Add(startTime);
                msgSnd.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 3)
                    {
                        TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                        TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                        // Spans from the device are put back into DateTime on a fixed date (year
                        // 0x7c6, January 1), so only the hour and minute of StartTime and EndTime
                        // carry meaning.
                        resultInfo.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                        resultInfo.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x41 carries SDID and Group; the reply echoes those two, which are
                // copied back when present.
                MessageBag401 msgSnd = new MessageBag401(0x41, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020DHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x42 carries only the SDID; each reply holds one group entry with SDID,
                // Group and start and end spans.
                MessageBag401 msgSnd = new MessageBag401(0x42, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                // The list is captured and grows over the exchange; its contents reach the caller
                // only through one of the two calls below.
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        // A timeout passes on the rows gathered so far, and resultCode is still OK
                        // here; for example, 5 rows followed by silence give OK with 5 entries.
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            DK402CommInfo item = new DK402CommInfo();
                            TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                            TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                            item.SDID = (int) msgRnd.MessageData[0];
                            item.Group = (int) msgRnd.MessageData[1];
                            item.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                            item.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                            infoList.Add(item);
                        }
                        // Completion is tied to exactly eight entries: the eighth row delivers OK
                        // at once, and a ninth would not trigger another delivery from this check.
                        if (infoList.Count == 8)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 0x1388, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020EHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // As in Msg0x00040020BHandler's conversion, seconds and date are dropped before
                // sending; the reply is rebuilt on the same fixed date.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 0x44 has the same payload order and reply layout as 0x40: SDID, Group,
                // start span, end span.
                MessageBag401 msgSnd = new MessageBag401(0x44, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                msgSnd.MessageData.Add(startTime);
                msgSnd.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 3)
                    {
                        TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                        TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                        resultInfo.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                        resultInfo.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004020FHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x45 carries SDID and Group; the reply's first two items are copied
                // back.
                MessageBag401 msgSnd = new MessageBag401(0x45, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040210Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message ID 70 uses the same collect-until-eight logic as Msg0x0004020DHandler,
                // including OK with partial rows on timeout.
                MessageBag401 msgSnd = new MessageBag401(70, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            DK402CommInfo item = new DK402CommInfo();
                            TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                            TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                            item.SDID = (int) msgRnd.MessageData[0];
                            item.Group = (int) msgRnd.MessageData[1];
                            item.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                            item.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                            infoList.Add(item);
                        }
                        // The eighth row completes the request; fewer rows reach the caller only
                        // when the wait times out.
                        if (infoList.Count == 8)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 0x1388, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040211Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Hour and minute only, as in the other time-span setters.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 0x47 adds OpenDoorMode between SDID and Group, so the reply layout
                // shifts: SDID, mode, Group, start span, end span.
                MessageBag401 msgSnd = new MessageBag401(0x47, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.OpenDoorMode);
                msgSnd.MessageData.Add(info.Group);
                msgSnd.MessageData.Add(startTime);
                msgSnd.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 4)
                    {
                        TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[3];
                        TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[4];
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.OpenDoorMode = (int) msgRnd.MessageData[1];
                        resultInfo.Group = (int) msgRnd.MessageData[2];
                        resultInfo.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                        resultInfo.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040212Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x48 carries SDID and Group; the reply's first two items are copied
                // back.
                MessageBag401 msgSnd = new MessageBag401(0x48, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040213Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x49 carries only the SDID; the reply rows use the five-item layout of
                // 0x47.
                MessageBag401 msgSnd = new MessageBag401(0x49, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    // The caller is notified only when the wait times out: OK if any rows arrived,
                    // Unkown if none did; replies that arrive in time are only collected.
                    if (timeout)
                    {
                        resultCode = (infoList.Count > 0) ? YKTResultCode.OK : YKTResultCode.Unkown;
                        resultAction(resultCode, infoList);
                    }
                    else if (msgRnd.MessageData.Count > 4)
                    {
                        DK402CommInfo item = new DK402CommInfo();
                        TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[3];
                        TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[4];
                        item.SDID = (int) msgRnd.MessageData[0];
                        item.OpenDoorMode = (int) msgRnd.MessageData[1];
                        item.Group = (int) msgRnd.MessageData[2];
                        item.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                        item.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                        infoList.Add(item);
                    }
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040214Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Hour and minute only, as in the other time-span setters.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 0x57 uses the four-item layout of 0x40: SDID, Group, start span, end
                // span.
                MessageBag401 msgSnd = new MessageBag401(0x57, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                msgSnd.MessageData.Add(startTime);
                msgSnd.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 3)
                    {
                        TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                        TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                        resultInfo.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                        resultInfo.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040215Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x58 carries SDID and Group and copies the echoed pair back.
                MessageBag401 msgSnd = new MessageBag401(0x58, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040217Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x59 carries only the SDID; rows use the four-item span layout.
                MessageBag401 msgSnd = new MessageBag401(0x59, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        // On timeout the whole collected list is passed on, with OK if it holds
                        // any row and Unkown otherwise.
                        resultCode = (infoList.Count > 0) ? YKTResultCode.OK : YKTResultCode.Unkown;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            DK402CommInfo item = new DK402CommInfo();
                            TimeSpan startSpan = (TimeSpan) msgRnd.MessageData[2];
                            TimeSpan endSpan = (TimeSpan) msgRnd.MessageData[3];
                            item.SDID = (int) msgRnd.MessageData[0];
                            item.Group = (int) msgRnd.MessageData[1];
                            item.StartTime = new DateTime(0x7c6, 1, 1, startSpan.Hours, startSpan.Minutes, 0);
                            item.EndTime = new DateTime(0x7c6, 1, 1, endSpan.Hours, endSpan.Minutes, 0);
                            infoList.Add(item);
                        }
                        // After the first row, every further reply calls back again with the same
                        // growing list, so the caller can get several calls for one request.
                        if (infoList.Count > 0)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 0x1388, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040218Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x5b carries SDID, Group, CardNo1 and CardNo2, in that order; the reply
                // echoes the same four fields.
                MessageBag401 msgSnd = new MessageBag401(0x5b, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                msgSnd.MessageData.Add(info.CardNo1);
                msgSnd.MessageData.Add(info.CardNo2);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 3)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                        resultInfo.CardNo1 = (string) msgRnd.MessageData[2];
                        resultInfo.CardNo2 = (string) msgRnd.MessageData[3];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040219Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x5c carries SDID and Group; the echoed pair is copied back.
                MessageBag401 msgSnd = new MessageBag401(0x5c, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.Group = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021AHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x5d carries only the SDID; each row holds SDID, Group and two card
                // numbers.
                MessageBag401 msgSnd = new MessageBag401(0x5d, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        // On timeout the caller gets everything collected so far, OK when
                        // non-empty and Unkown when empty.
                        resultCode = (infoList.Count > 0) ? YKTResultCode.OK : YKTResultCode.Unkown;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            DK402CommInfo item = new DK402CommInfo();
                            item.SDID = (int) msgRnd.MessageData[0];
                            item.Group = (int) msgRnd.MessageData[1];
                            item.CardNo1 = (string) msgRnd.MessageData[2];
                            item.CardNo2 = (string) msgRnd.MessageData[3];
                            infoList.Add(item);
                        }
                        // After the first row, each reply calls back with the cumulative list, as
                        // in Msg0x00040217Handler; the wait limit here is 0x5dc.
                        if (infoList.Count > 0)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 0x5dc, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021BHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x4a carries SDID and State; the reply's SDID and State are copied back
                // when at least two items arrive.
                MessageBag401 msgSnd = new MessageBag401(0x4a, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.State);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.State = (int) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x4c sends StartTime as a full DateTime, without the hour-and-minute
                // reduction the group setters apply.
                MessageBag401 msgSnd = new MessageBag401(0x4c, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        // The second reply item must be a boxed DateTime.
                        resultInfo.StartTime = (DateTime) msgRnd.MessageData[1];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021DHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x4d carries SDID and StartTime.
                MessageBag401 msgSnd = new MessageBag401(0x4d, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021EHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x4e carries only the SDID; each reply with two items adds one SDID and
                // date row.
                MessageBag401 msgSnd = new MessageBag401(0x4e, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        // As in Msg0x00040213Handler, the caller hears back only when the wait
                        // times out: OK with the rows gathered, or Unkown if none came.
                        resultCode = (infoList.Count > 0) ? YKTResultCode.OK : YKTResultCode.Unkown;
                        resultAction(resultCode, infoList);
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        DK402CommInfo item = new DK402CommInfo();
                        item.SDID = (int) msgRnd.MessageData[0];
                        item.StartTime = (DateTime) msgRnd.MessageData[1];
                        infoList.Add(item);
                    }
                }, 0x5dc, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004021FHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                MessageBag401 msgSnd = new MessageBag401(0x4f, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                // WeekendList goes out as a single data item, and the reply returns it at index 1
                // as a list of bytes.
                msgSnd.MessageData.Add(info.WeekendList);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402CommInfo resultInfo = new DK402CommInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        List<byte> bytes;
                        if (msgRnd.MessageData.Count > 1)
                        {
                            List<int> resultInt = new List<int>();
                            resultInfo.SDID = (int) msgRnd.MessageData[0];
                            bytes = msgRnd.MessageData[1] as List<byte>;
                            // Each returned byte is widened to an int; for example, bytes 0, 6
                            // become the ints 0, 6, in the same order.
                            bytes.ForEach(c => resultInt.Add(Convert.ToInt32(c)));
                            resultInfo.WeekendList = resultInt;
                        }
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040220Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x51 carries SDID, OpenDoorSecond and AlarmSecond, and the reply returns
                // all three, with the two durations as bytes.
                MessageBag401 msgSnd = new MessageBag401(0x51, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.OpenDoorSecond);
                msgSnd.MessageData.Add(info.AlarmSecond);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 2)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        // Both durations must come back as boxed bytes, so the casts are to byte
                        // and not int.
                        resultInfo.OpenDoorSecond = (byte) msgRnd.MessageData[1];
                        resultInfo.AlarmSecond = (byte) msgRnd.MessageData[2];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040221Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x52 carries SDID followed by six flags in a fixed order, and the reply
                // uses the same order.
                MessageBag401 msgSnd = new MessageBag401(0x52, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.DoorStateMonitor);
                msgSnd.MessageData.Add(info.KeyBoard);
                msgSnd.MessageData.Add(info.PreventSneak);
                msgSnd.MessageData.Add(info.PreventShadow);
                msgSnd.MessageData.Add(info.InvalidCardAlarm);
                msgSnd.MessageData.Add(info.ErrorPwdAlarm);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 6)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.DoorStateMonitor = (bool) msgRnd.MessageData[1];
                        resultInfo.KeyBoard = (bool) msgRnd.MessageData[2];
                        resultInfo.PreventSneak = (bool) msgRnd.MessageData[3];
                        resultInfo.PreventShadow = (bool) msgRnd.MessageData[4];
                        resultInfo.InvalidCardAlarm = (bool) msgRnd.MessageData[5];
                        resultInfo.ErrorPwdAlarm = (bool) msgRnd.MessageData[6];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040222Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x53 carries SDID and three record-keeping flags; the reply echoes them
                // in the same order.
                MessageBag401 msgSnd = new MessageBag401(0x53, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.SaveKeyOpenDoorRecord);
                msgSnd.MessageData.Add(info.SavePwdOpenDoorRecord);
                msgSnd.MessageData.Add(info.SaveAlarmRecord);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 3)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        resultInfo.SaveKeyOpenDoorRecord = (bool) msgRnd.MessageData[1];
                        resultInfo.SavePwdOpenDoorRecord = (bool) msgRnd.MessageData[2];
                        resultInfo.SaveAlarmRecord = (bool) msgRnd.MessageData[3];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040223Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x54 carries only OutputSignal, with no SDID; the first reply item comes
                // back as an int.
                MessageBag401 msgSnd = new MessageBag401(0x54, 0x20);
                msgSnd.MessageData.Add(info.OutputSignal);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.OutputSignal = (int) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040224Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x55 carries SpeedMode and Second, the latter converted to a byte.
                MessageBag401 msgSnd = new MessageBag401(0x55, 0x20);
                msgSnd.MessageData.Add(info.SpeedMode);
                // byte.Parse on the text form needs Second to lie between 0 and 255; for example,
                // 30 gives the byte 30, while 300 makes byte.Parse throw OverflowException.
                msgSnd.MessageData.Add(byte.Parse(info.Second.ToString()));
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SpeedMode = (int) msgRnd.MessageData[0];
                        // The reply's second item is read through its text form, so any numeric
                        // type the parser produces becomes an int.
                        resultInfo.Second = int.Parse(msgRnd.MessageData[1].ToString());
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040225Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            // IsBusy is raised before the link check so the keep-alive probe stays off the channel
            // for the whole exchange; both the reply callback and the offline branch clear it
            // again.
            base.IsBusy = true;
            if (this.IsConnect == true)
            {
                // Message ID 90 carries SDID and NewPasswod; the SDID, the timeout flag and the
                // returned SDID are each logged at Error level.
                MessageBag401 msgSnd = new MessageBag401(90, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.NewPasswod);
                YKTResultCode resultCode = YKTResultCode.OK;
                DK402SysInfo resultInfo = new DK402SysInfo();
                Log.WriteLog(string.Format("SDID：{0}", info.SDID), LogLevel.Error);
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    // Cleared first thing in the callback, so a later exception in the parsing
                    // below cannot leave the keep-alive suppressed.
                    base.IsBusy = false;
                    Log.WriteLog(string.Format("is TimeOut :{0}", timeout), LogLevel.Error);
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 1)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                        // The returned value is parsed from its text form as an unsigned int, so
                        // the item's ToString output must be a non-negative integer in uint range.
                        resultInfo.NewPasswod = uint.Parse(msgRnd.MessageData[1].ToString());
                        Log.WriteLog(string.Format("NSDID：{0}", resultInfo.SDID), LogLevel.Error);
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                base.IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040226Handler(DevBaseInfo info, Action<YKTResultCode, DevBaseInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x74 carries only the SDID; the reply's first item, a boxed int, becomes
                // the SDID on a new DevBaseInfo.
                MessageBag401 msgSnd = new MessageBag401(0x74, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                DevBaseInfo resultInfo = new DevBaseInfo();
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        resultInfo.SDID = (int) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x00040227Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message ID 120 has no payload; any reply in time counts as OK.
                MessageBag401 msgSnd = new MessageBag401(120, 0x20);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x00040228Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x79 has no payload; any reply in time counts as OK.
                MessageBag401 msgSnd = new MessageBag401(0x79, 0x20);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x00040229Handler(Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Message 0x7a has no payload; any reply in time counts as OK.
                MessageBag401 msgSnd = new MessageBag401(0x7a, 0x20);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x0004022AHandler(DK402SysInfo info, Action<YKTResultCode, string> resultAction)
        {
            if (this.IsConnect == true)
            {
                // Starts empty, so a reply with no data still yields OK with an empty string,
                // while an offline link gives null.
                string tmpInfo = string.Empty;
                // Sends ID 0x7a, as Msg0x00040229Handler does, but with SignalNum as its single
                // item, and reads back a string.
                MessageBag401 msgSnd = new MessageBag401(0x7a, 0x20);
                msgSnd.MessageData.Add(info.SignalNum);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        tmpInfo = (string) msgRnd.MessageData[0];
                    }
                    resultAction(resultCode, tmpInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004022CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                DK402CommInfo resultInfo = new DK402CommInfo();
                // The time goes out wrapped in a DateTimeInfo under message 0x11; the reply's
                // DateTimeInfo is unwrapped into StartTime.
                DateTimeInfo dateTimeInfo = new DateTimeInfo {
                    DTime = info.StartTime
                };
                MessageBag401 msgSnd = new MessageBag401(0x11, 0x20);
                msgSnd.MessageData.Add(dateTimeInfo);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        DateTimeInfo deviceTime = (DateTimeInfo) msgRnd.MessageData[0];
                        resultInfo.StartTime = deviceTime.DTime;
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004022DHandler(Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (this.IsConnect == true)
            {
                DK402CommInfo resultInfo = new DK402CommInfo();
                // Message 0x18 has no payload; the reply's first item is a DateTimeInfo whose
                // DTime becomes StartTime.
                MessageBag401 msgSnd = new MessageBag401(0x18, 0x20);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else if (msgRnd.MessageData.Count > 0)
                    {
                        DateTimeInfo info = (DateTimeInfo) msgRnd.MessageData[0];
                        resultInfo.StartTime = info.DTime;
                    }
                    resultAction(resultCode, resultInfo);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        public void Msg0x0004022EHandler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                // A local index that shadows the field; it counts rows accepted over the whole
                // exchange and is never reset, so at most QueryCount rows are accepted per
                // request.
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;
                List<DK402CommInfo> getCardList = new List<DK402CommInfo>();
                // Message 0x23 carries SDID and CardType; reply IDs 0x22, 0x23, 0x24 and 0x26
                // carry rows and 0x25 ends the list.
                MessageBag401 msgSnd = new MessageBag401(0x23, 0x20);
                msgSnd.MessageData.Add(info.SDID);
                msgSnd.MessageData.Add(info.CardType);
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    // tmpInfo and isReceiveFinish are fresh for each reply, so a reply of any ID
                    // not listed below counts as finished.
                    DK402CommInfo tmpInfo = null;
                    bool isReceiveFinish = true;
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x22:
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpInfo = new DK402CommInfo();
                                    // The SDID is unboxed as a byte and then widened, because an
                                    // (int) cast straight from an object holding a boxed byte
                                    // would throw InvalidCastException.
                                    tmpInfo.SDID = (int) ((byte) msgRnd.MessageData[0]);
                                    tmpInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpInfo.Password = (uint) msgRnd.MessageData[2];
                                    isReceiveFinish = false;
                                }
                                break;

                            case 0x23:
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpInfo = new DK402CommInfo();
                                    tmpInfo.SDID = (int) ((byte) msgRnd.MessageData[0]);
                                    tmpInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpInfo.Password = (uint) msgRnd.MessageData[2];
                                    // IDs 0x23 and 0x24 also read HolidayTypeLimit from index 3
                                    // and AuthorityLimit from index 4.
                                    tmpInfo.HolidayTypeLimit = (int) msgRnd.MessageData[3];
                                    tmpInfo.AuthorityLimit = (int) ((byte) msgRnd.MessageData[4]);
                                    isReceiveFinish = false;
                                }
                                break;

                            case 0x24:
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpInfo = new DK402CommInfo();
                                    tmpInfo.SDID = (int) ((byte) msgRnd.MessageData[0]);
                                    tmpInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpInfo.Password = (uint) msgRnd.MessageData[2];
                                    tmpInfo.HolidayTypeLimit = (int) msgRnd.MessageData[3];
                                    tmpInfo.AuthorityLimit = (int) ((byte) msgRnd.MessageData[4]);
                                    isReceiveFinish = false;
                                }
                                break;

                            // The 0x26 form holds only SDID and card number, so those rows have no
                            // password or limits.
                            case 0x26:
                                if (msgRnd.MessageData.Count >= 2)
                                {
                                    tmpInfo = new DK402CommInfo();
                                    tmpInfo.SDID = (int) ((byte) msgRnd.MessageData[0]);
                                    tmpInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    isReceiveFinish = false;
                                }
                                break;

                            case 0x25:
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    isReceiveFinish = true;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    // After a timeout resultCode stays Timeout for any later reply too, so every
                    // later call goes through the else branch.
                    if (resultCode == YKTResultCode.OK)
                    {
                        if ((tmpInfo != null) && (index < base.QueryCount))
                        {
                            index++;
                            getCardList.Add(tmpInfo);
                        }
                        // Rows are delivered when the end marker comes or the batch reaches
                        // QueryCount; for example, with QueryCount 3, rows 1 to 3 arrive in one
                        // call, later rows are not accepted because index has reached 3, and 0x25
                        // then delivers an empty finished list.
                        if (isReceiveFinish || (getCardList.Count == base.QueryCount))
                        {
                            resultAction(resultCode, getCardList, isReceiveFinish);
                            // Replacing the list after each delivery keeps earlier batches out of
                            // later calls.
                            getCardList = new List<DK402CommInfo>();
                        }
                    }
                    else
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                    }
                }, 0x7d0, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x0004022FHandler(int sdid, Action<YKTResultCode, List<VisitorCardInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;
                List<VisitorCardInfo> getCardList = new List<VisitorCardInfo>();
                // Message 0x27 carries the SDID; reply 0x27 carries a visitor row and 0x25 ends
                // the list.
                MessageBag401 msgSnd = new MessageBag401(0x27, 0x20);
                msgSnd.MessageData.Add(sdid);
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    VisitorCardInfo tmpInfo = null;
                    bool isReceiveFinish = true;
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 0x27:
                                if (msgRnd.MessageData.Count >= 4)
                                {
                                    // A visitor row needs four items: SDID as a byte, card number
                                    // via ToString, creation time as a DateTime, and the
                                    // holiday-limit type as a byte.
                                    tmpInfo = new VisitorCardInfo {
                                        SDID = (byte) msgRnd.MessageData[0],
                                        CardNo = msgRnd.MessageData[1].ToString(),
                                        CreateTime = (DateTime) msgRnd.MessageData[2],
                                        UseHolidayLimit = (UseType) ((byte) msgRnd.MessageData[3])
                                    };
                                    isReceiveFinish = false;
                                }
                                break;

                            case 0x25:
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    isReceiveFinish = true;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    if (resultCode == YKTResultCode.OK)
                    {
                        if ((tmpInfo != null) && (index < base.QueryCount))
                        {
                            index++;
                            getCardList.Add(tmpInfo);
                        }
                        // Delivery follows the same rules as Msg0x0004022EHandler, but the list is
                        // not replaced afterwards, so every call passes the same list object.
                        if (isReceiveFinish || (getCardList.Count == base.QueryCount))
                        {
                            resultAction(resultCode, getCardList, isReceiveFinish);
                        }
                    }
                    else
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                    }
                }, 0x7d0, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x00040230Handler(int sdid, Action<YKTResultCode, List<CardInfo>, bool> resultAction)
        {
            if (this.IsConnect == true)
            {
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;
                List<CardInfo> getCardList = new List<CardInfo>();
                // Message ID 40 carries the SDID; the reply IDs 40 and 37 below are the decimal
                // forms of 0x28 and 0x25, so the end marker matches the other card queries.
                MessageBag401 msgSnd = new MessageBag401(40, 0x20);
                msgSnd.MessageData.Add(sdid);
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    CardInfo tmpInfo = null;
                    bool isReceiveFinish = true;
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 40:
                                if (msgRnd.MessageData.Count >= 2)
                                {
                                    // Only SDID and card number are filled; the other CardInfo
                                    // fields keep their defaults.
                                    tmpInfo = new CardInfo {
                                        SDID = (SDIDType) ((byte) msgRnd.MessageData[0]),
                                        CardNo = msgRnd.MessageData[1].ToString()
                                    };
                                    isReceiveFinish = false;
                                }
                                break;

                            case 37:
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    isReceiveFinish = true;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    if (resultCode == YKTResultCode.OK)
                    {
                        if ((tmpInfo != null) && (index < base.QueryCount))
                        {
                            index++;
                            getCardList.Add(tmpInfo);
                        }
                        // Same delivery rules as Msg0x0004022FHandler, including reuse of the same
                        // list object across calls.
                        if (isReceiveFinish || (getCardList.Count == base.QueryCount))
                        {
                            resultAction(resultCode, getCardList, isReceiveFinish);
                        }
                    }
                    else
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                    }
                }, 0x7d0, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        public void Msg0x00040231Handler(Action<YKTResultCode> resultAction)
        {
            MessageBag401 msgSnd;
            if (this.IsConnect == true)
            {
                msgSnd = new MessageBag401(0x5f, 0x20);
                // Message 0x5f has no payload, and the callback always reports OK: the timeout
                // flag and the reply content are not examined.
                this.CmdHandler.SendMessageBag(msgSnd, delegate (Communicator<MessageHead401, MessageBag401> comm, MessageBag401 msgRnd, MessageBag401 msgRst, bool timeout, object data) {
                    resultAction(YKTResultCode.OK);
                }, 0x3e8, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHead401, MessageBag401> e)
        {
            // Handles messages the device pushes on its own; a push whose ID is not in the list
            // below is ignored.
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    case 0x60:
                    case 0x61:
                    case 0x64:
                    case 0x65:
                    case 0x6e:
                    {
                        SwingCardInfo info = null;
                        // The two-item form carries SDID and time but no card number; its State
                        // comes from the message ID, and AccessSign is left unset.
                        if (e.MessageBag.MessageData.Count == 2)
                        {
                            info = new SwingCardInfo();
                            info.SDID = (int) e.MessageBag.MessageData[0];
                            info.CreateDateTime = (DateTime) e.MessageBag.MessageData[1];
                            info.DeviceGuid = base.Device.Identity;
                            info.MonitorType = MonitorType.Device;
                            // IDs 100 and 110 are the decimal forms of 0x64 and 0x6e: 0x64 maps to
                            // State 52, 0x65 to 0x35, and 0x6e to 0x3e, while 0x60 and 0x61 in
                            // this form keep the default State.
                            if (e.MessageBag.Head.MsgID == 100)
                            {
                                info.State = 52;
                            }
                            else if (e.MessageBag.Head.MsgID == 0x65)
                            {
                                info.State = 0x35;
                            }
                            else if (e.MessageBag.Head.MsgID == 110)
                            {
                                info.State = 0x3e;
                            }
                        }
                        // The longer form carries SDID, State, card number and time; it also
                        // replaces any object built above. A three-item push matches neither form,
                        // so info stays null and nothing is raised.
                        if (e.MessageBag.MessageData.Count > 3)
                        {
                            info = new SwingCardInfo();
                            info.SDID = (int) e.MessageBag.MessageData[0];
                            info.State = (int) e.MessageBag.MessageData[1];
                            info.CardNo = (string) e.MessageBag.MessageData[2];
                            info.CreateDateTime = (DateTime) e.MessageBag.MessageData[3];
                            info.DeviceGuid = base.Device.Identity;
                            info.MonitorType = MonitorType.Device;
                            // AccessSign comes from State's range: for example, State 0x35 gives
                            // 1, 0x42 gives 2, and 0x20 gives 0.
                            if ((info.State >= 0x30) && (info.State <= 0x3f))
                            {
                                info.AccessSign = 1;
                            }
                            else if ((info.State >= 0x40) && (info.State <= 0x4f))
                            {
                                info.AccessSign = 2;
                            }
                            else
                            {
                                info.AccessSign = 0;
                            }
                        }
                        if (info != null)
                        {
                            // Each recognised push is queued as a capture task for the device and
                            // then raised as a real-time event; DoorGuid is not set in this
                            // method, so the event carries whatever SwingCardInfo defaults to.
                            CaptureManager.Single.AddCaptureTask(base.Device, info);
                            base.OnDeviceActualTimeState(new SwingCardEventArgs(this, info.DoorGuid, info));
                        }
                        break;
                    }
                }
            }
        }
    }
}
