/*
 * CloudCommunication connects an overlapped socket library to the generic Communicator base class,
 * for either side of a connection. A client instance creates its socket in BeginConnect. A
 * listening instance creates its socket in BeginListen and builds one new data instance per
 * accepted connection through CreateDataCommunication. Socket events arrive through OnOpen,
 * OnRead, OnClose and OnError. Received bytes go to the base class, which frames them using a
 * 28-byte head and a 4-byte check code at the end. Outgoing bags pass through the SendMessageBag
 * overloads, which wrap SendBagCallback or SendBagErrorCallback into the base response callback
 * and turn timeouts into made-up Timeout replies. All instances share one static socket factory,
 * and the static AsyncProcessCommMethod carries most events to the host's thread, so the host must
 * install it before any socket events arrive.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using WelneTro.UiMessage;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;
using System.Threading;

namespace Selnetix.Cloud.Protocol
{
    /// <summary>
    /// 异步方法调用回调, 确保该回调中的代码得以interop到调用该方法的线程中
    /// </summary>
    /// <param name="method">异步对象</param>
    /// <param name="args">异步方法参数</param>
    public delegate void AsyncProcessCommCallBack(Delegate method, params object[] args);

    /// <summary>
    /// 通信状态
    /// </summary>
    public enum CommunicationState
    {
        /// <summary>
        /// Only three states are assigned in this class: the constructor sets Disconnect,
        /// BeginConnect sets Connecting, and OnOpen sets UnLogin on a client instance.
        /// </summary>
        Disconnect = 0,
        Connecting = 1,
        UnLogin = 2,
        UnInitDataLoad = 3,
        InitDataLoaded = 4,
    }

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
        Timeout = 1,

        /// <summary>
        /// 内部异常
        /// </summary>
        Exception = 2,

        /// <summary>
        /// 云协议返回值错误
        /// </summary>
        CloudResultCode = 3
    }

    /// <summary>
    /// 云协议容器SocketTcp通信类
    /// 具有的功能: 建立或接收TCP连接, 并实现云协议的消息包发送功能
    /// </summary>
    public class CloudCommunication : Communicator<CloudMessageHead, CloudMessageBag>, IUiOverlappedSocket
    {
        #region 公共常量

        /// <summary>
        /// 默认的超时值
        /// </summary>
        public const int DEFAULT_TIMEOUT_VALUE = 100000;

        #endregion

        #region 保护常量

        /// <summary>
        /// 线程休眠间隔
        /// </summary>
        protected const int SLEEP_INTERVAL = 10;

        #endregion

        #region 私有字段

        #region 通信相关字段

        /// <summary>
        /// 通信实例
        /// </summary>
        private WelneTro.UiMessage.UiOverlappedSocket m_uiOverlappedSocketComm = null;

        /// <summary>
        /// 监听实例
        /// </summary>
        private WelneTro.UiMessage.UiOverlappedSocket m_UiOverlappedSocketListen = null;

        /// <summary>
        /// 当前使用的Comm对象工厂
        /// </summary>
        private WelneTro.UiMessage.UiOverlappedSocketFactory m_uiOverlappedSocketFactory = null;

        /// <summary>
        /// 共享的soket创建工厂对象
        /// </summary>
        private static WelneTro.UiMessage.UiOverlappedSocketFactory s_uiOverlappedSocketFactory = null;

        #endregion

        #region 通用字段

        /// <summary>
        /// 连接completed回调
        /// </summary>
        protected Action m_ConnectCallback = null;

        /// <summary>
        /// 本机机器码
        /// </summary>
        byte[] m_machineCode = null;

        /// <summary>
        /// 额外参数
        /// </summary>
        int[] m_extendParam = new int[2];

        /// <summary>
        /// 模式
        /// </summary>
        MsgBagSSLMode m_mode = MsgBagSSLMode.NotSet;

        /// <summary>
        /// 是否把回调放到子线程中的判断方法
        /// </summary>
        private Func<int, bool> m_shouldInvokeCallbackAtWorkThread;

        #endregion

        #endregion

        #region 公共属性

        #region 托管属性

        /// <summary>
        /// 服务器信息对象
        /// </summary>
        public ServerInfo ServerInfo { get; set; }

        /// <summary>
        /// 本机机器码
        /// </summary>
        public byte[] MachineCode
        {
            // The private constructor fills this only when WinFunction.GetMachineCode succeeds;
            // otherwise it stays null until a caller sets it here.
            get { return m_machineCode; }
            set { m_machineCode = value; }
        }

        /// <summary>
        /// 对方机器码列表集合
        /// </summary>
        public List<byte[]> RemoteMACList { get; set; }

        /// <summary>
        /// 字符串的机器码
        /// </summary>
        public string RemoteStringMachineCode { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        public byte[] RemoteMachineCode { get; set; }

        /// <summary>
        /// 主工作站ID
        /// </summary>
        public int MainWorkstationId { get; set; }

        /// <summary>
        /// 当前工作站ID
        /// </summary>
        public int ThisWorkstationId { get; set; }

        /// <summary>
        /// 顶级服务器节点ID
        /// </summary>
        public int TopLevelServerNodeID { get; set; }

        /// <summary>
        /// 通信状态
        /// </summary>
        public CommunicationState State { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int ServerPort
        {
            get
            {
                // With no ServerInfo the port reads as 0, which BeginConnect and BeginListen treat
                // as invalid.
                int serverPort = 0;

                if (ServerInfo != null)
                {
                    serverPort = ServerInfo.ServerPort;
                }

                return serverPort;
            }
            set
            {
                // With no ServerInfo the assigned value is silently dropped rather than stored
                // anywhere.
                if (ServerInfo != null)
                {
                    ServerInfo.ServerPort = value;
                }
            }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public int OperatorID
        {
            get
            {
                // Returns 0 while no operator is set, for example before login.
                if (CurrentOperator != null)
                {
                    return CurrentOperator.ID;
                }

                return 0;
            }
        }

        /// <summary>
        /// 当前操作员
        /// </summary>
        public Operator CurrentOperator { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public CloudLoginType LoginType { get; set; }

        /// <summary>
        /// 当前服务类型ID
        /// </summary>
        public int ServiceID
        {
            get
            {
                // Returns 0 while no service is set.
                if (CurrentService != null)
                {
                    return CurrentService.ID;
                }

                return 0;
            }
        }

        /// <summary>
        /// 当前服务类型ID
        /// </summary>
        public YKTService CurrentService { get; set; }

        /// <summary>
        /// 额外参数
        /// </summary>
        public int[] ExtendParam
        {
            // Defaults to a two-element array of zeros; the setter replaces the reference without
            // checking length or null.
            get { return m_extendParam; }
            set { m_extendParam = value; }
        }

        /// <summary>
        /// 通信模式
        /// </summary>
        public MsgBagSSLMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                // The factory is rebuilt only when none is set yet or the mode actually changes.
                // GetSocketFactory returns the shared instance, which SetSocketFactory keeps.
                if (m_uiOverlappedSocketFactory == null || m_mode != value)
                {
                    //创建某个模式的comm通信工厂
                    m_mode = value;

                    // NotSet and both encryption modes select the SSL socket type, and
                    // NotEncryption selects TCP. Because GetSocketFactory builds the shared
                    // factory only on its first call, only the first type requested in the process
                    // takes effect. For example, asking for NotEncryption after another instance
                    // has created the SSL factory still yields that SSL factory.
                    switch (m_mode)
                    {
                        case MsgBagSSLMode.ClientEncryption:
                        case MsgBagSSLMode.ServerEncryption:
                        case MsgBagSSLMode.NotSet:
                            SetSocketFactory(GetSocketFactory(UiOverlappedSocketFactory.SocketType.SSL, 0));
                            break;
                        case MsgBagSSLMode.NotEncryption:
                            SetSocketFactory(GetSocketFactory(UiOverlappedSocketFactory.SocketType.TCP, 0));
                            break;
                        default:
                            // An unlisted mode leaves the current factory in place, but m_mode has
                            // already been changed to the new value.
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// 是否是通信端
        /// </summary>
        public bool? IsClientCommunication { get; private set; }

        /// <summary>
        /// [只读属性] 是否人为关闭的通信
        /// </summary>
        public bool IsManualClose
        {
            get
            {
                // OnClose sets the underlying flag to false whenever the socket itself reports a
                // close.
                return this.IsManualClosed;
            }
        }

        #endregion

        #region 静态自定义属性

        /// <summary>
        /// 使用同一个线程调用CallBack机制相关的静态属性
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }
        /// <summary>
        /// 处理消息
        /// </summary>
        public static Action DoEventsCallback { get; set; }

        #endregion

        #region 自定义属性

        /// <summary>
        /// 需要把消息解析转移到子线程,以提高效率并确保消息处理的顺序
        /// </summary>
        public bool ShouldParseMsgOnThread { get; set; }
        /// <summary>
        /// 是否把回调放到子线程中, 而不是放到处理消息的主线程中
        /// </summary>
        public Func<int, bool> ShouldInvokeCallbackAtWorkThread
        {
            get
            {
                return m_shouldInvokeCallbackAtWorkThread;
            }
            set
            {
                // The property reacts only to a different delegate, so assigning the same one
                // again leaves the base predicate untouched.
                if(m_shouldInvokeCallbackAtWorkThread != value)
                {
                    m_shouldInvokeCallbackAtWorkThread = value;
                    // Assigning null sets the base predicate to null rather than restoring the
                    // constructor's predicate, which returns true for every message.
                    if(m_shouldInvokeCallbackAtWorkThread == null)
                    {
                        base.ShouldFireMessageBagCallBackOnMainThread = null;
                    }
                    else
                    {
                        // The work-thread answer is inverted into the base's main-thread question.
                        // If the delegate returns true for msgID 100, the base predicate returns
                        // false, so that message's callback is not fired on the main thread. The
                        // lambda reads the field at each call, so it always uses the latest
                        // delegate.
                        base.ShouldFireMessageBagCallBackOnMainThread = msgID => { return !m_shouldInvokeCallbackAtWorkThread(msgID); };
                    }
                }
            }
        }
        /// <summary>
        /// [只读属性] 需要连接的服务器IP地址
        /// </summary>
        public string RemoteEndPointIP
        {
            get
            {
                try
                {
                    // Gives an empty string while no data socket exists, as on a listening
                    // instance or before BeginConnect.
                    string ipAddress = "";

                    if (m_uiOverlappedSocketComm != null)
                    {
                        ipAddress = m_uiOverlappedSocketComm.GetPeerAddr();
                    }

                    return ipAddress;
                }
                catch(Exception ex)
                {
                    Log.WriteLog(string.Format("获取远端地址异常 原因：{0}", ex.Message));
                    return "0.0.0.0";
                }
            }
        }

        /// <summary>
        /// [只读属性] 超时检测时间间隔(ms)
        /// </summary>
        public override int TimeoutCheckInterval
        {
            get
            {
                // The base class checks pending responses for timeouts every 2000 ms, so a timeout
                // can be reported up to about two seconds after the nominal time.
                return 2000;
            }
        }

        #endregion

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造一个CloudCommunication对象
        /// </summary>
        /// <param name="serverInfo">服务器信息对象</param>
        public CloudCommunication(ServerInfo serverInfo) : this()
        {
            // The chained private constructor runs first, so the thread predicates, the machine
            // code and the event handlers are in place before ServerInfo is assigned.
            ServerInfo = serverInfo;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="uiOverlappedSocketFactory">Comm对象工厂</param>
        /// <param name="uiOverlappedSocket">Comm对象</param>
        protected CloudCommunication(UiOverlappedSocketFactory uiOverlappedSocketFactory, UiOverlappedSocket uiOverlappedSocket) : this()
        {
            // A null IsClientCommunication marks an instance built for an accepted connection;
            // MCCommunicator_Closed relies on this to close the base on the Closed event.
            IsClientCommunication = null;

            UseLittleOrderID = true;

            // Both arguments are required. If SetNotifyObject returns false, the socket is not
            // stored, so IsOpen stays false and nothing is logged.
            if (uiOverlappedSocketFactory != null && uiOverlappedSocket != null)
            {
                SetSocketFactory(uiOverlappedSocketFactory);

                if (uiOverlappedSocket.SetNotifyObject(this))
                {
                    m_uiOverlappedSocketComm = uiOverlappedSocket;
                    return;
                }
            }
            else
            {
                Log.WriteLog(string.Format("创建数据通讯对象失败, 原因: 底层通讯对象为空: {0}, 通讯对象工厂为空: {1}", uiOverlappedSocket == null, uiOverlappedSocketFactory == null));
            }
        }

        /// <summary>
        /// 构造一个CloudCommunication对象, 初始化各项实例属性
        /// </summary>
        private CloudCommunication()
            : base()
        {
            // These defaults fire callbacks and received-bag events on the main thread for every
            // message ID until ShouldInvokeCallbackAtWorkThread replaces the callback predicate.
            base.ShouldFireMessageBagCallBackOnMainThread = msgID => { return true; };
            base.ShouldFireMessageBagReceivedOnMainThread = msgID => { return true; };

            this.State = CommunicationState.Disconnect;

            this.RemoteStringMachineCode = "15E00C5E-314D-454B-871F-AA8CB8DF9126";

            //初始化本机机器码
            byte[] machineCode;

            // On failure m_machineCode keeps its null default.
            if (WinFunction.GetMachineCode(out machineCode))
            {
                m_machineCode = machineCode;
            }

            //绑定收到消息包事件
            MessageBagReceived += UiServerTcpCommunication_MessageBagReceived;
            // Both handlers are attached once, in the constructor every public and protected
            // constructor chains to.
            Closed += MCCommunicator_Closed;
        }

        #endregion

        #region 父类实现方法

        private void MCCommunicator_Closed(object sender, EventArgs e)
        {
            // This runs only while IsClientCommunication is null. That is always the case for
            // instances made by the protected constructor, and for any instance before
            // BeginConnect or BeginListen is called.
            if (IsClientCommunication == null)
            {
                // Unsubscribing before base.Close keeps this handler from running a second time if
                // closing raises Closed again.
                Closed -= MCCommunicator_Closed;

                base.Close();
            }
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 设置当前使用的Comm对象工厂
        /// </summary>
        /// <param name="uiOverlappedSocketFactory">Comm对象工厂</param>
        private void SetSocketFactory(UiOverlappedSocketFactory uiOverlappedSocketFactory)
        {
            // The shared factory, which other instances still hold, and the same factory handed
            // in again are kept; any other previous factory is disposed.
            if (m_uiOverlappedSocketFactory != null && m_uiOverlappedSocketFactory != s_uiOverlappedSocketFactory
                && m_uiOverlappedSocketFactory != uiOverlappedSocketFactory)
            {
                // The incoming factory is stored even when it is null, so a null argument clears
                // the field.
                m_uiOverlappedSocketFactory.Dispose();
            }

            m_uiOverlappedSocketFactory = uiOverlappedSocketFactory;
        }
        /// <summary>
        /// 获取Comm对象工厂
        /// </summary>
        /// <param name="socketType">Comm对象工厂类型</param>
        /// <param name="threadCount">Comm工作线程个数</param>
        /// <returns></returns>
        private static UiOverlappedSocketFactory GetSocketFactory(UiOverlappedSocketFactory.SocketType socketType, uint threadCount)
        {
            //多个CloudCommunication共用同一个Comm对象工厂
            if (s_uiOverlappedSocketFactory == null)
            {
                // The first caller's socket type fixes the type of the shared factory; later calls
                // return that instance whatever type they pass.
                s_uiOverlappedSocketFactory = UiOverlappedSocketFactory.CreateObject(socketType, threadCount);
            }

            return s_uiOverlappedSocketFactory;
        }

        /// <summary>
        /// 收到BLL发来的消息包处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UiServerTcpCommunication_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            // Subclasses do their message handling by overriding ProcessMessageBagReceived; the
            // base implementation does nothing.
            ProcessMessageBagReceived(sender, e);
        }

        #endregion

        #region 公共虚拟方法

        /// <summary>
        /// 处理消息包事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ProcessMessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
        }

        /// <summary>
        /// 创建数据通信对象
        /// </summary>
        /// <param name="uiOverlappedSocketFactory"></param>
        /// <param name="uiOverlappedSocket"></param>
        /// <returns></returns>
        protected virtual CloudCommunication CreateDataCommunication(UiOverlappedSocketFactory uiOverlappedSocketFactory, UiOverlappedSocket uiOverlappedSocket)//v2.1
        {
            // An override must return an object of exactly the listener's runtime type, or OnOpen
            // only logs and raises no ClientConnected event.
            return new CloudCommunication(uiOverlappedSocketFactory, uiOverlappedSocket);
        }

        /// <summary>
        /// 异步连接到服务端
        /// </summary>
        public void BeginConnect(Action callback = null)
        {
            // The callback runs once, on the first OnOpen, and is then cleared. Reconnect calls
            // BeginConnect with no argument, which also clears any callback still pending.
            m_ConnectCallback = callback;
            IsClientCommunication = true;

            AutoReconnectEnabled = true;

            if (ServerInfo != null)
            {
                string serverAddress = ServerInfo.ServerAddress;
                int port = ServerInfo.ServerPort;

                // Setting Mode here makes sure a socket factory exists before CreateSocket is
                // called. ClientEncryption maps to the SSL socket type.
                Mode = MsgBagSSLMode.ClientEncryption;
                // Both a non-empty address and a positive port are required; otherwise Closed is
                // raised at once and no socket is made.
                if (!string.IsNullOrEmpty(serverAddress) && port > 0)
                {
                    // Any earlier data socket reference held in the field is replaced by the new
                    // one.
                    m_uiOverlappedSocketComm = m_uiOverlappedSocketFactory.CreateSocket(this, 0, "0.0.0.0");

                    if (m_uiOverlappedSocketComm != null)
                    {
                        this.State = CommunicationState.Connecting;
                        m_uiOverlappedSocketComm.SetReceiveTimeout(60000);
                        // The outcome of the connect arrives later, through OnOpen on success or
                        // OnError/OnClose on failure, since this instance is the socket's notify
                        // object.
                        m_uiOverlappedSocketComm.Connect(serverAddress, port);
                    }
                    else
                    {
                        // Failures found here raise Closed directly on the caller's thread.
                        // OnClose, by contrast, routes it through InvokeAsyncProcessCommMethod.
                        OnClosed(new EventArgs());
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("连接到远端电脑失败, IP地址: {0}, 端口: {1}", serverAddress, port));
                    OnClosed(new EventArgs());
                }
            }
            else
            {
                Log.WriteLog("连接到远端电脑失败, 服务器信息对象为空!");
                OnClosed(new EventArgs());
            }
        }

        /// <summary>
        /// 开始侦听端对端的TCP数据通信的连接请求并创建数据连接
        /// </summary>
        public void BeginListen()//v2.2
        {
            // Unlike BeginConnect, this method does not set Mode, so a factory must already exist,
            // either from an earlier Mode assignment or from the protected constructor.
            IsClientCommunication = false;

            if (ServerInfo != null)
            {
                string serverAddress = ServerInfo.ServerAddress;
                int port = ServerInfo.ServerPort;

                if (string.IsNullOrEmpty(serverAddress))
                {
                    // An empty address listens on all local interfaces.
                    serverAddress = "0.0.0.0";
                }
                else if (!Regex.IsMatch(serverAddress, @"^(\d{1,3}\.){3}\d{1,3}$"))
                {
                    Log.WriteLog(string.Format("开始监听失败, IP地址: {0}, 端口: {1}", serverAddress, port));
                }

                if (port > 0)
                {
                    // The listening socket is kept separately from m_uiOverlappedSocketComm, so
                    // IsOpen and SendDataToRemote never use it.
                    m_UiOverlappedSocketListen = m_uiOverlappedSocketFactory.CreateSocket(this, (uint)port, serverAddress);

                    if (m_UiOverlappedSocketListen != null)
                    {
                        bool result = m_UiOverlappedSocketListen.Listen(SLEEP_INTERVAL);

                        if (result) 
                        {
                            //创建accept socket
                            List<UiOverlappedSocket> acceptSocket= m_uiOverlappedSocketFactory.CreateSocket(this, m_UiOverlappedSocketListen, 0);
                            //如果创建失败
                            if (acceptSocket == null)
                            {
                                OnClosed(new EventArgs());
                            }
                        }

                        // ListenOnPortCompleted reports both success and failure of Listen. It is
                        // raised even after Closed has been raised for a failed accept-socket
                        // creation.
                        OnListenOnPortCompleted(new ListenOnPortEventArgs(port, result));
                    }
                    else
                    {
                        OnClosed(new EventArgs());
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("开始监听失败, IP地址: {0}, 端口: {1}", serverAddress, port));
                    OnClosed(new EventArgs());
                }
            }
            else
            {
                Log.WriteLog("开始监听失败, 服务器信息对象为空!");
                OnClosed(new EventArgs());
            }
        }

        /// <summary>
        /// 关闭对端的TCP数据通信的连接请求侦听
        /// </summary>
        public void EndListen()//v2.2
        {
            if (m_UiOverlappedSocketListen != null)
            {
                // Only the listener is closed; data instances already handed out by
                // ClientConnected keep their own sockets, and the field is not cleared.
                m_UiOverlappedSocketListen.Close();
            }
        }

        public bool SetMaxSendBufferSize(ulong bufferSize)
        {
            // The method always returns false after logging that the operation has no
            // implementation.
            Log.WriteLog("新接口未提供SetMaxSendBufferSize的实现");

            return false;
        }

        /// <summary>
        /// 发送消息包
        /// </summary>
        /// <param name="bag">消息包</param>
        public int SendMessageBag(CloudMessageBag bag)
        {
            // Sends with no response callback and the default 100000 ms timeout.
            return SendMessageBag(bag, null, DEFAULT_TIMEOUT_VALUE);
        }

        /// <summary>
        /// 发送消息包
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int SendMessageBag(CloudMessageBag bag, SendBagCallback callback, int timeOut = DEFAULT_TIMEOUT_VALUE)
        {
            // The error callback is left null, so timeouts reach callback as a reply whose
            // ResultCode is Timeout.
            return SendMessageBag(bag, callback, null, timeOut);
        }

        /// <summary>
        /// 发送消息数组
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="paramList"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int SendMessageBag(int msgID, List<object> paramList, SendBagCallback callback)
        {
            // The message ID and parameter list are packed into a new bag, which is sent with the
            // default timeout.
            CloudMessageBag bag = new CloudMessageBag(msgID);
            bag.MessageData = paramList;
            return SendMessageBag(bag, callback, null, DEFAULT_TIMEOUT_VALUE);
        }

        /// <summary>
        /// 按顺序发送消息包
        /// </summary>
        /// <param name="messageBagList">消息包列表</param>
        /// <param name="callback">通信类回调方法</param>
        /// <param name="args">传给sendCompeletedCallback的额外自定义参数列表</param>
        public void SendMessageBagInSequence(List<CloudMessageBag> messageBagList, SendBagCallback callback = null, bool stopWhenFail = false, Delegate sendCompeletedCallback = null, params object[] args)
        {
            // Passes no cancel token and no cancel action, so the sequence can be stopped only
            // through stopWhenFail.
            SendMessageBagInSequenceCancelable(messageBagList, callback, stopWhenFail, null, null, sendCompeletedCallback, args);
        }

        /// <summary>
        /// 按顺序发送消息包队列, 可停止操作
        /// </summary>
        /// <param name="messageBagList">消息包列表</param>
        /// <param name="callback">通信类回调方法</param>
        /// <param name="stopWhenFail">失败时是否取消后续操作</param>
        /// <param name="tcpComCancelToken">TCP取消token</param>
        /// <param name="cancelAction">取消委托</param>
        /// <param name="args">传给sendCompeletedCallback的额外自定义参数列表</param>
        public void SendMessageBagInSequenceCancelable(List<CloudMessageBag> messageBagList, SendBagCallback callback = null, bool stopWhenFail = false, TcpComCancelToken tcpComCancelToken = null, Action<CloudCommunication, TcpComCancelToken> cancelAction = null, Delegate sendCompeletedCallback = null, params object[] args)
        {
            // When callback is null, the base receives a null response callback for every bag in
            // the sequence.
            MessageBagResponseCallback<CloudMessageHead, CloudMessageBag> responseCallback = null;

            if (callback != null)
            {
                if (responseCallback == null)
                {
                    responseCallback = (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        if (callback != null)
                        {
                            // On timeout the callback is given a made-up reply that carries the
                            // request's OrderID and CloudResultCode.Timeout, so callers can treat a
                            // timeout like an ordinary response.
                            if (isTimeout)
                            {
                                CloudMessageBag recvBag = new CloudMessageBag();
                                recvBag.Head.OrderID = msgRst.Head.OrderID;
                                recvBag.Head.ResultCode = CloudResultCode.Timeout;
                                callback.Invoke(comm as CloudCommunication, recvBag, msgRst);
                            }
                            else
                            {
                                callback.Invoke(comm as CloudCommunication, msgRnd, msgRst);
                            }
                        }
                    };
                }
            }

            // A cancel wrapper is always passed to the base. It forwards to cancelAction only when
            // one was given, using as-casts that yield null if the base passes other types.
            base.SendMessageBagInSequenceCancelable(messageBagList, responseCallback, null, stopWhenFail, tcpComCancelToken, (communicator, comCancelToken) =>
            {
                if (cancelAction != null)
                {
                    cancelAction(communicator as CloudCommunication, comCancelToken as TcpComCancelToken);
                }
            }, sendCompeletedCallback, args);
        }

        /// <summary>
        /// 发送消息包
        /// </summary>
        /// <param name="bag">消息包</param>
        /// <param name="callback">回调</param>
        /// <param name="errorCallback">发送失败回调</param>
        /// <param name="timeoutValue">超时时间(ms)</param>
        /// <returns>发送结果 0成功</returns>
        public int SendMessageBag(CloudMessageBag bag, SendBagCallback callback, SendBagErrorCallback errorCallback, int timeoutValue = DEFAULT_TIMEOUT_VALUE)//v2.2
        {
            int result = 0;
                 
            // Sending happens only while the data socket reports that it is connected.
            if (this.IsOpen)
            {
                MessageBagResponseCallback<CloudMessageHead, CloudMessageBag> responseCallback = null;

                // A response callback is built only when callback is non-null, so an errorCallback
                // given without callback is never invoked.
                if (callback != null || errorCallback != null)//自己回调检查
                {
                    if (callback != null)//自己回调检查
                    {
                        if (responseCallback == null)
                        {
                            responseCallback = (comm, msgRnd, msgRst, isTimeout, userData) =>
                            {
                                // Here msgRst is the request that timed out; its OrderID is copied
                                // so the made-up reply pairs with it.
                                if (isTimeout)
                                {
                                    CloudMessageBag recvBag = new CloudMessageBag();
                                    recvBag.Head.OrderID = msgRst.Head.OrderID;
                                    recvBag.Head.ResultCode = CloudResultCode.Timeout;

                                    // On timeout exactly one callback runs: errorCallback with
                                    // ErrorType.Timeout and a null exception if one was given,
                                    // otherwise callback. Both receive the captured original bag
                                    // as the sent bag.
                                    if (errorCallback != null)
                                    {
                                        errorCallback(this, recvBag, bag, ErrorType.Timeout, null);
                                    }
                                    else if (callback != null)//自己回调检查
                                    {
                                        callback(this, recvBag, bag);
                                    }
                                }
                                else
                                {
                                    if (callback != null)//自己回调检查
                                    {
                                        callback(this, msgRnd, bag);
                                    }
                                }
                            };
                        }
                    }
                }

                // The base overload's return value becomes the result; the summary above documents
                // 0 as success.
                result = SendMessageBag(bag, responseCallback, timeoutValue, null);
            }
            else
            {
                // With no open socket nothing is sent and the method still returns 0. In that case
                // callback is invoked at once on the caller's thread with a Timeout reply, while
                // errorCallback is not called.
                if (callback != null && bag != null)
                {
                    CloudMessageBag recvBag = new CloudMessageBag();
                    recvBag.Head.OrderID = bag.Head.OrderID;
                    recvBag.Head.ResultCode = CloudResultCode.Timeout;
                    callback(this, recvBag, bag);
                }
            }
            return result;
        }

        /// <summary>
        /// 重新发送接收到的消息包
        /// </summary>
        /// <param name="bag"></param>
        public int TransferMessageBag(CloudMessageBag bag, SendBagCallback callback = null)//v2.1
        {
            int result = 0;

            if (bag != null)
            {
                // IsForwardMsg is false only for the duration of the send call and is set back to
                // true afterwards, whatever its value was before.
                bag.IsForwardMsg = false;

                // The reply is relabelled with the OrderID the bag carried before sending. For
                // example, a forwarded bag with OrderID 57 yields a reply whose OrderID is 57.
                int transferOrderID = bag.Head.OrderID;

                result = SendMessageBag(bag, (comm, msgRnd, msgRst) =>
                    {
                        // A null reply skips the callback. The made-up Timeout reply is non-null,
                        // so timeouts are relabelled and passed on too.
                        if (msgRnd != null)
                        {
                            msgRnd.Head.OrderID = transferOrderID;

                            if (callback != null)
                            {
                                callback(comm, msgRnd, msgRst);
                            }
                        }
                    });

                bag.IsForwardMsg = true;
            }

            return result;
        }

        #endregion

        #region 消息封包拆包协议方法

        public void CloseInnerComm()
        {
            // Closes only the data socket through CloseCore, without going through the base Close.
            CloseCore();
        }

        public override bool IsOpen
        {
            get 
            {
                bool result = false;

                // Reports false before BeginConnect, after a failed SetNotifyObject, and on
                // listening instances.
                if (m_uiOverlappedSocketComm != null)
                {
                    result = m_uiOverlappedSocketComm.IsConnected();
                }

                return result; 
            }
        }

        protected override void CloseCore()
        {
            if (m_uiOverlappedSocketComm != null)
            {
                // The field keeps the closed socket until the next BeginConnect replaces it.
                m_uiOverlappedSocketComm.Close();
            }
        }

        /// <summary>
        /// 异步方法调用, 确保该异步方法中的代码得以interop到main线程中
        /// </summary>
        /// <param name="method"></param>
        /// <param name="param"></param>
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // With no host dispatcher installed, the call is silently dropped. In that case the
            // Closed, Errored, Opened and ClientConnected events raised from socket callbacks
            // never reach subscribers.
            if (method != null && AsyncProcessCommMethod != null)
            {
                AsyncProcessCommMethod(method, param);
            }
        }
        protected virtual void DoEvents()
        {
            // This class never calls DoEvents itself; it does nothing unless the static
            // DoEventsCallback is set.
            if (DoEventsCallback != null)
            {
                DoEventsCallback();
            }
        }
        protected override unsafe void SendDataToRemote(byte[] data,object userData = null)
        {
            if (data != null)
            {
                //tcpComm发送数据到远程服务器
                if (m_uiOverlappedSocketComm != null)
                {
                    // Pinning keeps the array from moving while Write reads from the raw pointer,
                    // so no extra copy is made here.
                    fixed (byte* pinnedData = data)
                    {
                        m_uiOverlappedSocketComm.Write(((IntPtr)pinnedData), (uint)data.Length);
                    }
                }
            }
        }

        protected override void InitMessagePacker()
        {
            // Frames have a 28-byte head followed by a 4-byte check code at the end, matching
            // MsgHeadLength and CheckCodePosition below.
            InitMessagePacker(28, 4, CheckCodePosition.End);

            base.MessagePackager.ProtocolPackaging = "一卡通管理协议";
            base.MessagePackager.PackageFailed += MessagePackager_PackageFailed;

            // The packager's head, length and check-code hooks are routed to the private methods
            // in the callback region.
            base.MessagePackager.HeadChecker = (messageHeadInBytes) => { return HeadChecker(messageHeadInBytes); };
            base.MessagePackager.BodyLengthParser = (msgHead) => { return BodyLengthParser(msgHead); };
            base.MessagePackager.MessageChecker = (messageBytes, checkCodeBytes) => { return MessageChecker(messageBytes, checkCodeBytes); };
        }

        void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            // A framing failure drops the connection before the reason is logged.
            Close();
            Log.WriteLog(string.Format("因打包失败主动断开客户端的连接, 原因: {0}", e.PackageLog));
        }

        /// <summary>
        /// 定义该类型的消息包的头信息占几个字段
        /// </summary>
        public override int MsgHeadLength
        {
            get { return 28; }
        }

        /// <summary>
        /// 指定校验位在哪
        /// </summary>
        public override CheckCodePosition CheckCodePosition
        {
            get { return CheckCodePosition.End; }
        }

        protected override void Reconnect()
        {
            BeginConnect();
        }
        #endregion

        #region 回调方法
        private CloudMessageHead HeadChecker(byte[] messageHeadInBytes)
        {
            // The head bytes are parsed with CloudMessageHead.ParseHead and its result is returned
            // as is.
            return CloudMessageHead.ParseHead(messageHeadInBytes);
        }

        private int BodyLengthParser(CloudMessageHead msgHead)
        {
            //头 不校验 主体(tbl开头) 校验(bodyLength+校验码长度)
            int bodyLength = 0;

            if (msgHead != null)
            {
                //注意！！：由于新增加了Head.CheckCode字段，所以表示主体长度的msgHead.BodyLength可能为0，但是实际还是存在CheckCode字段在主体中
                //so，当主体长度为0的时候（计算CheckCode的时候实际是主体长度+4），通信中应该接收最后4个字节作为消息包的一部分
                bodyLength = msgHead.BodyLength + 4;
            }
            return bodyLength;
        }

        private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
        {
            bool result = false;

            // The message must hold at least a full 28-byte head and the check code exactly 4
            // bytes; anything else fails the check without logging.
            if (messageBytes != null && messageBytes.Length >= 28)
            {
                if (checkCodeBytes != null && checkCodeBytes.Length == 4)
                {
                    int index = 0;

                    // The sum over the message bytes is compared with the UInt32 read from the
                    // check-code bytes starting at index 0.
                    uint checkCode = Selnetix.Communication.CheckCodeAlgorithm.CheckCodeAlgorithmHelper.Sum(messageBytes);
                    uint msgCheckCode = BaseParseUtility.ReadUInt32(checkCodeBytes, ref index);
                    result = checkCode == msgCheckCode;

                    if (!result)
                    {
                        Log.WriteLog(string.Format("验证校验码出错!(计算的校验码: {0:X};接收的校验码: {1:X})", checkCode, msgCheckCode));
                    }
                }
            }

            return result;
        }

        protected override CloudMessageBag ParseMessageBag(CloudMessageHead messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
        {
            CloudMessageBag bag = null;

            if (messageHead != null)
            {
                // The bag is built from the head before the body is parsed. A body exception is
                // logged, and the partly filled bag is still returned; only a null head yields
                // null.
                bag = new CloudMessageBag(messageHead);

                try
                {
                    bag.ToBody(bodyByteArray);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("解析消息包(消息头: {1})失败, 原因: {0}", ex, messageHead));
                }
            }

            return bag;
        }

        /// <summary>
        /// 当远端通信端关闭当前通信时
        /// </summary>
        /// <param name="comm">UiOverlappedSocket对象</param>
        public void OnClose(UiOverlappedSocket comm)
        {
            //底层通信关闭 判定为非手动关闭
            base.IsManualClosed = false;

            // The Closed event is handed to the host dispatcher first; the socket is then closed
            // and disposed on the notifying thread.
            InvokeAsyncProcessCommMethod(new Action<EventArgs>(OnClosed), new EventArgs());

            if (comm != null)
            {
                comm.Close();
                comm.Dispose();
            }
        }

        /// <summary>
        /// 当TCP通信端出现异常时
        /// </summary>
        /// <param name="src">通信类发现内部错误的源代码标识</param>
        /// <param name="code">错误代码</param>
        /// <param name="comm">The dispatcher.</param>
        public void OnError(uint src, uint code, UiOverlappedSocket comm)
        {
            // In C#'s default unchecked context, source and code values above int.MaxValue turn
            // negative; for example 0xFFFFFFFF becomes -1.
            CommunicationErrorEventArgs communicationErrorEventArgs = new CommunicationErrorEventArgs((int)src, (int)code);
            InvokeAsyncProcessCommMethod(new Action<CommunicationErrorEventArgs>(OnErrored), communicationErrorEventArgs);

            if (comm != null)
            {
                comm.Close();
                comm.Dispose();
            }
        }

        /// <summary>
        /// 当远端通信端已连接时
        /// </summary>
        /// <param name="comm">UiOverlappedSocket对象</param>
        public void OnOpen(UiOverlappedSocket comm)
        {
            // On a client instance the connect callback runs synchronously on the socket's
            // notifying thread. It runs before State changes and before Opened is dispatched.
            if (IsClientCommunication == true)
            {
                if (m_ConnectCallback != null)
                {
                    m_ConnectCallback();
                    m_ConnectCallback = null;
                }

                // UnLogin marks a connected but unauthenticated client.
                this.State = CommunicationState.UnLogin;

                InvokeAsyncProcessCommMethod(new Action<EventArgs>(OnOpened), new EventArgs());
            }


            // On a listener, comm is the newly accepted socket. The new data instance shares this
            // listener's factory and registers itself as that socket's notify object. Instances
            // whose IsClientCommunication is null ignore OnOpen.
            if (IsClientCommunication == false)
            {
                CloudCommunication newCommunication = CreateDataCommunication(m_uiOverlappedSocketFactory, comm);

                if (newCommunication != null)
                {
                    // An exact runtime-type match is required; a subclass or base-class instance
                    // is rejected and only logged.
                    if (this.GetType() == newCommunication.GetType())
                    {
                        CommConnectedEventArgs connectedArgs = new CommConnectedEventArgs(newCommunication);
                        InvokeAsyncProcessCommMethod(new Action<CommConnectedEventArgs>(OnClientConnected), connectedArgs);
                    }
                    else
                    {
                        Log.WriteLog("创建数据通讯连接类型不与当前实例类型一致, 请检查是否重写了CreateDataCommunication方法!");
                    }
                }
                else
                {
                    Log.WriteLog("创建数据通讯连接失败, 请检查CreateDataCommunication方法!");
                }
            }
        }

        /// <summary>
        /// 当接收到远端通信端发来的数据时
        /// </summary>
        /// <param name="data">接收到的数据</param>
        /// <param name="len">数据的长度</param>
        /// <param name="comm">UiOverlappedSocket对象</param>
        public void OnRead(IntPtr data, int len, UiOverlappedSocket comm)
        {
            if (len > 0)
            {
                // The len bytes are copied from unmanaged memory into a new managed array, and
                // ReceiveDataFromRemote works on that copy. Calls with len of zero or less are
                // ignored.
                byte[] bufBytes = new byte[len];
                Marshal.Copy(data, bufBytes, 0, len);

                ReceiveDataFromRemote(bufBytes);
            }
        }

        /// <summary>
        /// 当数据已成功写入当前通信的输出缓冲区时
        /// </summary>
        /// <param name="write">已写入通信端输出缓冲区的数据长度</param>
        /// <param name="comm">UiOverlappedSocket对象</param>
        public void OnWrite(int write, UiOverlappedSocket comm)
        {

        }
        #endregion

        #region 事件
        /// <summary>
        /// 通信过程中出现错误的事件
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> Errored;
        /// <summary>
        /// OnError reaches this method through InvokeAsyncProcessCommMethod, so subscribers run on
        /// whatever thread the host dispatcher chooses.
        /// </summary>
        protected void OnErrored(CommunicationErrorEventArgs e)
        {
            if (Errored != null)
            {
                Errored(this, e);
            }
        }

        /// <summary>
        /// 当有远端的TCP数据通信请求连接到本端时触发
        /// </summary>
        public event EventHandler<CommConnectedEventArgs> ClientConnected;
        /// <summary>
        /// This is virtual so subclasses can react to new data instances before or instead of
        /// subscribers.
        /// </summary>
        protected virtual void OnClientConnected(CommConnectedEventArgs e)
        {
            if (ClientConnected != null)
            {
                ClientConnected(this, e);
            }
        }

        /// <summary>
        /// 侦听本地端口是否成功
        /// </summary>
        public event EventHandler<ListenOnPortEventArgs> ListenOnPortCompleted;
        private void OnListenOnPortCompleted(ListenOnPortEventArgs e)
        {
            // The event fires only when it has subscribers and a host dispatcher is installed. The
            // event delegate is passed with this instance and the args for the dispatcher to
            // invoke.
            if (ListenOnPortCompleted != null && AsyncProcessCommMethod != null)
            {
                //执行ListenOnPortCompleted事件
                AsyncProcessCommMethod(ListenOnPortCompleted, this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// The class adds nothing to ComCancelToken; SendMessageBagInSequenceCancelable casts the
    /// base's token to this type before passing it to cancelAction.
    /// </summary>
    public class TcpComCancelToken : ComCancelToken
    {

    } 
}
