/*
 * Drives one DK402 device over a serial communicator shared per COM port. Connect must run first:
 * it takes the communicator registered for the device's COM name from DeviceServerManager and
 * stores it in DKComm. Each Msg handler then checks IsConnect and answers DeviceOffline without
 * sending if it is false. Otherwise the handler builds a MessageBag401 whose ID selects the device
 * command, usually addressed to the device's bus address, and passes it to DKComm.SendMessageBag
 * with a reply callback and a timeout. Single-reply handlers report a YKTResultCode and parsed
 * values from the callback. Streaming handlers keep lists and flags in closure variables shared by
 * every reply to one request, and deliver them in batches or when the timeout ends the stream.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.Mellatro.Logic;
using Selnetix.Mellatro.Protocol;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Struct = Selnetix.Mellatro.Struct;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// DK402设备
    /// </summary>
    public class SP_DK402ServerHandler : BaseDeviceServerHandler
    {
        /// <summary>
        /// 一线通TAG
        /// </summary>
        public const int TMP_DK202_DOOR_TAG = 6;
        /// <summary>
        /// 锁操作
        /// </summary>
        private object LockObj = new object();
        /// <summary>
        /// State reports this field. It starts as Offline and is changed only by other code in
        /// the assembly.
        /// </summary>
        internal DeviceState tmpState = DeviceState.Offline;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="device"></param>
        public SP_DK402ServerHandler(MJSerialPortDevice device) : base(device)
        { }
        /// <summary>
        /// 实例化的类型
        /// </summary>
        public override ObjectType DeviceType
        {
            // DeviceType is also the key ServerPort uses for configuration: its integer value goes
            // to DeviceConfig. So whatever this returns decides the listening port as well as how
            // the handler is identified.
            get { return ObjectType.DK402_SP; }
        }
        /// <summary>
        /// 服务器监听端口
        /// </summary>
        public override int ServerPort
        {
            get
            {
                // The lookup runs on every read of ServerPort and is not cached, so a change in
                // DeviceConfig.Single is seen on the next read. The enum is cast to int because
                // GetServerPort is called with the numeric type code.
                return DeviceConfig.Single.GetServerPort((int)this.DeviceType);
            }
        }
        /// <summary>
        /// 设备状态
        /// </summary>
        public override DeviceState State
        {
            get
            {
                return tmpState;
            }
        }
        /// <summary>
        /// 设备是否已经连接上
        /// </summary>
        public override bool IsConnect
        {
            get
            {
                // Both conditions are needed. DKComm is null until Connect finds the communicator
                // for this device's COM port, and the port may be closed later. Each Msg handler
                // tests this property first and reports DeviceOffline instead of sending, so no
                // send is attempted on a null communicator.
                return DKComm != null && DKComm.IsOpen;
            }
        }
        /// <summary>
        /// 一线通通讯对象
        /// </summary>
        public DKSerialPortCommunicator DKComm { get; set; }
        /// <summary>
        /// 连接设备
        /// </summary>
        public override void Connect(Action<bool> resultAction = null)
        {
            // tmpComm is typed object because TryGetValue's out parameter must match the
            // dictionary's value type. The real helper type is recovered by the casts below.
            object tmpComm;
            // Connect opens no port itself; it uses the communicator already registered under this
            // device's COM name in SerialPortCommDic. The cast of Device to MJSerialPortDevice
            // relies on the constructor having received that type. If the COM name is missing,
            // DKComm keeps its previous value and no keep-alive is started.
            if (DeviceServerManager.Single.SerialPortCommDic.TryGetValue((Device as MJSerialPortDevice).COM, out tmpComm))
            {
                //取得设备连接
                DKComm = (tmpComm as DKSPCommunicatorHelper).Comm as DKSerialPortCommunicator;
                // The stored entry is unwrapped twice: it must be a DKSPCommunicatorHelper whose
                // Comm is a DKSerialPortCommunicator. If Comm has another type, the as cast makes
                // DKComm null and isConnect false. The caller then hears false even though the COM
                // entry existed.
                bool isConnect = DKComm != null && DKComm.IsOpen;
                if (resultAction != null)
                {
                    // The caller's callback fires before the DeviceConnect event, so code that
                    // waits on the callback runs ahead of event listeners. The event itself is
                    // raised only for an open port.
                    resultAction(isConnect);
                }
                if (isConnect)
                {
                    this.OnDeviceConnect(new DeviceEventArgs(this));
                }
                // StartKeepAliveTime is called whenever the COM entry exists, whether or not the
                // port turned out to be open. So it also runs after a false result was reported.
                this.StartKeepAliveTime();
            }
            else if (resultAction != null)
            {
                // With no dictionary entry, the only effect is reporting false. If no callback was
                // given, the miss goes unreported and nothing changes.
                resultAction(false);
            }
        }
        /// <summary>
        /// 断开设备连接
        /// </summary>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            // DisConnect never closes or clears DKComm; the communicator obtained from the per-COM
            // dictionary stays as it is. The method only informs the caller, and with a stored but
            // closed communicator it calls nothing.
            if (DKComm != null)
            {
                if (DKComm.IsOpen && resultAction != null)
                {
                    // This line is reached only when DKComm is non-null and open, so the
                    // expression evaluates to false here.
                    resultAction((DKComm == null || !DKComm.IsOpen));
                }
            }
            else if (resultAction != null)
            {
                // If no communicator was ever obtained, the caller receives false.
                resultAction(false);
            }
        }
        /// <summary>
        /// 资源释放
        /// </summary>
        internal override void Dispose()
        {
            // Only the base class cleanup runs. DKComm is neither closed nor set to null, so the
            // communicator obtained in Connect stays in DeviceServerManager's dictionary.
            base.Dispose();
        }
        /// <summary>
        /// 570 下载卡信息
        /// 功能码：0x0002
        /// </summary>
        public void Msg0x00040201Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            // Sends one whole card record as message 32. IsConnect is tested once, before the
            // message is built, and is not checked again inside the callback.
            if (IsConnect)
            {
                var cardInfo = new Struct.CardInfo();
                // AuthorizeParams must be a DKAuthorizeParamsInfo. The as cast gives null for any
                // other type, and the reads of authorParam below would then throw
                // NullReferenceException before anything is sent.
                var authorParam = info.AuthorizeParams as DKAuthorizeParamsInfo;
                cardInfo.SDID = (SDIDType)info.SDID;
                cardInfo.CardNo = info.CardNo;
                // The numeric authorization fields are turned into the protocol enums and a byte
                // by plain explicit casts; no range checks are done here.
                cardInfo.CardType = (CardUserType)authorParam.AuthorizeType;
                cardInfo.UseHolidayLimit = (UseType)authorParam.HolidayLimit;
                cardInfo.PassAuthority = (byte)authorParam.PermissionLimit;
                cardInfo.Password = info.Password;
                // The device's Address is narrowed to a byte for the header. The CardInfo struct
                // goes in as a single data item, so its wire layout is decided by MessageBag401.
                MessageBag401 tmpMsg = new MessageBag401(32, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(cardInfo);
                // Only the timeout flag changes the result: a reply with any message ID is taken
                // as OK, and resultAction runs from each callback invocation.
                YKTResultCode resultCode = YKTResultCode.OK;
                // The callback receives the communicator, the reply bag msgRnd, msgRst, a timeout
                // flag and data. 6500 is the timeout value used by most single-reply handlers in
                // this class.
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }

                    resultAction(resultCode);

                }, 6500);
            }
            else
            {
                // An offline request never reaches the communicator, and the caller gets
                // DeviceOffline at once on its own thread.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 571 删除卡信息
        /// 功能码：0x0020
        /// </summary>
        public void Msg0x00040202Handler(CardAuthorize info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // A full CardInfo is built as in the download handler, but only three of its
                // fields go on the wire.
                var cardInfo = new Struct.CardInfo();
                var authorParam = info.AuthorizeParams as DKAuthorizeParamsInfo;
                cardInfo.SDID = (SDIDType)info.SDID;
                cardInfo.CardNo = info.CardNo;
                cardInfo.CardType = (CardUserType)authorParam.AuthorizeType;
                cardInfo.UseHolidayLimit = (UseType)authorParam.HolidayLimit;
                cardInfo.PassAuthority = (byte)authorParam.PermissionLimit;
                cardInfo.Password = info.Password;
                // Message 41 carries SDID, CardType and CardNo in that order; the holiday limit,
                // authority and password set above are not sent. The reply IDs checked below
                // include 41, the same value as this request ID.
                MessageBag401 tmpMsg = new MessageBag401(41, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(cardInfo.SDID);
                tmpMsg.MessageData.Add(cardInfo.CardType);
                tmpMsg.MessageData.Add(cardInfo.CardNo);
                // This starts as ParamsError, so a reply with an ID other than 41 or 42 is
                // reported as a parameter error.
                YKTResultCode resultCode = YKTResultCode.ParamsError;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Worked case: reply MsgID 41 gives OK and 42 gives NotFoundCard. Any
                        // other ID, such as 47, leaves the initial ParamsError. A timeout skips
                        // the switch and yields Timeout.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 41:
                                resultCode = YKTResultCode.OK;
                                break;
                            case 42:
                                resultCode=YKTResultCode.NotFoundCard;
                                break;
                        }
                    }
                    resultAction(resultCode);

                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }


        /// <summary>
        /// 573 远程开关门
        /// 功能码：0x0004
        /// </summary>
        public void Msg0x00040203Handler(DK402CommInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 43 carries only CardNo1; all other fields of info are ignored.
                MessageBag401 tmpMsg = new MessageBag401(43, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.CardNo1);
                // Starting from ParamsError means that only a recognized reply ID turns the result
                // into OK or NotFoundCard.
                YKTResultCode resultCode = YKTResultCode.ParamsError;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Replies are mapped the same way as for card delete: 41 gives Success, 42
                        // gives NotFoundCard, and anything else stays ParamsError.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 41:
                                resultCode = YKTResultCode.OK;
                                break;
                            case 42:
                                resultCode = YKTResultCode.NotFoundCard;
                                break;
                        }
                    }
                    resultAction(resultCode);

                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 574 查询单个卡信息
        /// 功能码：0x0007
        /// </summary>
        public void Msg0x00040204Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // The result object is created before sending and filled in by the callback. If
                // the reply has fewer than two data items, it is returned with default SDID and
                // Count.
                var tmpInfo = new DK402CommInfo();
                MessageBag401 tmpMsg = new MessageBag401(45, (byte)(Device as MJSerialPortDevice).Address);
                // The request sends SDID, then CardNo1. The reply is read as an SDID and a count,
                // not as card details.
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.CardNo1);

                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            // Both items are unboxed with (int), which works only if each boxed
                            // value is exactly an int. A boxed byte or long would throw
                            // InvalidCastException inside the callback.
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.Count = (int)msgRnd.MessageData[1];
                        }
                    }
                    resultAction(resultCode, tmpInfo);

                }, 6500);
            }
            else
            {
                // The offline path passes null for the info, so callers must null-check the second
                // argument when the code is DeviceOffline.
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 575 硬件初始化
        /// 功能码：0x0008
        /// </summary>
        public void Msg0x00040205Handler(DevBaseInfo info, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 46 sends only the SDID. The reply content is not inspected, and only a
                // timeout changes the OK result.
                MessageBag401 tmpMsg = new MessageBag401(46, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    resultAction(resultCode);

                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 576 查询卡信息
        /// 功能码：0x0009
        /// </summary>
        public void Msg0x00040206Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                // These locals are captured by the callback and live for the whole request, so
                // they hold the stream's state across replies. isReceiveFinish records whether the
                // device has signalled the end; resultList holds the records of the current batch.
                var isReceiveFinish = true;
                DK402CommInfo tmpInfo = null;

                MessageBag401 tmpMsg = new MessageBag401(49, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultList = new List<DK402CommInfo>();
                // This query uses 5000 as its timeout, shorter than the 6500 of the single-reply
                // handlers.
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                        return;
                    }

                    // LockObj is an instance-wide lock, so callbacks that take it are processed
                    // one at a time per handler. The sleeps and the nested send below all happen
                    // while it is held.
                    lock (LockObj)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 48://返回查询成功数据
                                // Message 48 is one record and needs at least four items: int
                                // SDID, int State, string CardNo1 and DateTime StartTime. A
                                // shorter 48 adds nothing and leaves isReceiveFinish as it was.
                                if (msgRnd.MessageData.Count > 3)
                                {
                                    tmpInfo = new DK402CommInfo();
                                    tmpInfo.SDID = (int)msgRnd.MessageData[0];
                                    tmpInfo.State = (int)msgRnd.MessageData[1];
                                    tmpInfo.CardNo1 = (string)msgRnd.MessageData[2];
                                    tmpInfo.StartTime = (DateTime)msgRnd.MessageData[3];
                                    // Clearing the flag keeps the batch open, so records
                                    // accumulate until a 49 arrives or the QueryCount limit is
                                    // reached.
                                    isReceiveFinish = false;
                                    resultList.Add(tmpInfo);
                                }
                                break;
                            case 49://设备的回包接收信号
                                isReceiveFinish = true;
                                break;
                            case 51://主机请求下一包
                                // For message 51 the handler waits 50 ms, then answers with
                                // message 54, which has no data. That answer is sent with a null
                                // callback, so nothing here sees its outcome. The flag is cleared,
                                // so this reply delivers a batch only if resultList is already at
                                // QueryCount.
                                Thread.Sleep(50);
                                MessageBag401 responeMsg = new MessageBag401(54, (byte)(Device as MJSerialPortDevice).Address);
                                DKComm.SendMessageBag(responeMsg, null, 6500);
                                isReceiveFinish = false;
                                break;
                        }

                        // A batch goes out when the device has finished or the list has reached
                        // QueryCount. Example with QueryCount 10: records 1 to 9 are held, and the
                        // 10th triggers delivery with isReceiveFinish false, meaning more may
                        // follow. A later 49 delivers the rest with true.
                        if (isReceiveFinish || resultList.Count == QueryCount)
                        {
                            // The 50 ms pause comes before the caller's callback and is taken
                            // inside the lock, so it also delays any queued replies for this
                            // handler.
                            Thread.Sleep(50);
                            resultAction(resultCode, resultList, isReceiveFinish);
                            // A new list replaces the delivered one, so the caller keeps its batch
                            // unchanged and the next batch starts empty. The closure sees the
                            // reassigned variable on the next reply.
                            resultList = new List<DK402CommInfo>();
                        }
                    }
                }, 5000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }
        /// <summary>
        /// 577 设置指定ID的卡（增加卡）
        /// 功能码：0x0009
        /// </summary>
        public void Msg0x00040207Handler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                var isReceiveFinish = true;


                // Message 50 sends SDID and CardNo1 and expects the same 48/49/51 reply pattern as
                // the card query. Here it is handled without LockObj, without the 50 ms pauses and
                // without QueryCount batching.
                MessageBag401 tmpMsg = new MessageBag401(50, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.CardNo1);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Reply IDs work as follows: 48 adds a record and keeps the stream open;
                        // 49 marks it finished; 51 sends an empty message 54 and keeps it open.
                        // Other IDs change nothing.
                        switch (msgRnd.Head.MsgID)
                        {
                            case 48://返回查询成功数据
                                if (msgRnd.MessageData.Count > 3)
                                {
                                    DK402CommInfo rspInfo = new DK402CommInfo();
                                    rspInfo.SDID = (int)msgRnd.MessageData[0];
                                    rspInfo.State = (int)msgRnd.MessageData[1];
                                    rspInfo.CardNo1 = (string)msgRnd.MessageData[2];
                                    rspInfo.StartTime = (DateTime)msgRnd.MessageData[3];
                                    resultList.Add(rspInfo);
                                    isReceiveFinish = false;
                                }
                                break;
                            case 49://设备的回包接收信号
                                isReceiveFinish = true;
                                break;
                            case 51://主机请求下一包
                                MessageBag401 responeMsg = new MessageBag401(54, (byte)(Device as MJSerialPortDevice).Address);
                                DKComm.SendMessageBag(responeMsg, null, 6500);
                                isReceiveFinish = false;
                                break;
                        }
                    }

                    // resultAction runs on every callback with the same list instance, which only
                    // grows. For example, two records and then a 49 give calls with 1, 2 and 2
                    // items, the last one with true. A timeout reports Timeout with whatever flag
                    // the last reply left.
                    resultAction(resultCode, resultList, isReceiveFinish);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 579 查询指定序号卡的信息
        /// 功能码：0x000A
        /// </summary>
        public void Msg0x00040208Handler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                var isReceiveFinish = true;
                // Message 52 sends SDID with StartTime and EndTime as full DateTime values, unlike
                // the time-segment handlers, which cut them down to hour and minute.
                MessageBag401 tmpMsg = new MessageBag401(52, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.StartTime);
                tmpMsg.MessageData.Add(info.EndTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 48://返回查询成功数据
                                if (msgRnd.MessageData.Count > 3)
                                {
                                    DK402CommInfo rspInfo = new DK402CommInfo();
                                    rspInfo.SDID = (int)msgRnd.MessageData[0];
                                    rspInfo.State = (int)msgRnd.MessageData[1];
                                    rspInfo.CardNo1 = (string)msgRnd.MessageData[2];
                                    rspInfo.StartTime = (DateTime)msgRnd.MessageData[3];
                                    resultList.Add(rspInfo);
                                    isReceiveFinish = false;
                                }
                                break;
                            case 49://设备的回包接收信号
                                isReceiveFinish = true;
                                break;
                            case 51://主机请求下一包
                                MessageBag401 responeMsg = new MessageBag401(54, (byte)(Device as MJSerialPortDevice).Address);
                                DKComm.SendMessageBag(responeMsg, null, 6500);
                                isReceiveFinish = false;
                                break;
                        }
                    }

                    // Reporting matches the 0x00040207 handler: one call per callback and one
                    // growing list for the whole request.
                    resultAction(resultCode, resultList, isReceiveFinish);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 580 事件数量查询
        /// 功能码：0x000B
        /// </summary>
        public void Msg0x00040209Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // tmpCount is shared by all callbacks of this request, so a later reply without
                // data still reports the count from an earlier one.
                var tmpCount = 0;
                MessageBag401 tmpMsg = new MessageBag401(56, (byte)(Device as MJSerialPortDevice).Address);
                // Message 56 carries only StartTime; this request and the next allow 10000 for the
                // reply.
                tmpMsg.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            tmpCount = (int)msgRnd.MessageData[0];
                        }
                    }

                    // A fresh DK402CommInfo carrying only Count is made for each call. A timeout
                    // and an empty first reply both give Count 0; the result code tells them
                    // apart.
                    resultAction(resultCode, new DK402CommInfo { Count = tmpCount });
                }, 10000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }


        /// <summary>
        /// 581 事件数量查询
        /// 功能码：0x000c
        /// </summary>
        public void Msg0x0004020AHandler(Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                var tmpCount = 0;
                // Message 58 has no data items; otherwise it follows the 0x00040209 handler
                // exactly, reading item 0 as an int count.
                MessageBag401 tmpMsg = new MessageBag401(58, (byte)(Device as MJSerialPortDevice).Address);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            tmpCount = (int)msgRnd.MessageData[0];
                        }
                    }

                    resultAction(resultCode, new DK402CommInfo { Count = tmpCount });
                }, 10000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 583 读取时段信息
        /// 功能码：0x0010
        /// </summary>
        public void Msg0x0004020BHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Only hour and minute of the DateTime values are kept; date and seconds are
                // dropped. For example, 08:30:45 becomes TimeSpan 08:30:00.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                MessageBag401 tmpMsg = new MessageBag401(64, (byte)(Device as MJSerialPortDevice).Address);
                // The wire order is SDID, Group, start, end. The reply is parsed in the same
                // order, with the times as TimeSpan at items 2 and 3.
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                tmpMsg.MessageData.Add(startTime);
                tmpMsg.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                            // The returned TimeSpans are placed on a fixed calendar day, so only
                            // Hour and Minute carry meaning. For example, 17:05 comes back as that
                            // day at 17:05:00; seconds in the reply are discarded.
                            resultInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            resultInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 584 读取扩展时段信息
        /// 功能码：0x0012
        /// </summary>
        public void Msg0x0004020CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 65 sends SDID and Group. The reply needs at least two items, both
                // unboxed as int, and no times are read.
                MessageBag401 tmpMsg = new MessageBag401(65, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 585 读取扩展时段信息
        /// 功能码：0x0014
        /// </summary>
        public void Msg0x0004020DHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                MessageBag401 tmpMsg = new MessageBag401(66, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // A timeout ends this stream: the list collected so far is delivered with
                    // resultCode, which this method never changes from OK.
                    if (timeout)
                    {
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        // Each record reply needs four items, laid out as in the single-segment
                        // read: int SDID, int Group, then TimeSpan start and end.
                        if (msgRnd.MessageData.Count > 3)
                        {
                            var tmpInfo = new DK402CommInfo();
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.Group = (int)msgRnd.MessageData[1];
                            tmpInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            tmpInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                            infoList.Add(tmpInfo);
                        }

                        // Delivery tests for exactly 8. Seven records produce no call; the eighth
                        // delivers OK with all eight; a ninth skips this test because the count is
                        // then 9. Together with the timeout call above, a full set of eight is
                        // reported twice.
                        if (infoList.Count == 8)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 5000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 586 写入时段信息
        /// 功能码：0x0011
        /// </summary>
        public void Msg0x0004020EHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Writes one time segment with message 68, using the same hour-and-minute
                // reduction and item order as the read with message 64. The reply is parsed the
                // same way as that read.
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                MessageBag401 tmpMsg = new MessageBag401(68, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                tmpMsg.MessageData.Add(startTime);
                tmpMsg.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                            resultInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            resultInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 587 写入扩展时段信息
        /// 功能码：0x0013
        /// </summary>
        public void Msg0x0004020FHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 69 follows message 65: SDID and Group go out, and SDID and Group are
                // read back.
                MessageBag401 tmpMsg = new MessageBag401(69, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }


        /// <summary>
        /// 588 写入扩展时段信息
        /// 功能码：0x0013
        /// </summary>
        public void Msg0x00040210Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Message 70 reads a set of segments by the same rule as message 66. It delivers
                // on exactly the eighth record, and on timeout whatever was collected is reported
                // as OK.
                MessageBag401 tmpMsg = new MessageBag401(70, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            var tmpInfo = new DK402CommInfo();
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.Group = (int)msgRnd.MessageData[1];
                            tmpInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            tmpInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                            infoList.Add(tmpInfo);
                        }

                        if (infoList.Count == 8)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 5000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 589 读取详细时段信息
        /// 功能码：0x0015
        /// </summary>
        public void Msg0x00040211Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 71 adds OpenDoorMode between SDID and Group. The request therefore has
                // five items, the reply must have at least five, and the times move to items 3 and
                // 4.
                MessageBag401 tmpMsg = new MessageBag401(71, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.OpenDoorMode);
                tmpMsg.MessageData.Add(info.Group);
                tmpMsg.MessageData.Add(startTime);
                tmpMsg.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 4)
                        {
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[3];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[4];
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.OpenDoorMode = (int)msgRnd.MessageData[1];
                            resultInfo.Group = (int)msgRnd.MessageData[2];
                            resultInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            resultInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 590 读取详细时段信息
        /// 功能码：0x0017
        /// </summary>
        public void Msg0x00040212Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 72 sends SDID and Group and reads back only those two ints.
                MessageBag401 tmpMsg = new MessageBag401(72, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 591 读取详细时段信息
        /// 功能码：0x0016
        /// </summary>
        public void Msg0x00040213Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Message 73 collects detailed segments. The callback only appends, and the short
                // 1000 timeout is what ends the request.
                MessageBag401 tmpMsg = new MessageBag401(73, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        // This query ends only by timeout, after 1000 ms of silence. If any
                        // entries arrived the result is Success; an empty list is reported as
                        // NotFoundCard.
                        resultCode = infoList.Count > 0 ? YKTResultCode.OK : YKTResultCode.NotFoundCard;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        // Records use the five-item layout of message 71: int SDID, int
                        // OpenDoorMode, int Group, then TimeSpan start and end. Shorter replies
                        // are skipped.
                        if (msgRnd.MessageData.Count > 4)
                        {
                            var tmpInfo = new DK402CommInfo();
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[3];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[4];
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.OpenDoorMode = (int)msgRnd.MessageData[1];
                            tmpInfo.Group = (int)msgRnd.MessageData[2];
                            tmpInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            tmpInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                            infoList.Add(tmpInfo);
                        }
                    }
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 592 写入详细时段信息
        /// 功能码：0x0019
        /// </summary>
        public void Msg0x00040214Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                TimeSpan startTime = new TimeSpan(info.StartTime.Hour, info.StartTime.Minute, 0);
                TimeSpan endTime = new TimeSpan(info.EndTime.Hour, info.EndTime.Minute, 0);
                // Message 87 writes a segment with the four-item layout SDID, Group, start, end.
                // OpenDoorMode is not sent, although the read with message 71 includes it.
                MessageBag401 tmpMsg = new MessageBag401(87, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                tmpMsg.MessageData.Add(startTime);
                tmpMsg.MessageData.Add(endTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                            resultInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            resultInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 593 写入详细时段信息
        /// 功能码：0x0019
        /// </summary>
        public void Msg0x00040215Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 88 sends SDID and Group and reads back only those two ints.
                MessageBag401 tmpMsg = new MessageBag401(88, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 595 读取详细时段信息
        /// 功能码：0x0018
        /// </summary>
        public void Msg0x00040217Handler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Message 89 reads segments in the four-item layout, with a 5000 timeout.
                MessageBag401 tmpMsg = new MessageBag401(89, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        // The timeout closes the stream. A non-empty list gives Success, an empty
                        // one gives NotFoundCard.
                        resultCode = infoList.Count > 0 ? YKTResultCode.OK : YKTResultCode.NotFoundCard;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            var tmpInfo = new DK402CommInfo();
                            TimeSpan tmpStartTime = (TimeSpan)msgRnd.MessageData[2];
                            TimeSpan tmpEndTime = (TimeSpan)msgRnd.MessageData[3];
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.Group = (int)msgRnd.MessageData[1];
                            tmpInfo.StartTime = new DateTime(1990, 1, 1, tmpStartTime.Hours, tmpStartTime.Minutes, 0);
                            tmpInfo.EndTime = new DateTime(1990, 1, 1, tmpEndTime.Hours, tmpEndTime.Minutes, 0);
                            infoList.Add(tmpInfo);
                        }

                        // Once at least one record is held, every non-timeout reply delivers OK
                        // with the whole list, even a reply that added nothing. For example, three
                        // records give calls with 1, 2 and 3 items, all the same list instance;
                        // the timeout then adds a final call with all three.
                        if (infoList.Count > 0)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 5000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 596 读取身份验证方式
        /// 功能码：0x001A
        /// </summary>
        public void Msg0x00040218Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 91 sends SDID, Group, CardNo1 and CardNo2. The reply must carry all
                // four, with the card numbers unboxed as strings.
                MessageBag401 tmpMsg = new MessageBag401(91, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                tmpMsg.MessageData.Add(info.CardNo1);
                tmpMsg.MessageData.Add(info.CardNo2);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                            resultInfo.CardNo1 = (string)msgRnd.MessageData[2];
                            resultInfo.CardNo2 = (string)msgRnd.MessageData[3];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 597 写入身份验证方式
        /// 功能码：0x0015
        /// </summary>
        public void Msg0x00040219Handler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 92 sends only SDID and Group and reads back the same two ints.
                MessageBag401 tmpMsg = new MessageBag401(92, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.Group);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.Group = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 599 读取详细时段信息
        /// 功能码：0x001C
        /// </summary>
        public void Msg0x0004021AHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Message 93 collects four-item records of SDID, Group and two card numbers. It
                // reports like message 89, but with a 1500 timeout.
                MessageBag401 tmpMsg = new MessageBag401(93, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        // Ends on 1500 ms of silence. An empty result is reported as
                        // NotFoundCard.
                        resultCode = infoList.Count > 0 ? YKTResultCode.OK : YKTResultCode.NotFoundCard;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            var tmpInfo = new DK402CommInfo();
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.Group = (int)msgRnd.MessageData[1];
                            tmpInfo.CardNo1 = (string)msgRnd.MessageData[2];
                            tmpInfo.CardNo2 = (string)msgRnd.MessageData[3];
                            infoList.Add(tmpInfo);
                        }

                        // As with message 89: after the first record, each reply delivers the
                        // growing list, and the timeout adds one more call.
                        if (infoList.Count > 0)
                        {
                            resultAction(YKTResultCode.OK, infoList);
                        }
                    }
                }, 1500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 597 读取详细时段信息
        /// 功能码：0x001B
        /// </summary>
        public void Msg0x0004021BHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 74 sends SDID and State and reads both back as ints.
                MessageBag401 tmpMsg = new MessageBag401(74, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.State);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.State = (int)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 598 读取详细时段信息
        /// 功能码：0x001D
        /// </summary>
        public void Msg0x0004021CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 76 sends the full StartTime DateTime, not cut down to hour and minute,
                // and reads it back at item 1, unboxed as DateTime.
                MessageBag401 tmpMsg = new MessageBag401(76, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.StartTime = (DateTime)msgRnd.MessageData[1];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 599 读取详细时段信息
        /// 功能码：0x001E
        /// </summary>
        public void Msg0x0004021DHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 77 sends the same two items as message 76. The reply must have two
                // items, but only SDID is copied back.
                MessageBag401 tmpMsg = new MessageBag401(77, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.StartTime);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 600 读取详细时段信息
        /// 功能码：0x001E
        /// </summary>
        public void Msg0x0004021EHandler(DevBaseInfo info, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            if (IsConnect)
            {
                // Message 78 gathers two-item records, int SDID and DateTime StartTime, and
                // reports them only when the timeout ends the request.
                MessageBag401 tmpMsg = new MessageBag401(78, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var infoList = new List<DK402CommInfo>();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        // Entries are collected silently and reported once, when the 1500 ms
                        // timeout closes the stream. An empty list gives NotFoundCard.
                        resultCode = infoList.Count > 0 ? YKTResultCode.OK : YKTResultCode.NotFoundCard;
                        resultAction(resultCode, infoList);
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            var tmpInfo = new DK402CommInfo();
                            tmpInfo.SDID = (int)msgRnd.MessageData[0];
                            tmpInfo.StartTime = (DateTime)msgRnd.MessageData[1];
                            infoList.Add(tmpInfo);
                        }
                    }
                }, 1500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 601 读取详细时段信息
        /// 功能码：0x0020
        /// </summary>
        public void Msg0x0004021FHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 79 sends SDID and the WeekendList object as one data item; how the list
                // is encoded is left to MessageBag401.
                MessageBag401 tmpMsg = new MessageBag401(79, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.WeekendList);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402CommInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            var resultInt = new List<int>();
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            // Item 1 must be a List<byte>. Each byte is widened to an int, so
                            // bytes 1, 6, 7 become ints 1, 6, 7 and the result matches the type of
                            // WeekendList.
                            var tmpInt = msgRnd.MessageData[1] as List<byte>;
                            tmpInt.ForEach(c => resultInt.Add(Convert.ToInt32(c)));
                            resultInfo.WeekendList = resultInt;
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 602 参数配置:开关门
        /// 功能码：0x0021
        /// </summary>
        public void Msg0x00040220Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 81 sends SDID, OpenDoorSecond and AlarmSecond. In the reply, the two
                // durations must be boxed bytes, because (byte) unboxing fails for any other boxed
                // type.
                MessageBag401 tmpMsg = new MessageBag401(81, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.OpenDoorSecond);
                tmpMsg.MessageData.Add(info.AlarmSecond);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 2)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.OpenDoorSecond = (byte)msgRnd.MessageData[1];
                            resultInfo.AlarmSecond = (byte)msgRnd.MessageData[2];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 603 参数配置:操作模式
        /// 功能码：0x0021
        /// </summary>
        public void Msg0x00040221Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 82 sends six bool flags after SDID in a fixed order. The reply needs
                // seven items and is unboxed in that same order, so reordering either side shifts
                // every flag.
                MessageBag401 tmpMsg = new MessageBag401(82, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.DoorStateMonitor);
                tmpMsg.MessageData.Add(info.KeyBoard);
                tmpMsg.MessageData.Add(info.PreventSneak);
                tmpMsg.MessageData.Add(info.PreventShadow);
                tmpMsg.MessageData.Add(info.InvalidCardAlarm);
                tmpMsg.MessageData.Add(info.ErrorPwdAlarm);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 6)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.DoorStateMonitor = (bool)msgRnd.MessageData[1];
                            resultInfo.KeyBoard = (bool)msgRnd.MessageData[2];
                            resultInfo.PreventSneak = (bool)msgRnd.MessageData[3];
                            resultInfo.PreventShadow = (bool)msgRnd.MessageData[4];
                            resultInfo.InvalidCardAlarm = (bool)msgRnd.MessageData[5];
                            resultInfo.ErrorPwdAlarm = (bool)msgRnd.MessageData[6];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 604 参数配置:数据存储
        /// 功能码：0x0023
        /// </summary>
        public void Msg0x00040222Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 83 sends SDID and three bool storage flags and reads them back in the
                // same order.
                MessageBag401 tmpMsg = new MessageBag401(83, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.SaveKeyOpenDoorRecord);
                tmpMsg.MessageData.Add(info.SavePwdOpenDoorRecord);
                tmpMsg.MessageData.Add(info.SaveAlarmRecord);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 3)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            resultInfo.SaveKeyOpenDoorRecord = (bool)msgRnd.MessageData[1];
                            resultInfo.SavePwdOpenDoorRecord = (bool)msgRnd.MessageData[2];
                            resultInfo.SaveAlarmRecord = (bool)msgRnd.MessageData[3];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 605 参数配置:数据存储
        /// 功能码：0x0026
        /// </summary>
        public void Msg0x00040223Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 84 carries only OutputSignal, with no SDID, and reads item 0 back as an
                // int.
                MessageBag401 tmpMsg = new MessageBag401(84, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.OutputSignal);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            resultInfo.OutputSignal = (int)msgRnd.MessageData[0];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 606 参数配置:语音模式
        /// 功能码：0x0024
        /// </summary>
        public void Msg0x00040224Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBag401 tmpMsg = new MessageBag401(85, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SpeedMode);
                // Second is turned into a byte through its text form, so it must be 0 to 255. For
                // example, 5 becomes the text 5 and then byte 5, while 300 makes byte.Parse throw
                // OverflowException before the message is sent.
                tmpMsg.MessageData.Add(byte.Parse(info.Second.ToString()));
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SpeedMode = (int)msgRnd.MessageData[0];
                            // The reverse conversion parses the reply item's text as an int, so it
                            // works whatever numeric type the item is boxed as.
                            resultInfo.Second = int.Parse(msgRnd.MessageData[1].ToString());
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 607 修改密码
        /// 功能码：0x002A
        /// </summary>
        public void Msg0x00040225Handler(DK402SysInfo info, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 90 sends SDID and NewPasswod; the reply is read back into a fresh
                // DK402SysInfo.
                MessageBag401 tmpMsg = new MessageBag401(90, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.NewPasswod);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DK402SysInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 1)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                            uint tmpId;
                            // The reply value is parsed from its text as a uint. For example,
                            // 123456 becomes 123456u, while text such as -1 fails to parse and
                            // NewPasswod keeps its default.
                            if (uint.TryParse(msgRnd.MessageData[1].ToString(), out tmpId))
                            {
                                resultInfo.NewPasswod = tmpId;
                            }
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 608 新增一条数据
        /// 功能码：0x0074
        /// </summary>
        public void Msg0x00040226Handler(DevBaseInfo info, Action<YKTResultCode, DevBaseInfo> resultAction)
        {
            if (IsConnect)
            {
                // Message 116 sends only SDID; the reply needs one item, which is read back as an
                // int SDID.
                MessageBag401 tmpMsg = new MessageBag401(116, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                YKTResultCode resultCode = YKTResultCode.OK;
                var resultInfo = new DevBaseInfo();
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            resultInfo.SDID = (int)msgRnd.MessageData[0];
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 609 远程开门
        /// 功能码：0x0078
        /// </summary>
        public void Msg0x00040227Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 120 carries no data. Any reply counts as OK; only a timeout changes the
                // result.
                MessageBag401 tmpMsg = new MessageBag401(120, (byte)(Device as MJSerialPortDevice).Address);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }

                    resultAction(resultCode);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 610 远程关门
        /// 功能码：0x0079
        /// </summary>
        public void Msg0x00040228Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 121 carries no data and is reported the same way as message 120.
                MessageBag401 tmpMsg = new MessageBag401(121, (byte)(Device as MJSerialPortDevice).Address);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }

                    resultAction(resultCode);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 611 设置输出信号
        /// 功能码：0x007A
        /// </summary>
        public void Msg0x00040229Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 122 carries no data and is reported like messages 120 and 121.
                MessageBag401 tmpMsg = new MessageBag401(122, (byte)(Device as MJSerialPortDevice).Address);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }

                    resultAction(resultCode);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 612 设置语音
        /// 功能码：0x007A
        /// </summary>
        public void Msg0x0004022AHandler(DK402SysInfo info, Action<YKTResultCode, string> resultAction)
        {
            if (IsConnect)
            {
                var tmpInfo = string.Empty;
                // Message 122 is sent with SignalNum as its only item. The reply's item 0 is read
                // as a string, and tmpInfo stays empty on timeout or when the reply has no items.
                MessageBag401 tmpMsg = new MessageBag401(122, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SignalNum);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            tmpInfo = (string)msgRnd.MessageData[0];
                        }
                    }

                    resultAction(resultCode, tmpInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 614 设置日期时间
        /// 功能码：0x0011
        /// </summary>
        public void Msg0x0004022CHandler(DK402CommInfo info, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                var resultInfo = new DK402CommInfo();
                // The time is wrapped in a DateTimeInfo and sent as message 17. The reply's item 0
                // must be a DateTimeInfo, whose DTime is copied into StartTime.
                DateTimeInfo tmpInfo = new DateTimeInfo();
                tmpInfo.DTime = info.StartTime;
                MessageBag401 tmpMsg = new MessageBag401(17, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(tmpInfo);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            DateTimeInfo rspInfo = (DateTimeInfo)msgRnd.MessageData[0];
                            resultInfo.StartTime = rspInfo.DTime;
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 615 查询日期时间
        /// 功能码：0x0018
        /// </summary>
        public void Msg0x0004022DHandler(Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (IsConnect)
            {
                var resultInfo = new DK402CommInfo();
                // Message 24 has no data; its reply is parsed like the reply to message 17.
                MessageBag401 tmpMsg = new MessageBag401(24, (byte)(Device as MJSerialPortDevice).Address);
                YKTResultCode resultCode = YKTResultCode.OK;
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            DateTimeInfo rspInfo = (DateTimeInfo)msgRnd.MessageData[0];
                            resultInfo.StartTime = rspInfo.DTime;
                        }
                    }

                    resultAction(resultCode, resultInfo);
                }, 6500);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 616 查询当前设三卡令牌中的人员的卡列表
        /// 功能码：0x0022
        /// </summary>
        public void Msg0x0004022EHandler(DK402CommInfo info, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                // index counts records accepted over the whole request and is not reset when
                // getCardList is replaced. So at most QueryCount records are ever added, and later
                // records are dropped even in later batches.
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;
                var getCardList = new List<DK402CommInfo>();
                MessageBag401 tmpMsg = new MessageBag401(35, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(info.SDID);
                tmpMsg.MessageData.Add(info.CardType);
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // These locals are fresh for each callback, so isReceiveFinish starts at true.
                    // A reply with an ID not handled below, or one too short for its case, is
                    // therefore treated as the end and delivers the current batch.
                    DK402CommInfo tmpCardInfo = null;
                    bool isReceiveFinish = true;
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 34://三卡令牌内保存的卡信息
                                // Every record type here unboxes SDID as a byte and reads the card
                                // number through ToString, so any boxed type works for the card
                                // number. The password is unboxed as uint.
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpCardInfo = new DK402CommInfo();
                                    tmpCardInfo.SDID = (byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpCardInfo.Password = (uint)msgRnd.MessageData[2];
                                    isReceiveFinish = false;
                                }
                                break;
                            case 35:
                                // Replies 35 and 36 are handled alike. Beyond the first three
                                // items, they read HolidayTypeLimit as int from item 3 and
                                // AuthorityLimit as byte from item 4.
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpCardInfo = new DK402CommInfo();
                                    tmpCardInfo.SDID = (byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpCardInfo.Password = (uint)msgRnd.MessageData[2];
                                    tmpCardInfo.HolidayTypeLimit = (int)msgRnd.MessageData[3];
                                    tmpCardInfo.AuthorityLimit = (byte)msgRnd.MessageData[4];
                                    isReceiveFinish = false;
                                }
                                break;
                            case 36:
                                if (msgRnd.MessageData.Count >= 3)
                                {
                                    tmpCardInfo = new DK402CommInfo();
                                    tmpCardInfo.SDID = (byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    tmpCardInfo.Password = (uint)msgRnd.MessageData[2];
                                    tmpCardInfo.HolidayTypeLimit = (int)msgRnd.MessageData[3];
                                    tmpCardInfo.AuthorityLimit = (byte)msgRnd.MessageData[4];
                                    isReceiveFinish = false;
                                }
                                break;
                            case 38:
                                // Reply 38 needs only SDID and card number; Password and the
                                // limits stay at their defaults.
                                if (msgRnd.MessageData.Count >= 2)
                                {
                                    tmpCardInfo = new DK402CommInfo();
                                    tmpCardInfo.SDID = (byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo1 = msgRnd.MessageData[1].ToString();
                                    isReceiveFinish = false;
                                }
                                break;
                            case 37://三卡令牌返回已读完保存在三卡令牌中的卡
                                // Reply 37 ends the stream; its text item is read but not used
                                // further.
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    var tmpMessage = (string)msgRnd.MessageData[0];
                                    isReceiveFinish = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // resultCode can leave OK only through a timeout. That call delivers the
                    // current batch with the flag as computed in this callback, which is true
                    // because a timeout skips the switch.
                    if (resultCode != YKTResultCode.OK)
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                        return;
                    }

                    if (tmpCardInfo != null)
                    {
                        if (index < QueryCount)
                        {
                            index++;
                            getCardList.Add(tmpCardInfo);
                        }
                    }

                    // Example with QueryCount 5: four 34 records are held, and the fifth triggers
                    // delivery with false. A following 37 delivers the new, empty list with true.
                    if (isReceiveFinish || getCardList.Count == QueryCount)
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                        // Replacing the list keeps the delivered batch intact for the caller.
                        getCardList = new List<DK402CommInfo>();
                    }

                }, 2000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 617 查询指定设备的访客卡列表
        /// 功能码：0x0026
        /// </summary>
        public void Msg0x0004022FHandler(int sdid, Action<YKTResultCode, List<VisitorCardInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                // Stream handling is the same as for message 35, here for visitor cards, with
                // index again capping the total number of records at QueryCount.
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;

                var getCardList = new List<VisitorCardInfo>();
                MessageBag401 tmpMsg = new MessageBag401(39, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(sdid);
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    VisitorCardInfo tmpCardInfo = null;
                    bool isReceiveFinish = true;
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            case 39:
                                if (msgRnd.MessageData.Count >= 4)
                                {
                                    tmpCardInfo = new VisitorCardInfo();
                                    tmpCardInfo.SDID = (byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo = msgRnd.MessageData[1].ToString();
                                    tmpCardInfo.CreateTime = (DateTime)msgRnd.MessageData[2];
                                    // The holiday flag must arrive boxed as a byte. It is unboxed,
                                    // widened to int and then cast to UseType.
                                    tmpCardInfo.UseHolidayLimit = (UseType)(int)(byte)msgRnd.MessageData[3];
                                    isReceiveFinish = false;
                                }
                                break;
                            case 37:
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    // As in the other card-list queries, reply 37 closes the
                                    // stream; its text is read but not used.
                                    var tmpMessage = (string)msgRnd.MessageData[0];
                                    isReceiveFinish = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    if (resultCode != YKTResultCode.OK)
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                        return;
                    }

                    if (tmpCardInfo != null)
                    {
                        if (index < QueryCount)
                        {
                            index++;
                            getCardList.Add(tmpCardInfo);
                        }
                    }

                    // Here getCardList is not replaced after delivery. Once it holds QueryCount
                    // entries, every later callback delivers that same list again, and the final
                    // 37 reports it as well.
                    if (isReceiveFinish || getCardList.Count == QueryCount)
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                    }

                }, 2000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 618 查询指定设备三卡令牌内保存的卡列表
        /// 功能码：0x0028
        /// </summary>
        public void Msg0x00040230Handler(int sdid, Action<YKTResultCode, List<Struct.CardInfo>, bool> resultAction)
        {
            if (IsConnect)
            {
                int index = 0;
                YKTResultCode resultCode = YKTResultCode.OK;

                var getCardList = new List<Struct.CardInfo>();
                // Message 40 queries stored card numbers. Each 40 reply needs SDID and card
                // number, with SDID unboxed as byte and converted to SDIDType.
                MessageBag401 tmpMsg = new MessageBag401(40, (byte)(Device as MJSerialPortDevice).Address);
                tmpMsg.MessageData.Add(sdid);
                this.DKComm.SendMessageBag(tmpMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    Struct.CardInfo tmpCardInfo = null;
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
                                    tmpCardInfo = new Struct.CardInfo();
                                    tmpCardInfo.SDID = (Struct.SDIDType)(byte)msgRnd.MessageData[0];
                                    tmpCardInfo.CardNo = msgRnd.MessageData[1].ToString();
                                    isReceiveFinish = false;
                                }
                                break;
                            case 37:
                                if (msgRnd.MessageData.Count >= 1)
                                {
                                    var tmpMessage = (string)msgRnd.MessageData[0];
                                    isReceiveFinish = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    if (resultCode != YKTResultCode.OK)
                    {
                        resultAction(resultCode, getCardList, isReceiveFinish);
                        return;
                    }

                    if (tmpCardInfo != null)
                    {
                        if (index < QueryCount)
                        {
                            index++;
                            getCardList.Add(tmpCardInfo);
                        }
                    }

                    if (isReceiveFinish || getCardList.Count == QueryCount)
                    {
                        // As in the visitor query, the same list instance is kept after delivery,
                        // so each delivery includes all earlier records.
                        resultAction(resultCode, getCardList, isReceiveFinish);
                    }

                }, 2000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, false);
            }
        }

        /// <summary>
        /// 619 删除所有卡信息
        /// 功能码：0x0014
        /// </summary>
        public void Msg0x00040231Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Message 95 is addressed with the constant 32, not the device's Address, and
                // carries no data.
                MessageBag401 reqMsg = new MessageBag401(95, (byte)32);
                this.DKComm.SendMessageBag(reqMsg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // Every callback, timeout included, reports OK, so the caller only learns that
                    // the wait ended. The 1000 timeout bounds that wait.
                    resultAction(YKTResultCode.OK);
                }, 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}
