/*
 * Carries one TCP link between a one-card client and its service, on top of the generic TcpClient
 * with YKT heads and bags. An outgoing link goes through BeginConnect: State becomes Connecting,
 * Opened moves it to UnLogin and runs a one-time callback, and Closed moves it to Disconnect. This
 * file never sets Logined. A listening instance accepts connections one at a time through
 * AcceptTcpClientCallback, raises ClientConnected for each and only then calls Set on it.
 * SendMessageBag wraps the caller's callbacks for the base send and creates result bags for a
 * timeout or a closed link. Callbacks and receive events are routed through the static
 * AsyncProcessCommMethod, which every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Protocol
{
    /// <summary>
    /// 异步方法调用回调, 确保该回调中的代码得以interop到调用该方法的线程中
    /// </summary>
    /// <param name="method">异步对象</param>
    /// <param name="args">异步方法参数</param>
    public delegate void AsyncProcessCommCallBack(Delegate method, params object[] args);

    /// <summary>
    /// 错误枚举类型
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// 没错误
        /// </summary>
        None = 0,

        /// <summary>
        /// 回应超时
        /// </summary>
        Timeout = 1
    }

    /// <summary>
    /// 通信状态
    /// </summary>
    public enum CommunicationState
    {
        /// <summary>
        /// 断开
        /// </summary>
        Disconnect = 0,

        /// <summary>
        /// 连接中
        /// </summary>
        Connecting = 1,

        /// <summary>
        /// 已连接, 未登录
        /// </summary>
        UnLogin = 2,

        /// <summary>
        /// 已登录
        /// </summary>
        Logined = 3
    }

    /// <summary>
    /// 一卡通客户端与一卡通服务之间的TCP通讯: 连接到服务(BeginConnect), 或在服务端监听并把每个接受的连接
    /// 作为新的YKTCommunication交出(BeginListen, ClientConnected)。
    /// 回应消息包带着请求的事务号(OrderID)返回, 据此交给请求时登记的回调。
    /// </summary>
    public class YKTCommunication : TcpClient<YKTMessageHead, YKTMessageBag>
    {
        /// <summary>
        /// 默认的超时值(ms)
        /// </summary>
        private const int DEFAULT_TIMEOUT_VALUE = 100000;

        /// <summary>
        /// 连接成功后调用一次的回调
        /// </summary>
        private Action m_connectCallback;

        /// <summary>
        /// 监听实例
        /// </summary>
        private TcpServer<YKTMessageHead, YKTMessageBag, YKTCommunication> m_tcpServer;

        #region 构造方法

        /// <summary>
        /// 构造一个连接到(或监听)serverInfo所指地址和端口的通讯对象
        /// </summary>
        /// <param name="serverInfo">服务器信息对象</param>
        public YKTCommunication(ServerInfo serverInfo)
            : base(serverInfo.ServerAddress, serverInfo.ServerPort)
        {
            // Kept so that ServerPort and BeginListen can read it; the socket constructor leaves
            // it null.
            ServerInfo = serverInfo;
            // Both constructors call Init, so outgoing and accepted links have the same event
            // wiring and thread routing.
            Init();
        }

        /// <summary>
        /// 监听接受的数据连接(由监听器按(Socket)构造函数创建), 没有服务器信息对象
        /// </summary>
        /// <param name="socket">接受的Socket</param>
        protected YKTCommunication(Socket socket)
            : base(socket)
        {
            Init();
        }

        private void Init()
        {
            // 消息接收事件和回调默认都经AsyncProcessCommMethod交给调用方指定的线程
            ShouldFireMessageBagCallBackOnMainThread = msgID => true;
            // Both predicates return true for every message ID, so all callbacks and receive
            // events go through InvokeAsyncProcessCommMethod.
            ShouldFireMessageBagReceivedOnMainThread = msgID => true;
            Mode = MsgBagSSLMode.NotSet;

            // These two handlers are what move State between UnLogin and Disconnect.
            Opened += YKTCommunication_Opened;
            Closed += YKTCommunication_Closed;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 使用同一个线程调用CallBack机制相关的静态属性
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

        /// <summary>
        /// 服务器信息对象(监听接受的连接为null)
        /// </summary>
        public ServerInfo ServerInfo { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int ServerPort
        {
            get
            {
                // Accepted links have no ServerInfo, so they report 0 here and the setter does
                // nothing for them.
                int serverPort = 0;
                if (ServerInfo != null)
                {
                    serverPort = ServerInfo.ServerPort;
                }
                return serverPort;
            }
            set
            {
                if (ServerInfo != null)
                {
                    // Only the ServerInfo object changes; an open link is not reconnected.
                    ServerInfo.ServerPort = value;
                }
            }
        }

        /// <summary>
        /// 通信模式
        /// </summary>
        public MsgBagSSLMode Mode { get; set; }

        /// <summary>
        /// 通信状态
        /// </summary>
        public CommunicationState State { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 登录类型
        /// </summary>
        public YKTLoginType LoginType { get; set; }

        /// <summary>
        /// 当前操作员
        /// </summary>
        public Operator CurrentOperator { get; set; }

        /// <summary>
        /// 操作员ID(未登录为0)
        /// </summary>
        public int OperatorID
        {
            get
            {
                // Reports 0 until CurrentOperator is assigned.
                if (CurrentOperator != null)
                {
                    return CurrentOperator.ID;
                }
                return 0;
            }
        }

        /// <summary>
        /// [只读属性] 是否人为关闭的通信
        /// </summary>
        public bool IsManualClose
        {
            get { return this.IsManualClosed; }
        }

        /// <summary>
        /// [只读属性] 对端的IP地址
        /// </summary>
        public string RemoteEndPointIP
        {
            get { return this.IPAddress; }
        }

        /// <summary>
        /// 消息头长度
        /// </summary>
        public override int MsgHeadLength
        {
            get { return YKTMessageHead.MSG_HEAD_LENGTH; }
        }

        #endregion

        #region 连接与监听

        /// <summary>
        /// 异步连接到服务端, 连接打开后调用一次callback
        /// </summary>
        public void BeginConnect(Action callback = null)
        {
            // Stored before Connect so that the Opened handler can find it; a later BeginConnect
            // replaces a callback that has not run yet.
            m_connectCallback = callback;
            OnBeginConnect();
            Connect();
        }

        /// <summary>
        /// 自动重连(连接非人为断开后)也是一次开始连接
        /// </summary>
        protected override void Reconnect()
        {
            // Automatic reconnects also report Connecting and raise BeginConnectHandler, but they
            // do not set a new connect callback.
            OnBeginConnect();
            base.Reconnect();
        }

        private void OnBeginConnect()
        {
            // State changes and the event fires before the connect attempt starts.
            State = CommunicationState.Connecting;
            EventHandler handler = BeginConnectHandler;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void YKTCommunication_Opened(object sender, EventArgs e)
        {
            State = CommunicationState.UnLogin;
            // The callback is read and cleared before it is invoked, so it runs at most once per
            // BeginConnect, even if Opened fires again after a reconnect.
            Action connectCallback = m_connectCallback;
            m_connectCallback = null;
            if (connectCallback != null)
            {
                connectCallback();
            }
        }

        private void YKTCommunication_Closed(object sender, EventArgs e)
        {
            // Any close sets Disconnect, whatever the state was before.
            State = CommunicationState.Disconnect;
        }

        /// <summary>
        /// 开始在ServerInfo的地址和端口上监听, 每个接受的连接以ClientConnected交出; 监听失败引发Errored
        /// </summary>
        public void BeginListen()
        {
            // A new server is built on each call from ServerInfo, so only an instance built with
            // ServerInfo can listen.
            var tcpServer = new TcpServer<YKTMessageHead, YKTMessageBag, YKTCommunication>(ServerInfo.ServerAddress, ServerInfo.ServerPort, 10, SocketImpMode.APM);
            string errMsg;
            if (tcpServer.Start(out errMsg))
            {
                // Only a started server is stored, so EndListen has something to stop only after a
                // successful start.
                m_tcpServer = tcpServer;
                tcpServer.BeginAcceptTcpClient(AcceptTcpClientCallback, tcpServer);
            }
            else
            {
                Log.WriteLog(string.Format("开始监听失败, IP地址: {0}, 端口: {1}, 原因: {2}", ServerInfo.ServerAddress, ServerInfo.ServerPort, errMsg), LogLevel.Error);
                // 032的监听器只给出错误文本, 没有套接字错误码: 端口上已有监听时按端口被占用(10048)报告
                bool portInUse = Array.Exists(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), endPoint => endPoint.Port == ServerInfo.ServerPort);
                // The check covers every active listener on the machine whatever its address, so a
                // listener on another address with the same port also counts as the port being in
                // use.
                OnErrored(new CommunicationErrorEventArgs(0, (int)(portInUse ? SocketError.AddressAlreadyInUse : SocketError.SocketError)));
            }
        }

        /// <summary>
        /// 停止监听(已接受的连接不受影响)
        /// </summary>
        public void EndListen()
        {
            var tcpServer = m_tcpServer;
            if (tcpServer != null)
            {
                // The field is cleared before Stop, so a second EndListen call does nothing.
                m_tcpServer = null;
                string errMsg;
                tcpServer.Stop(out errMsg);
            }
        }

        private void AcceptTcpClientCallback(IAsyncResult ar)
        {
            // The server comes from AsyncState, not from the field, so the loop still has it after
            // EndListen has cleared m_tcpServer.
            var tcpServer = ar.AsyncState as TcpServer<YKTMessageHead, YKTMessageBag, YKTCommunication>;
            if (tcpServer != null)
            {
                // 监听停止后得到null, 下面的BeginAcceptTcpClient也不再挂起新的接受
                YKTCommunication clientCommunication = tcpServer.EndAcceptTcpClient(ar);
                if (clientCommunication != null)
                {
                    try
                    {
                        // Handler exceptions are logged, so a failing subscriber does not skip Set
                        // or stop the accept loop.
                        OnClientConnected(new CommConnectedEventArgs(clientCommunication));
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("处理客户端连接事件出错, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                    // 订阅者挂接消息接收事件之后才开始接收数据
                    clientCommunication.Set();
                }
                // Only one accept is pending at a time: the next one starts after the current
                // connection has been handed out.
                tcpServer.BeginAcceptTcpClient(AcceptTcpClientCallback, tcpServer);
            }
        }

        #endregion

        #region 发送消息

        /// <summary>
        /// 发送消息包; 回应(或超时, 或连接未打开时)调用callback, 有errorCallback时超时只调用errorCallback
        /// </summary>
        /// <returns>分配的事务号, 未发送为0</returns>
        public int SendMessageBag(YKTMessageBag bag, SendBagCallback callback = null, SendBagErrorCallback errorCallback = null, int timeoutValue = DEFAULT_TIMEOUT_VALUE)
        {
            // Stays 0 when the link is not open.
            int result = 0;
            if (this.IsOpen)
            {
                MessageBagResponseCallback<YKTMessageHead, YKTMessageBag> responseCallback = null;
                // With neither callback given, no response callback is registered and the bag is
                // sent without waiting for a reply.
                if (callback != null || errorCallback != null)
                {
                    responseCallback = (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        if (isTimeout)
                        {
                            // 超时给出一个带请求事务号和超时结果码的回应, 调用方可像普通回应一样处理
                            YKTMessageBag timeoutBag = NewResultBag(msgRst, YKTResultCode.Timeout);
                            // errorCallback takes precedence: if both are given, a timeout reaches
                            // only errorCallback and a reply reaches only callback.
                            if (errorCallback != null)
                            {
                                errorCallback(this, timeoutBag, msgRst, ErrorType.Timeout, null);
                            }
                            else
                            {
                                // callback is known to be non-null here, because at least one of
                                // the two callbacks was given.
                                callback(this, timeoutBag, msgRst);
                            }
                        }
                        else if (callback != null)
                        {
                            callback(this, msgRnd, msgRst);
                        }
                    };
                }
                // Returns the order ID from the base send, which the reply will carry back.
                result = base.SendMessageBag(bag, responseCallback, timeoutValue, null);
            }
            else if (callback != null && bag != null)
            {
                // When the link is closed, callback runs right away on the calling thread with a
                // ConnectionNotOpen result, errorCallback is never called, and 0 is returned.
                callback(this, NewResultBag(bag, YKTResultCode.ConnectionNotOpen), bag);
            }
            return result;
        }

        /// <summary>
        /// 以消息ID和消息数据发送消息包
        /// </summary>
        public int SendMessageBag(int msgID, List<object> paramList, SendBagCallback callback)
        {
            // This overload uses the default timeout and has no error callback.
            YKTMessageBag bag = new YKTMessageBag(msgID);
            bag.MessageData = paramList;
            return SendMessageBag(bag, callback);
        }

        /// <summary>
        /// 转发收到的消息包, 回应改回原消息包的事务号后交给callback
        /// </summary>
        public int TransferMessageBag(YKTMessageBag bag, SendBagCallback callback = null)
        {
            int result = 0;
            if (bag != null)
            {
                // 转发时分配新的事务号, 原事务号留给回应
                bag.IsForwardMsg = false;
                // If the incoming bag had OrderID 7 and the send gives it 120, the reply to 120 is
                // stamped back to 7 before it reaches callback.
                int transferOrderID = bag.Head.OrderID;
                result = SendMessageBag(bag, (comm, msgRnd, msgRst) =>
                {
                    // This also applies to timeout and not-open result bags, since they pass
                    // through this lambda too.
                    msgRnd.Head.OrderID = transferOrderID;
                    if (callback != null)
                    {
                        callback(comm, msgRnd, msgRst);
                    }
                });
                // Restored whether or not the send happened.
                bag.IsForwardMsg = true;
            }
            return result;
        }

        private static YKTMessageBag NewResultBag(YKTMessageBag sendedBag, YKTResultCode resultCode)
        {
            // The result bag carries only MsgID, OrderID and ResultCode, with no message data.
            YKTMessageBag resultBag = new YKTMessageBag(sendedBag.Head.MsgID);
            resultBag.Head.OrderID = sendedBag.Head.OrderID;
            resultBag.Head.ResultCode = resultCode;
            return resultBag;
        }

        #endregion

        #region 消息解析与线程调度

        protected override YKTMessageHead ParseHead(byte[] data)
        {
            return YKTMessageHead.ParseHead(data);
        }

        /// <summary>
        /// 完整的消息(头, 体, 校验码)解析为消息包
        /// </summary>
        protected override YKTMessageBag ParseMessageBag(byte[] messageDataArray)
        {
            return YKTMessageBag.ParseMessageBag(messageDataArray);
        }

        /// <summary>
        /// 经AsyncProcessCommMethod调用; 未设置时按基类的方式(CommunicatorHelper.AsyncProcessCommMethod)
        /// </summary>
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            AsyncProcessCommCallBack asyncProcessCommMethod = AsyncProcessCommMethod;
            // A null method or an unset static router falls back to the base routing; the static
            // router is shared by all instances.
            if (method != null && asyncProcessCommMethod != null)
            {
                asyncProcessCommMethod(method, param);
            }
            else
            {
                base.InvokeAsyncProcessCommMethod(method, param);
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 通信过程中出现错误的事件(监听失败)
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> Errored;
        private void OnErrored(CommunicationErrorEventArgs e)
        {
            EventHandler<CommunicationErrorEventArgs> handler = Errored;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 当有远端的TCP数据通信请求连接到本端时触发
        /// </summary>
        public event EventHandler<CommConnectedEventArgs> ClientConnected;
        private void OnClientConnected(CommConnectedEventArgs e)
        {
            EventHandler<CommConnectedEventArgs> handler = ClientConnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 开始连接(包括自动重连)时触发
        /// </summary>
        public event EventHandler BeginConnectHandler;

        #endregion
    }
}
