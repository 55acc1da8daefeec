/*
 * Drives a U20C card reader over a serial port, through either a shared communicator looked up by
 * COM number in DeviceServerManager or a communicator that TestPort creates itself. Connect
 * borrows the shared communicator, and DisConnect either releases that borrowed one or closes a
 * communicator of its own. Each Msg handler builds a MessageBagU20C with a request ID and payload,
 * sends it with a timeout, turns the reply into a YKTResultCode through CheckProcessErrorCode and
 * passes the first reply data item to the caller's callback. Unsolicited 0x63 messages from a
 * communicator created by TestPort become ReadCardNotify events. Connect or TestPort must set the
 * communicator first; until then every handler reports SerialPortOpenError straight away without
 * sending.
 */
using Selnetix.Communication;
using Selnetix.Communication.SerialPorts;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.U20C.Protocol;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Per-reader handler whose connection state is the held m_U20CComm; all request methods go
    /// through that one communicator and check IsConnect first.
    /// </summary>
    public class SP_U20CServerHandler : BaseDeviceServerHandler
    {
        const int MIN_WORK = 2;
        const int MAX_WORK = 15;

        //device info
        /// <summary>
        /// 读卡器串口号
        /// </summary>
        public int COMPort { get; private set; }

        //打开端口我要计算心跳包时间,计算读卡器有没工作
        public override ObjectType DeviceType { get { return ObjectType.U20C; } }

        /// <summary>
        /// Looked up from DeviceConfig by the numeric value of DeviceType (ObjectType.U20C), so the
        /// result depends on the type and not on this instance's COM port.
        /// </summary>
        public override int ServerPort { get { return DeviceConfig.Single.GetServerPort((int)this.DeviceType); } }

        /// <summary>
        /// Backing value returned by State; internal so code elsewhere in the assembly can set it.
        /// </summary>
        internal DeviceState tmpState = DeviceState.Unknown;
        public override DeviceState State { get { return tmpState; } }
        private Selnetix.U20C.Protocol.U20CSerialPortCommunicator m_U20CComm;
        /// <summary>
        /// Needs both a communicator and an open port; every Msg handler and TestPort's heartbeat
        /// step test this before anything is sent.
        /// </summary>
        public override bool IsConnect { get { return m_U20CComm != null && m_U20CComm.IsOpen; } }
        private object LockObj = new object();

        /// <summary>
        /// Setting this swaps the communicator without subscribing MessageBagReceived, so card
        /// events from a communicator set here do not reach ReadCardNotify.
        /// </summary>
        public U20C.Protocol.U20CSerialPortCommunicator U20CComm { get { return m_U20CComm; } set { m_U20CComm = value; } }

        public string Password { get; set; }
        public bool PreventCopy { get; set; }
        public int CurrentWorkSection { get; private set; }

        /// <summary>
        /// Shared helper taken from DeviceServerManager by Connect; DisConnect compares its Comm
        /// with m_U20CComm by reference to tell a borrowed communicator from one this handler owns.
        /// </summary>
        public U20CSPCommunicatorHelper CurrentComm { get; private set; }

        /// <summary>
        /// Builds PortName as "COM" plus the number, for example device.COM = 3 gives "COM3", and
        /// keeps the number in COMPort, which Connect uses as the dictionary key.
        /// </summary>
        public SP_U20CServerHandler(MJSerialPortDevice device)
            : base(device)
        {
            this.PortName = string.Format("COM{0}", device.COM);
            this.COMPort = device.COM;
        }

        /// <summary>
        /// With no device, COMPort stays 0, so Connect looks up key 0; TestPort sets PortName
        /// itself and does not need the device.
        /// </summary>
        public SP_U20CServerHandler() : base(null)
        { }

        /// <summary>
        /// 连接设置信息中的读卡器串口
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Connect(Action<bool> resultAction = null)
        {
            object comm;
            // The dictionary holds values as object keyed by COM number; the value is cast with as
            // to U20CSPCommunicatorHelper and its Comm to the U20C communicator type.
            if (DeviceServerManager.Single.SerialPortCommDic.TryGetValue(this.COMPort, out comm))
            {
                this.U20CComm = (comm as U20CSPCommunicatorHelper).Comm as Selnetix.U20C.Protocol.U20CSerialPortCommunicator;
                CurrentComm = comm as U20CSPCommunicatorHelper;
                // The callback gets the open state of the shared port, OnDeviceConnect fires only
                // when it is open, and StartKeepAliveTime is called in both cases once an entry
                // exists.
                var isOpen = (m_U20CComm != null && m_U20CComm.IsOpen);
                if (resultAction != null) { resultAction(isOpen); }
                if (isOpen) 
                { 
                    this.OnDeviceConnect(new DeviceEventArgs(this)); 
                }

                StartKeepAliveTime();
            }
            else
            {
                // With no shared entry for COMPort, no fields change, no event fires and
                // StartKeepAliveTime is not called.
                if (resultAction != null) { resultAction(false); }
            }
        }

        public override void DisConnect(Action<bool> resultAction = null)
        {
            // When a communicator of this handler's own exists but is already closed, resultAction
            // is not called. It is called with false only when there is no communicator at all.
            // A communicator shared through the manager is left open and only released here.
            if (m_U20CComm != null)
            {
                if (CurrentComm != null && ReferenceEquals(CurrentComm.Comm, m_U20CComm))
                {
                    m_U20CComm = null;
                    CurrentComm = null;
                    if (resultAction != null) { resultAction(true); }
                }
                else if (m_U20CComm.IsOpen)
                {
                    m_U20CComm.CloseSerialPort();
                    // Reports true when the port is no longer open after CloseSerialPort, and
                    // false if it still reports open.
                    if (resultAction != null) { resultAction(!(m_U20CComm != null && m_U20CComm.IsOpen)); }
                }

            }
            else if (resultAction != null) { resultAction(false); }
        }

        /// <summary>
        /// Only defers to the base class; m_U20CComm is neither closed nor released here.
        /// </summary>
        internal override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Creates a communicator on the first call and subscribes MessageBagReceived only then, so
        /// repeated tests on other ports just rename the same communicator and the handler stays
        /// subscribed once. After the port opens, the heartbeat's result becomes the test result.
        /// </summary>
        public void TestPort(string portName, Action<YKTResultCode> resultAction)
        {
            if (m_U20CComm == null)
            {
                m_U20CComm = new U20CSerialPortCommunicator(portName);
                m_U20CComm.MessageBagReceived += U20CComm_MessageBagReceived;
            }
            else { m_U20CComm.SetPortName (portName); }

            if (m_U20CComm != null)
            {
                this.PortName = portName;
                try
                {
                    string err = string.Empty;
                    if (m_U20CComm == null)
                    {
                        m_U20CComm = new U20CSerialPortCommunicator(this.PortName);
                    }
                    else { m_U20CComm.SetPortName(this.PortName); }

                    // A non-empty error text means the open failed. The result then is
                    // SerialPortOpenError and no heartbeat is sent.
                    m_U20CComm.OpenSerialPort(out err);
                    // OpenSerialPort reports failure through the out text rather than by throwing,
                    // so the text is checked before IsConnect.
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        Log.WriteLog(string.Format("打开串口失败 串口号：{0} 原因：{1}", this.PortName, err), LogLevel.Error);
                        resultAction( YKTResultCode.SerialPortOpenError);
                    }
                    else
                    {
                        // Even with no error text the port may not report open; in that case the
                        // communicator is closed and SerialPortOpenError is reported without a
                        // heartbeat.
                        if (IsConnect)
                        {
                            Action<YKTResultCode> action = (resultCode)=>
                                {
                                    resultAction(resultCode);

                                };
                            // The test passes only if the reader answers the heartbeat, so a port
                            // that opens but has no reader replying within the heartbeat's 3000
                            // timeout gives Timeout.
                            this.Msg0x000U20C00AHandler(action);
                        }
                        else
                        {
                            m_U20CComm.Close();
                            resultAction(YKTResultCode.SerialPortOpenError);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions thrown while opening or sending are logged with the port name and
                    // message.
                    Log.WriteLog(string.Format("打开串口异常 串口号：{0} 原因：{1}", this.PortName, ex.Message), LogLevel.Error);
                }
            }
            else
            {
                resultAction(YKTResultCode.Exception);
            }
        }

        /// <summary>
        /// Maps a reply to a device result: a null reply means Timeout, a 0x61 reply with data
        /// gives its first item as ResultCode_U20C, and anything else, including 0x61 with no data,
        /// counts as OK.
        /// </summary>
        public ResultCode_U20C CheckProcessErrorCode(MessageBagU20C msgBag)
        {
            if (msgBag != null)
            {
                // The (byte) cast keeps only the low 8 bits of MsgID for the comparison.
                if ((byte)msgBag.Head.MsgID == 0x61 && msgBag.MessageData.Count > 0)
                {
                    // The first data item is cast straight to the enum, so it must be boxed as
                    // ResultCode_U20C or its underlying type for the cast to succeed.
                    ResultCode_U20C errorCode = (ResultCode_U20C)msgBag.MessageData[0];
                    return errorCode;
                }
                else { return ResultCode_U20C.OK; }
            }
            else { return ResultCode_U20C.Timeout; }
        }

        /// <summary>
        /// 0x000001  写参数
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C001Handler(byte[] pwd, Action<YKTResultCode, uint> resultAction)
        {
            // Sends request RST_U20C_0x00000020 with the password as its only payload and a 6500
            // timeout.
            if (this.IsConnect)
            {
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000020);
                msgBag.MessageData.Add(pwd);
                YKTResultCode resultCode = YKTResultCode.OK;
                // Of the callback's arguments only the timeout flag and the reply msgRnd are read.
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // A device error from a 0x61 reply is converted here; only an OK result
                        // lets the reply's data be read.
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // Unboxing with (uint) needs the first item to be a boxed uint; on
                                // timeout, error or an empty reply cardNo stays 0.
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000002 查参数
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C002Handler(byte[] pwd, Action<YKTResultCode, uint> resultAction)
        {
            // Same request and reply handling as Msg0x000U20C001Handler, but with request
            // RST_U20C_0x00000021.
            if (this.IsConnect)
            {

                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000021);
                msgBag.MessageData.Add(pwd);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000003 设定消费参数
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C003Handler(byte[] pwd, Action<YKTResultCode, uint> resultAction)
        {
            // Same pattern with request RST_U20C_0x00000022 and the password as its only payload.
            if (this.IsConnect)
            {

                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000022);
                msgBag.MessageData.Add(pwd);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000004 写卡
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C004Handler(byte[] pwd, U20CParamInfo paramInfo, Action<YKTResultCode, uint> resultAction)
        {
            // Sends RST_U20C_0x00000031 with the password first and paramInfo second; the payload
            // items are added in that order.
            if (this.IsConnect)
            {
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000031);
                msgBag.MessageData.Add(pwd);
                msgBag.MessageData.Add(paramInfo);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000005 读卡
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C005Handler(byte[] pwd, Action<YKTResultCode, Selnetix.U20C.Struct.U20CParamInfo> resultAction)
        {
            // Sends RST_U20C_0x00000032 and returns the reply's first item as U20CParamInfo, which
            // stays null on timeout, error or an empty reply.
            if (this.IsConnect)
            {
                U20CParamInfo paramsInfo=null;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000032);
                msgBag.MessageData.Add(pwd);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // Casting to U20CParamInfo requires the communicator to have
                                // decoded the reply's first item into that type.
                                paramsInfo = (U20CParamInfo)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, paramsInfo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, null); }
        }

        /// <summary>
        /// 0x000006 查卡号
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C006Handler(byte[] pwd, Action<YKTResultCode, uint> resultAction)
        {
            // Same pattern with request RST_U20C_0x00000036; the caller gets 0 when no card number
            // comes back.
            if (this.IsConnect)
            {
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000036);
                msgBag.MessageData.Add(pwd);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000007 设卡号
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C007Handler(byte[] pwd, uint setCardNo, Action<YKTResultCode, uint> resultAction)
        {
            // Sends RST_U20C_0x00000037 with the password and then setCardNo; the card number
            // passed to the callback is read from the reply and is not compared with setCardNo
            // here.
            if (this.IsConnect)
            {
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000037);
                msgBag.MessageData.Add(pwd);
                msgBag.MessageData.Add( setCardNo);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000008 写合法备份卡记录
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C008Handler(byte[] pwd, Action<YKTResultCode, uint> resultAction)
        {
            // Same pattern with request RST_U20C_0x00000038 and the password as its only payload.
            if (this.IsConnect)
            {
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000038);
                msgBag.MessageData.Add(pwd);

                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x000009 设置工作时间段
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C009Handler( byte section, Action<YKTResultCode, byte> resultAction)
        {
            // Sends RST_U20C_0x0000003F with only the section byte and no password; the byte is
            // sent as given, without a range check in this method.
            if (this.IsConnect)
            {
                byte resultSection = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x0000003F);
                //设置内容
                msgBag.MessageData.Add(section);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                // The reply's first item must be a boxed byte; resultSection stays
                                // 0 unless the result is OK and data is present.
                                resultSection = (byte)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, resultSection);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        /// <summary>
        /// 0x00000A 心跳包
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C00AHandler(Action<YKTResultCode> resultAction)
        {
            // Uses a 3000 timeout, shorter than the 6500 of the other requests, and TestPort
            // relies on it to judge whether a reader answers.
            if (this.IsConnect)
            {

                // The heartbeat is sent as message 0x60 with no payload. Only the reply's
                // result code matters.
                var msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000060);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        // Only the result code is taken; any reply data is ignored.
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));

                    }
                    resultAction(resultCode);
                }, 3000);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError); }
        }

        /// <summary>
        /// 0x00000B 检测读卡器事件
        /// </summary>
        /// <param name="resultAction"></param>
        public void Msg0x000U20C00BHandler(Action<YKTResultCode, uint> resultAction)
        {
            //8个card0#00 00 00 00 00 00 00 00
            //00 00 00 00 00 00 00 00
            if (this.IsConnect)
            {
                // Sends RST_U20C_0x00000030, and the callback receives the card number from the
                // reply, or 0.
                uint cardNo = 0;
                MessageBagU20C msgBag = new MessageBagU20C(MessageIDU20C.RST_U20C_0x00000030);
                // The payload is eight bytes, all zero as a new C# byte array is.
                msgBag.MessageData.Add(new byte[8]);
                YKTResultCode resultCode = YKTResultCode.OK;
                m_U20CComm.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (timeout)
                    {
                        resultCode = YKTResultCode.Timeout;
                    }
                    else
                    {
                        resultCode = ResultCodeConverter.ToYKTResultCode(this.CheckProcessErrorCode(msgRnd));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (msgRnd.MessageData.Count > 0)
                            {
                                cardNo = (uint)msgRnd.MessageData[0];
                            }
                        }
                    }
                    resultAction(resultCode, cardNo);
                }, 6500);
            }
            else { resultAction(YKTResultCode.SerialPortOpenError, 0); }
        }

        //主动触发事件，
        private void U20CComm_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadU20C, MessageBagU20C> e)
        {
            // Raised by the communicator for messages it receives outside a request; only ID 0x63
            // carrying data is acted on, and every other ID is dropped.
            if (e.MessageBag != null)
            {
                switch ((byte)e.MessageBag.Head.MsgID)
                {
                    case 0x63:
                    {
                            if (e.MessageBag.MessageData.Count > 0)
                    {
                        // The first data item must be a boxed uint, which becomes the card number
                        // passed to OnReadCard.
                        uint cardNo = (uint)e.MessageBag.MessageData[0];
                        this.OnReadCard(new ReadCardEventArgs(cardNo));
                    }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fires only for communicators created in TestPort, since that is the only place
        /// MessageBagReceived is subscribed.
        /// </summary>
        public event ReadCardHandler ReadCardNotify;

        /// <summary>
        /// Public, so other code can raise the event too; with no subscribers the call does
        /// nothing.
        /// </summary>
        public void OnReadCard(ReadCardEventArgs e)
        {
            if (ReadCardNotify != null)
            {
                ReadCardNotify(e);
            }
        }

    }
}
