/*
 * Wraps a native overlapped socket as a message-bag communicator that either connects out as a
 * client or listens and creates one new instance per accepted connection. The socket factory is
 * chosen through Mode and usually comes from one shared static factory. The socket reports back
 * through OnOpen, OnRead, OnClose and OnError, which feed bytes to the base packer or raise events
 * through the static AsyncProcessCommMethod. Received bytes are framed by a 12-byte head, checked
 * against a 4-byte check code and parsed into DHMessageBag objects that reach
 * ProcessMessageBagReceived. The send overloads adapt simple reply callbacks to the base response
 * callback and turn timeouts and closed connections into placeholder replies.
 */
namespace Selnetix.MelnoNex.Protocol {
	using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using Selnetix.Communication;
    using Selnetix.Comm;
    using Selnetix.Communication.CheckCodeAlgorithm;
    using Selnetix.MelnoNex.Cmd;
    using WelneTro.UiMessage;

    /// <summary>
    /// 联网Comm类(提供创建通讯, 接收通讯, 发送消息, 处理回应等功能)
    /// </summary>
    public partial class DHCommunication : Communicator<DHMessageHead, DHMessageBag>, IUiOverlappedSocket
    {
		/// <summary>
		/// Default timeoutValue of the four-argument SendMessageBag, passed unchanged to the base
		/// send.
		/// </summary>
		public const int DEFAULT_TIMEOUT_VALUE = 100000;

        /// <summary>
        /// 开始监听时传入的参数
        /// </summary>
        protected const int SLEEP_INTERVAL = 10;

        #region UiOverlappedSocket 变量
		/// <summary>
		/// 通讯数据的socket通讯对象[用来连接控制器]
		/// </summary>
		private UiOverlappedSocket m_uiOverlappedSocketComm;

        /// <summary>
        /// 监听的socket通讯对象
        /// </summary>
        private UiOverlappedSocket m_UiOverlappedSocketListen;

        /// <summary>
        /// Socket 工厂实例
        /// </summary>
        private UiOverlappedSocketFactory m_uiOverlappedSocketFactory;

        /// <summary>
        /// 静态socket工厂对象
        /// </summary>
        private static UiOverlappedSocketFactory s_uiOverlappedSocketFactory;
        #endregion
        
        /// <summary>
        /// 服务器连接回调
        /// </summary>
        protected Action m_ConnectCallback;

        /// <summary>
        /// 本地机器码
        /// </summary>
        private Byte[] m_machineCode;
        
		/// <summary>扩展参数</summary>
		private int[] m_extendParam = new int[2];

        /// <summary>
        /// 底层通讯模式
        /// </summary>
        private MsgBagSSLMode m_mode = MsgBagSSLMode.NotEncryption;

        /// <summary>
        /// 是否应该将消息包的回调函数在工作线程调用
        /// </summary>
        private Func<Int32, bool> m_shouldInvokeCallbackAtWorkThread;

        /// <summary>
        /// 构造器(传入服务器信息)
        /// </summary>
        public DHCommunication(ServerInfo serverInfo)
            : this()
        {
            // The chained private constructor has already set the defaults, hooked the handlers
            // and read the machine code; this adds the address and port that BeginConnect and
            // BeginListen read.
            ServerInfo = serverInfo;
        }

        /// <summary>
        /// UiOverlappedSocket构造
        /// </summary>
        /// <param name="uiOverlappedSocketFactory">Factory对象</param>
        /// <param name="uiOverlappedSocket">Socket对象</param>
        protected DHCommunication(UiOverlappedSocketFactory uiOverlappedSocketFactory, UiOverlappedSocket uiOverlappedSocket) 
            : this()
        {
            // Null marks an instance that wraps an accepted connection: OnOpen ignores it, and
            // MCCommunicator_Closed closes it when Closed is raised.
            IsClientCommunication = null;
            UseLittleOrderID = true;

            // If either argument is null the instance holds no socket, so IsOpen stays false and
            // SendMessageBag answers callbacks with the ParamsError placeholder.
            if (null != uiOverlappedSocketFactory && null != uiOverlappedSocket)
            {
                SetSocketFactory(uiOverlappedSocketFactory);
                // The socket is kept only when it accepts this instance as its notify target; on
                // false it is neither stored nor closed here, and nothing is logged.
                if (uiOverlappedSocket.SetNotifyObject(this))
                {
                    m_uiOverlappedSocketComm = uiOverlappedSocket;
                }
            }
            else
            {
                Log.WriteLog(string.Format("创建数据通讯对象失败, 原因: 底层通讯对象为空: {0}, 通讯对象工厂为空: {1}", null == uiOverlappedSocket, null == uiOverlappedSocketFactory), LogLevel.Error);
            }    
        }

        private DHCommunication()
        {
            // By default every message ID answers true to both predicates; setting
            // ShouldInvokeCallbackAtWorkThread later replaces only the callback predicate.
            ShouldFireMessageBagCallBackOnMainThread = (msgID) =>
            {
                return true;             
            };

            ShouldFireMessageBagReceivedOnMainThread = (msgID) =>
            {
                return true;
            };

            this.State = CommunicationState.Disconnect;
            this.RemoteStringMachineCode = "15E00C5E-314D-454B-871F-AA8CB8DF9126";

            byte[] machineCode;
            // If the machine code cannot be read, m_machineCode stays null and MachineCode returns
            // null.
            if (Selnetix.Comm.WinFunction.GetMachineCode(out machineCode))
            {
                m_machineCode = machineCode;
            }

            // Every received bag is routed to the virtual ProcessMessageBagReceived, which is
            // empty here, so subclasses supply the handling.
            MessageBagReceived += UiServerTcpCommunication_MessageBagReceived;
            Closed += MCCommunicator_Closed;
        }

        /// <summary>
        /// 客户端关闭事件
        /// </summary>
        private void MCCommunicator_Closed(object sender, EventArgs e)
        {
            // Only accepted-connection instances react; client and listener instances leave Closed
            // to their own subscribers.
            if(IsClientCommunication == null)
            {
                // Unsubscribing first keeps a Closed raised during the Close() below from running
                // this handler a second time.
                this.Closed -= MCCommunicator_Closed;
                Close();
            }
        }

        /// <summary>
        /// 设置通讯对象工厂
        /// </summary>
        /// <param name="uiOverlappedSocketFactory"></param>
        private void SetSocketFactory(UiOverlappedSocketFactory uiOverlappedSocketFactory)
        {
            // The previous factory is disposed before replacement, unless it is the shared static
            // factory that other instances still hold, or the same factory handed in again.
            if (null != m_uiOverlappedSocketFactory && m_uiOverlappedSocketFactory != s_uiOverlappedSocketFactory
                && m_uiOverlappedSocketFactory != uiOverlappedSocketFactory)
            {
                m_uiOverlappedSocketFactory.Dispose();
            }
            m_uiOverlappedSocketFactory = uiOverlappedSocketFactory;
        }

        /// <summary>
        /// 返回静态socket工厂对象
        /// </summary>
        /// <param name="socketType">工厂类型</param>
        /// <param name="threadCount">线程数</param>
        /// <returns>socket工厂对象</returns>
        private static UiOverlappedSocketFactory GetSocketFactory(UiOverlappedSocketFactory.SocketType socketType, uint threadCount)
        {
            // The static factory is created once, so socketType and threadCount only matter on
            // that first call; later calls return the same factory whatever type they ask for.
            if (null == s_uiOverlappedSocketFactory)
            {
                s_uiOverlappedSocketFactory = UiOverlappedSocketFactory.CreateObject(socketType, threadCount);
            }

            return s_uiOverlappedSocketFactory;
        }

        /// <summary>
        /// 收到消息包后的处理
        /// </summary>
        private void UiServerTcpCommunication_MessageBagReceived(object sender, MessageBagEventArgs<DHMessageHead, DHMessageBag> e)
        {
            // A thin forwarder, so subclasses override ProcessMessageBagReceived instead of
            // subscribing to the event.
            ProcessMessageBagReceived(sender, e);
        }

        /// <summary>
        /// 处理接收的消息包
        /// </summary>
        /// <param name="sender">触发类</param>        
        /// <param name="e">事件参数</param>
        protected virtual void ProcessMessageBagReceived(object sender, MessageBagEventArgs<DHMessageHead, DHMessageBag> e)
        {
        }

        /// <summary>
        /// 创建数据通讯连接
        /// </summary>
        /// <returns>连接对象, 如果返回null, 则为创建失败</returns>
        protected virtual DHCommunication CreateDataCommunication(UiOverlappedSocketFactory uiOverlappedSocketFactory, UiOverlappedSocket uiOverlappedSocket)
        {
            // OnOpen calls this for each accepted socket. An override must return its own runtime
            // type, because OnOpen drops an instance whose type differs from the listener's.
            return new DHCommunication(uiOverlappedSocketFactory, uiOverlappedSocket);
        }        

        /// <summary>
        /// 客户端开始连接
        /// </summary>
        /// <param name="callback">成功连接后的回调</param>
        public void BeginConnect(Action callback = null)
        {
            // Stored until OnOpen runs it once; Reconnect passes null, so a reconnect never
            // repeats the first caller's callback.
            m_ConnectCallback = callback;
            IsClientCommunication = true;
            // Marks this instance as a client and turns on the base class's automatic reconnect;
            // Reconnect, below, re-enters this method with a null callback.
            AutoReconnectEnabled = true;    
           
            // A null ServerInfo logs and raises Closed without touching Mode or the factory.
            if(null != ServerInfo)
            {
                string ip = ServerInfo.ServerAddress;
                int port = ServerInfo.ServerPort;
				// Client connections always use the unencrypted mode, and the assignment makes
				// sure a factory is set before CreateSocket is called.
				Mode = MsgBagSSLMode.NotEncryption;
                // A null or empty address, or a port of 0 or less, logs and raises Closed
                // synchronously without creating a socket.
                if (!string.IsNullOrEmpty(ip) && port > 0)
                {
                    // The outgoing socket gets port 0 and the any-address; the remote endpoint is
                    // given only to Connect below.
                    m_uiOverlappedSocketComm = m_uiOverlappedSocketFactory.CreateSocket(this, 0U, "0.0.0.0");
                    if(null != m_uiOverlappedSocketComm)
                    {
                        // Connecting lasts until OnOpen sets UnLogin.
                        State = CommunicationState.Connecting;

                        //接收超时与原管理协议保持一致 [60 * 1000]
                        m_uiOverlappedSocketComm.SetReceiveTimeout(60 * 1000);
                        m_uiOverlappedSocketComm.Connect(ip, port);
                    }
                    else
                    {
                        // No socket could be created, so Closed is raised at once instead of going
                        // through AsyncProcessCommMethod.
                        OnClosed(new System.EventArgs());    
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("连接到远端电脑失败, IP地址: {0}, 端口: {1}", ip, port), LogLevel.Error);                    
                    OnClosed(new System.EventArgs());
                }
            }
            else
            {
                Log.WriteLog(string.Format(string.Format("连接到远端电脑失败, 服务器信息对象为空!")), LogLevel.Error);
                OnClosed(new System.EventArgs());
            }  
        }

        /// <summary>
        /// 服务器端开始监听 [开始监听后, 当有用户连接时, 做相应的处理]
        /// </summary>
        public void BeginListen()
        {
            // Marks this instance as the listener, so each OnOpen wraps an accepted socket in a
            // new instance instead of completing a client connect.
            IsClientCommunication = false;
            if (null != ServerInfo)
            {
                string ip = ServerInfo.ServerAddress;
                int port = ServerInfo.ServerPort;

                if (null == ip || 0 == ip.Length)
                {
                    ip = "0.0.0.0";
                }

                if(!Regex.IsMatch(ip, @"^(\d{1,3}\.){3}\d{1,3}$"))
                {
                    //IP地址校验失败时仅记录日志
                    Log.WriteLog(string.Format("开始监听失败, IP地址: {0}, 端口: {1}", ip, port), LogLevel.Error);
                }

                // A port of 0 or less is rejected here, so the listener never asks for a port of
                // 0.
                if (port > 0)
                {
                    // Unlike BeginConnect this keeps the current Mode; reassigning it makes sure
                    // m_uiOverlappedSocketFactory is set when no factory exists yet.
                    Mode = m_mode;
                    // The listener socket is created with the configured port and address, and
                    // with this instance as its notify target.
                    m_UiOverlappedSocketListen = m_uiOverlappedSocketFactory.CreateSocket(this, (uint)port, ip);
                    if (null != m_UiOverlappedSocketListen)
                    {
                        // SLEEP_INTERVAL (10) is the argument handed to Listen; the boolean result
                        // becomes IsSucceed in the completion event.
                        bool bCompleteSet = m_UiOverlappedSocketListen.Listen(SLEEP_INTERVAL);

						if(bCompleteSet)
						{
							// 创建第二个Socket开始IOCP
							var comms = m_uiOverlappedSocketFactory.CreateSocket(this, m_UiOverlappedSocketListen, 0);
							// Closed is raised when the accept socket cannot be created, but the
							// completion event below still carries bCompleteSet.
							if(null == comms)
							{
								this.OnClosed(new System.EventArgs());
							}
						}

                        // Raised whether or not Listen succeeded, so subscribers must read
                        // IsSucceed; it is dropped when AsyncProcessCommMethod is null.
                        OnListenOnPortCompleted(new ListenOnPortEventArgs(port, bCompleteSet));
                    }
                    else
                    {
                        OnClosed(new System.EventArgs());
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("开始监听失败, IP地址: {0}, 端口: {1}", ip, port), LogLevel.Error);
                    OnClosed(new System.EventArgs());
                }
            }
            else
            {
                Log.WriteLog(string.Format(string.Format("开始监听失败, 服务器信息对象为空!")), LogLevel.Error);
                OnClosed(new System.EventArgs());
            }
        }
        
		/// <summary>
		/// 关闭正在监听的端口
		/// </summary>
		public void EndListen()
		{
            // Only the listening socket is closed and the field keeps its reference; this method
            // does not touch instances created for accepted connections.
            if (null != m_UiOverlappedSocketListen)
            {
                m_UiOverlappedSocketListen.Close();                
            }
        }

        public bool SetMaxSendBufferSize(ulong bufferSize)
        {
            Log.WriteLog(string.Format(string.Format("新接口未提供SetMaxSendBufferSize的实现")), LogLevel.Error);
            return false;
        }


        public int SendMessageBag(DHMessageBag bag)
        {
            // Casting null to SendBagCallback selects the two-callback overload; with no callback,
            // no response wrapper is built.
            return SendMessageBag(bag, (SendBagCallback)null);
        }

		public int SendMessageBag(DHMessageBag bag, SendBagCallback callback)
		{
			return SendMessageBag(bag, callback, null);
		}

		public int SendMessageBag(DHMessageBag bag, SendBagCallback callback, SendBagErrorCallback errorCallback, int timeoutValue = DEFAULT_TIMEOUT_VALUE)
		{
			// Stays 0 when the connection is not open and nothing was sent.
			int result = 0;
			if(IsOpen)
			{
				// Built only when callback is non-null. If only errorCallback is given, this stays
				// null, errorCallback is never called and the base send gets no wrapper.
				MessageBagResponseCallback<DHMessageHead, DHMessageBag> callbackTemp = null;
				if(null != callback || null != errorCallback)
				{
					if(null != callback)
					{
						callbackTemp = (comm, msgRnd, msgRst, isTimeout, userData) =>
						{
							if(isTimeout)
							{
								// On timeout a placeholder reply with message ID 0 carries the
								// request's OrderID and ParamsError so callers can match and
								// reject it.
								DHMessageBag newMsgRnd = new DHMessageBag(0);
								newMsgRnd.Head.OrderID = msgRst.Head.OrderID;
								newMsgRnd.Head.ResultCode = DHResultCode.ParamsError;

								// On timeout errorCallback takes precedence and callback then gets
								// nothing; callback receives the placeholder only when no
								// errorCallback was given.
								if(null != errorCallback)
								{
									errorCallback.Invoke(this, newMsgRnd, bag, ErrorType.Timeout, null);
								}
								else
								{
									if(null != callback)
									{
										callback.Invoke(this, newMsgRnd, bag);
									}
								}
							}
							else
							{
								if(null != callback)
								{
									// Normal replies pass through with the original bag as the
									// request argument, not the msgRst the base layer supplies.
									callback.Invoke(this, msgRnd, bag);
								}
							}
						};
					}
				}

				// The base overload performs the send and returns the value this method reports.
				result = SendMessageBag(bag, callbackTemp, timeoutValue);
			}
			else
			{
				// When the connection is closed, callback is called synchronously with the same
				// placeholder shape as a timeout. errorCallback is not called and nothing is sent.
				if(null != callback && null != bag)
				{
					DHMessageBag newMsgRnd = new DHMessageBag(0);
					newMsgRnd.Head.OrderID = bag.Head.OrderID;
					newMsgRnd.Head.ResultCode = DHResultCode.ParamsError;

					callback.Invoke(this, newMsgRnd, bag);
				}
			}

			return result;
		}

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msgID">消息ID</param>
        /// <param name="paramList">参数列表</param>
        /// <param name="callback">消息回调委托</param>
        /// <returns>顺序号</returns>
        public int SendMessageBag(int msgID, List<object> paramList, SendBagCallback callback)
        {
            // Wraps msgID and paramList in a new bag, with paramList stored as MessageData as
            // given.
            DHMessageBag msgBag = new DHMessageBag(msgID);
            msgBag.MessageData = paramList;
            return SendMessageBag(msgBag, callback, null);
        }

        /// <summary>
        /// 按顺序发送多个消息包
        /// </summary>
        /// <param name="messageBagList">消息包列表</param>
        /// <param name="callback">消息包响应回调方法, print (MsgBagRnd, MsgBagRst) </param>
        /// <param name="stopWhenFail">发送消息包失败时是否停止发送</param>
        /// <param name="sendCompeletedCallback">消息发送完成后的回调</param>
        /// <param name="args">[用户自定义] 用户参数, 将传给消息发送完成后的回调委托</param>
        public void SendMessageBagInSequence(List<DHMessageBag> messageBagList, SendBagCallback callback = null, bool stopWhenFail = false, Delegate sendCompeletedCallback = null, params object[] args)
        {
            // Same as the cancelable overload, with no cancel token and no cancel action.
            SendMessageBagInSequenceCancelable(messageBagList, callback, stopWhenFail, null, null, sendCompeletedCallback, args);            
        }

        /// <summary>
        /// 按顺序发送多个消息包, 并支持中断功能
        /// </summary>
        /// <param name="messageBagList">消息包列表</param>
        /// <param name="callback">消息包响应回调方法, print (MsgBagRnd, MsgBagRst) </param>
        /// <param name="stopWhenFail">发送消息包失败时是否停止发送</param>
        /// <param name="tcpComCancelToken">取消标识</param>
        /// <param name="cancelAction">取消消息发送时的回调, print (TcpComCancelToken)</param>
        /// <param name="sendCompeletedCallback">消息发送完成后的回调</param>
        /// <param name="args">[用户自定义] 用户参数, 将传给消息发送完成后的回调委托</param>
        public void SendMessageBagInSequenceCancelable(List<DHMessageBag> messageBagList, SendBagCallback callback = null, bool stopWhenFail = false, TcpComCancelToken tcpComCancelToken = null, Action<DHCommunication, TcpComCancelToken> cancelAction = null, Delegate sendCompeletedCallback = null, params object[] args)
        {
            MessageBagResponseCallback<DHMessageHead, DHMessageBag> callbackTemp = null;
            // With no callback, callbackTemp stays null and only the cancel adapter and completion
            // callback are passed on.
            if (null != callback)
            {
                if (null == callbackTemp)
                {
                    callbackTemp = (comm, msgRnd, msgRst, isTimeout, userData) =>
                    {
                        if (null != callback)
                        {
                            if (isTimeout)
                            {
                                // A timeout reaches callback as a reply with ID 0, the request's
                                // OrderID and ParamsError, the same shape SendMessageBag uses.
                                DHMessageBag msgRndTemp = new DHMessageBag(0);
                                msgRndTemp.Head.OrderID = msgRst.Head.OrderID;
                                msgRndTemp.Head.ResultCode = DHResultCode.ParamsError;
                                // The as-cast yields null if the base passes a communicator that
                                // is not a DHCommunication.
                                callback(comm as DHCommunication, msgRndTemp, msgRst);
                            }
                            else
                            {
                                callback(comm as DHCommunication, msgRnd, msgRst);
                            }
                        }
                    };
                }
            }

            // The cancel adapter always exists, even when cancelAction is null. It forwards the
            // token cast to TcpComCancelToken, which is null for any other ComCancelToken type.
            SendMessageBagInSequenceCancelable(messageBagList, callbackTemp, null, stopWhenFail, tcpComCancelToken, (communicator, comCancelToken) =>
            {
                if (null != cancelAction)
                {
                    cancelAction(communicator as DHCommunication, comCancelToken as TcpComCancelToken);
                }
            }, sendCompeletedCallback, args);
        }

        /// <summary>
		/// 转发消息[转发消息包后, 提供回调等功能]
		/// </summary>
		/// <param name="bag">转发的消息包</param>
		/// <param name="callback">回调</param>
        public int TransferMessageBag(DHMessageBag bag, SendBagCallback callback = null)
        {
            int result = 0;
			if(null != bag)
			{
				// IsForwardMsg is false only while this send runs and is set to true afterwards,
				// whatever its earlier value, even though the reply may come later.
				bag.IsForwardMsg = false;	//转发消息的类型, 需要设置为false	

				// The OrderID is captured before sending, so each reply, including a timeout
				// placeholder, is restamped with it before callback sees it.
				int transferOrderID = bag.Head.OrderID;
				result = SendMessageBag(bag, (comm, msgRnd, msgRst) =>
				{
					// A null reply is dropped without calling callback.
					if(null != msgRnd)
					{
						msgRnd.Head.OrderID = transferOrderID;
						if(null != callback)
						{
							callback(comm, msgRnd, msgRst);
						}
					}
				});
				bag.IsForwardMsg = true;
			}
            return result;
        }

        /// <summary>
        /// 关闭内部通讯
        /// </summary>
        public void CloseInnerComm()
        {
            // Closes only the data socket; the listening socket and AutoReconnectEnabled are left
            // as they are.
            CloseCore();
        }
    }

    /// <summary>
    /// 联网Comm类(公共属性)
    /// </summary>
    public partial class DHCommunication
    {
        /// <summary>
        /// 服务器通讯信息
        /// </summary>
        public ServerInfo ServerInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 本地机器码
        /// </summary>
        public byte[] MachineCode
        {
            get
            {
                return m_machineCode;
            }
            set
            {
                m_machineCode = value;
            }
        }

        /// <summary>
        /// 远程主机机器码列表(外部提前已知的)
        /// </summary>
        public List<byte[]> RemoteMACList
        {
            get;
            set;
        }

        /// <summary>
        /// 字符类型的机器码
        /// </summary>
        public string RemoteStringMachineCode
        {
            get;
            set;
        }

        /// <summary>
        /// 远程主机机器码(连接远程主机后, 远程主机返回的机器码, 所以会动态变化)
        /// </summary>
        public byte[] RemoteMachineCode
        {
            get;
            set;
        }

        /// <summary>
        /// 当前连接的主工作站ID(0代表当前连接为从工作站)
        /// </summary>
        public int MainWorkstationId
        {
            get;
            set;
        }

        /// <summary>
        /// 工作站ID, 通讯发起方[主工作站]为0XFF
        /// </summary>
        public int ThisWorkstationId
        {
            get;
            set;
        }

        /// <summary>
        /// 最上层服务器节点的ID(0代表当前就是最上层的服务器节点));
        /// </summary>
        public int TopLevelServerNodeID
        {
            get;
            set;
        }

        /// <summary>
        /// 本次连接的状态
        /// </summary>
        public CommunicationState State
        {
            get;
            set;
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public int ServerPort
        {
            get
            {
                int serverPort = 0;
                // Reads 0 and ignores writes when ServerInfo is null; otherwise it is the same
                // value that BeginConnect and BeginListen use.
                if (null != ServerInfo)
                {
                    serverPort = ServerInfo.ServerPort;
                }

                return serverPort;
            }
            set
            {
                if (null != ServerInfo)
                {
                    ServerInfo.ServerPort = value;
                }
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get;
            set;
        }

		/// <summary>扩展参数</summary>
		public int[] ExtendParam
		{
			get
			{
				// Defaults to a two-element array of zeros; the setter stores the given array as
				// is, null included.
				return m_extendParam;
			}
			set
			{
				m_extendParam = value;
			}
		}

        /// <summary>
        /// 底层通讯模式
        /// </summary>
        public MsgBagSSLMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                // Once a factory exists, assigning the current mode does nothing; before that, any
                // assignment sets up a factory.
                if (null == m_uiOverlappedSocketFactory || m_mode != value)
                {
                    m_mode = value;

                    switch(m_mode)
                    {
                    // Both encryption modes and NotSet select the SSL factory, and NotEncryption
                    // selects TCP; any other value changes m_mode but keeps the current factory.
                    case MsgBagSSLMode.ClientEncryption:
						case MsgBagSSLMode.ServerEncryption:
						case MsgBagSSLMode.NotSet:
							{
								// The threadCount of 0 reaches CreateObject only if the static
								// factory does not exist yet.
								SetSocketFactory(GetSocketFactory(UiOverlappedSocketFactory.SocketType.SSL, 0));
							}
							break;

						case MsgBagSSLMode.NotEncryption:
							{
								SetSocketFactory(GetSocketFactory(UiOverlappedSocketFactory.SocketType.TCP, 0));
							}
							break;

						default:
							{
								// 其他不需要设置底层通讯
							}
							break;
                    }
                }
            }
        }

        /// <summary>
        /// 是否是客户端连接
        /// </summary>
        public bool? IsClientCommunication
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 是否是手动关闭[开启了自动重联, 且自动重联设置为true时, 手动关闭不触发自动重连机制]
        /// </summary>
        public bool IsManualClose
        {
            get
            {
                return IsManualClosed;
            }
        }

        /// <summary>
        /// 异步处理通讯调用的方法
        /// </summary>
        public static AsyncProcessCommCallBack AsyncProcessCommMethod
        {
            get;
            set;
        }

        /// <summary>
        /// 执行循环
        /// </summary>
        public static Action DoEventsCallback
        {
            get;
            set;
        }

        /// <summary>
        /// 是否需要调用ParseMsgOnThread
        /// </summary>
        public bool ShouldParseMsgOnThread
        {
            get;
            set;
        }

        /// <summary>
        /// 是否应该将消息包的回调函数在工作线程调用
        /// </summary>
        public Func<Int32, bool> ShouldInvokeCallbackAtWorkThread
        {
            get
            {
                return m_shouldInvokeCallbackAtWorkThread;
            }
            set
            {
                // Assigning the same delegate does nothing. Otherwise the main-thread callback
                // predicate is rebuilt as its negation: true for message 5 makes the main-thread
                // predicate false for 5.
                if (m_shouldInvokeCallbackAtWorkThread != value)
                {
                    m_shouldInvokeCallbackAtWorkThread = value;
                    if (null == m_shouldInvokeCallbackAtWorkThread)
                    {
                        // Null clears the main-thread predicate too, replacing the always-true
                        // default set in the constructor.
                        ShouldFireMessageBagCallBackOnMainThread =  null;                
                    }
                    else
                    {
                        ShouldFireMessageBagCallBackOnMainThread = (msgID) =>
                        {
                            // The lambda reads the field at call time, so it always uses the
                            // predicate set at that moment.
                            return !m_shouldInvokeCallbackAtWorkThread(msgID);
                        };
                    }
                }
            }
        }

        /// <summary>
        /// remote end point ip
        /// </summary>
        public string RemoteEndPointIP
        {
            get
            {
                string remoteEndPoint = "";
                // Empty string when no data socket is held, for example on a listener instance.
                if (null != m_uiOverlappedSocketComm)
                {
                    remoteEndPoint = m_uiOverlappedSocketComm.GetPeerAddr();
                }

                return remoteEndPoint;
            }           
        }
    }

    /// <summary>
    /// 联网Comm类(通讯实现)
    /// </summary>
    partial class DHCommunication
    {        
        public override int TimeoutCheckInterval
        {
            get
            {
                return 2000;
            }
        }

        // 调用异步处理方法[由于读取数据调用方式采用回调方式, 所以调用该方法参数用{[IAsyncResult ar] or [object state]}方式传递或不使用函数(参数由调用方负责释放), 调用时通过Delegate.BeginInvoke完成]
        protected override void InvokeAsyncProcessCommMethod(Delegate method, params object[] param)
        {
            // If either is null the call is silently dropped, so without AsyncProcessCommMethod
            // the Closed, Errored, Opened and ClientConnected events raised from the socket
            // callbacks never fire.
            if (null != method && null != AsyncProcessCommMethod)
            {
                AsyncProcessCommMethod(method, param);
            }
        }     

        protected virtual void DoEvents()
        {
            // Does nothing unless DoEventsCallback is set.
            if(null != DoEventsCallback)
            {
                DoEventsCallback();
            }
        }

        /// <summary>
        /// 关闭内部
        /// </summary>
        protected override void CloseCore()
        {
            if (null != m_uiOverlappedSocketComm)
            {
                // Only the data socket is closed; the listening socket is left to EndListen.
                m_uiOverlappedSocketComm.Close();                
            }
        }

        /// <summary>
        /// 是否打开[用于断线重连]
        /// </summary>
        public override bool IsOpen
        {
            get
            {
                bool isOpen = false;
                // False when no data socket is held, as on a listener or when the notify object
                // was rejected.
                if (null != m_uiOverlappedSocketComm)
                {
                    isOpen = m_uiOverlappedSocketComm.IsConnected();
                }

                return isOpen;
            }
        }

        /// <summary>
        /// 发送数据到远程主机
        /// </summary>
        /// <param name="data"></param>
        /// <param name="userData"></param>
        protected override unsafe void SendDataToRemote(byte[] data, object userData = null)
        {
            // Null data or a missing socket drops the send without any error.
            if (null != data && null != m_uiOverlappedSocketComm)
            {
                // Pinning keeps the array from moving while Write reads it through the raw
                // pointer; the pin ends when the block exits.
                fixed (byte* dataPointer = data)
                {
                    m_uiOverlappedSocketComm.Write((IntPtr)dataPointer, (uint)data.Length);
                }
            }
        }

        /// <summary>
        /// 初始化消息打包/解包对象, 用来实现MessageBag数据流的接收
        /// </summary>
        protected override void InitMessagePacker()
        {
            // Header length 12, matching MsgHeadLength, and CheckCodePosition.Begin, matching the
            // property below.
            InitMessagePacker(12, 0, CheckCodePosition.Begin);

            MessagePackager.ProtocolPackaging = "大华通讯管理协议";
            MessagePackager.PackageFailed += MessagePackager_PackageFailed;

            //消息头解析方法
            MessagePackager.HeadChecker = HeadChecker;
            //消息体长度解析方法
            MessagePackager.BodyLengthParser = BodyLengthParser;

            // MessageChecker compares the helper's Sum of the message bytes with the received
            // 4-byte code and returns false on a mismatch.
            MessagePackager.MessageChecker = MessageChecker;
        }

        /// <summary>
        /// 处理解析失败事件
        /// </summary>
        private void MessagePackager_PackageFailed(object sender, MessagePackageEventArgs e)
        {
            // Closing drops the connection whose stream could not be framed, and the log records
            // the packager's reason.
            Close();
            Log.WriteLog(string.Format("因打包失败主动断开客户端的连接, 原因: {0}", e.PackageLog), LogLevel.Error);
        }

        public override int MsgHeadLength
        {
            get
            {
                // Must match the 12 passed to InitMessagePacker and the minimum length that
                // MessageChecker accepts.
                return 12;
            }
        }

        public override CheckCodePosition CheckCodePosition
        {
            get 
            {
                return CheckCodePosition.Begin;
            }
        }


        /// <summary>
        /// 断线后重新连接
        /// </summary>
        protected override void Reconnect()
        {
            // A reconnect starts a fresh client connect with a null callback, so the original
            // connect callback is not run again.
            BeginConnect(null);        
        }

		/// <summary>消息头解析方法</summary>
		private DHMessageHead HeadChecker(byte[] messageHeadInBytes)
		{
			return DHMessageHead.ParseHead(messageHeadInBytes);
		}

		/// <summary>消息体长度解析方法</summary>
		private int BodyLengthParser(DHMessageHead msgHead)
		{
			// A null head yields a body length of 0 instead of an exception.
			int bodyLength = 0;
			if(null != msgHead)
			{
				bodyLength = msgHead.BodyLength;
			}
			return bodyLength;
		}

		/// <summary>验证消息校验码</summary>
		private bool MessageChecker(byte[] messageBytes, byte[] checkCodeBytes)
		{
			bool isMatch = false;

			// Fewer than 12 message bytes or fewer than 4 check-code bytes fail the check without
			// a log entry.
			if(null != messageBytes && messageBytes.Length >= 12
				&& null != checkCodeBytes && 4 <= checkCodeBytes.Length)
			{
				int checkCodeOffset = 0;

				uint messageCheckCode = CheckCodeAlgorithmHelper.Sum(messageBytes);
				// Only the first 4 check-code bytes are read, from offset 0; any extra bytes are
				// ignored.
				uint receivedCheckCode = BaseParseUtility.ReadUInt32(checkCodeBytes, ref checkCodeOffset);

				isMatch = (messageCheckCode == receivedCheckCode);
				if(!isMatch)
				{
					Log.WriteLog(string.Format("验证校验码出错!(计算的校验码: {0:X};接收的校验码: {1:X})", messageCheckCode, receivedCheckCode), LogLevel.Error);
				}
			}

			return isMatch;
		}

		/// <summary>
		/// 解析消息包
		/// </summary>
		/// <param name="messageHead">消息头</param>
		/// <param name="bodyByteArray">消息体</param>
		/// <param name="checkCodeArray">消息校验码</param>
		/// <returns>消息包[消息头为空时为null]</returns>
		protected override DHMessageBag ParseMessageBag(DHMessageHead messageHead, byte[] bodyByteArray, byte[] checkCodeArray)
		{
			DHMessageBag messageBag = null;
			if(null != messageHead)
			{
				// The bag is created from the head before the body is parsed, so it exists even if
				// ToBody throws.
				messageBag = new DHMessageBag(messageHead);
				try
				{
					messageBag.ToBody(bodyByteArray);
				}
				catch (Exception exception)
				{
					// A body that fails to parse is logged, and the bag is still returned, not
					// null, with whatever ToBody had set.
					Log.WriteLog(string.Format("解析消息包(消息头: {1})失败, 原因: {0}", exception, messageHead), LogLevel.Error);
				}
			}

			return messageBag;
		}

        #region IUiOverlappedSocket
        /// <summary>
        /// Closed is queued through AsyncProcessCommMethod, then the reporting socket is closed and
        /// disposed here.
        /// </summary>
        public void OnClose(UiOverlappedSocket comm)
        {
            // 通过异步处理方法触发关闭事件
            InvokeAsyncProcessCommMethod(new Action<EventArgs>(OnClosed), new EventArgs());

            if (null != comm)
            {
                comm.Close();
                comm.Dispose();
            }
        }

        // 错误回调 => 关闭并释放UiOverlappedSocket对象
        public void OnError(uint src, uint code, UiOverlappedSocket comm)
        {
            // The unsigned source and code are cast to int; in an unchecked context, values above
            // int.MaxValue come out negative.
            CommunicationErrorEventArgs commErrorEventArg = new CommunicationErrorEventArgs((int)src, (int)code);
            InvokeAsyncProcessCommMethod(new Action<CommunicationErrorEventArgs>(OnErrored), commErrorEventArg);
            // After an error the socket is also closed and disposed, the same as in OnClose.
            if (null != comm)
            {
                comm.Close();
                comm.Dispose();
            }
        }

        // 用于监听和连接
        public void OnOpen(UiOverlappedSocket comm)
        {
            // Client branch: the connect callback runs directly inside this call and is then
            // cleared, so it fires once per BeginConnect; Opened is dispatched through
            // AsyncProcessCommMethod instead.
            if (IsClientCommunication == true && IsClientCommunication.HasValue)
            {
                if(null != m_ConnectCallback)
                {
                    m_ConnectCallback();
                    m_ConnectCallback = null;
				}

				// UnLogin replaces Connecting once the socket is open.
				State = CommunicationState.UnLogin;

                InvokeAsyncProcessCommMethod(new Action<EventArgs>(OnOpened), new System.EventArgs());       
            }

            // Listener branch: comm is the newly accepted socket, and the new instance shares the
            // listener's factory.
            if (IsClientCommunication == false && IsClientCommunication.HasValue)
            {
                DHCommunication dvrCommunication = CreateDataCommunication(m_uiOverlappedSocketFactory, comm);
                if (null != dvrCommunication)
                {
                    // An instance of another type is logged here, and it is neither announced nor
                    // closed.
                    if (this.GetType() == dvrCommunication.GetType())
                    {
                        CommConnectedEventArgs commConnectedEventArgs = new CommConnectedEventArgs(dvrCommunication);
                        InvokeAsyncProcessCommMethod(new Action<CommConnectedEventArgs>(OnClientConnected), commConnectedEventArgs);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建数据通讯连接类型不与当前实例类型一致, 请检查是否重写了CreateDataCommunication方法!"), LogLevel.Error);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("创建数据通讯连接失败, 请检查CreateDataCommunication方法!"), LogLevel.Error);
                }
            }
        }

        // 处理数据
        public void OnRead(IntPtr data, int len, UiOverlappedSocket comm)
        {
            // Zero or negative lengths are ignored; otherwise the bytes are copied into a new
            // managed array before ReceiveDataFromRemote gets them.
            if (0 < len)
            {
                byte[] buf = new byte[len];
                Marshal.Copy(data, buf, 0, len);
                ReceiveDataFromRemote(buf);
            }
        }

        // 不处理
        public void OnWrite(int write, UiOverlappedSocket comm)
        {
        }
        #endregion
    }

    /// <summary>
    /// 联网Comm类(事件定义)
    /// </summary>
    partial class DHCommunication
    {
        /// <summary>
        /// 通讯发生错误的事件
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> Errored;
        protected void OnErrored(CommunicationErrorEventArgs e)
        {
            // Raised synchronously on the calling thread; OnError reaches this method through
            // AsyncProcessCommMethod.
            if (null != Errored)
            {
                Errored(this, e);
            }
        }

        /// <summary>
        /// 客户端连接
        /// </summary>
        public event EventHandler<CommConnectedEventArgs> ClientConnected;
        protected virtual void OnClientConnected(CommConnectedEventArgs e)
        {
            // Virtual, so a subclass can see each accepted instance before subscribers get it.
            if (null != ClientConnected)
            {
                ClientConnected(this, e);
            }
        }

        /// <summary>
        /// 监听完成后触发
        /// </summary>
        public event EventHandler<ListenOnPortEventArgs> ListenOnPortCompleted;
        private void OnListenOnPortCompleted(ListenOnPortEventArgs e)
        {
            // Unlike the other raisers, this one needs AsyncProcessCommMethod: the event delegate,
            // sender and args are handed to it instead of being invoked here.
            if (null != ListenOnPortCompleted && null != AsyncProcessCommMethod)
            {
                AsyncProcessCommMethod(ListenOnPortCompleted, this, e);
            }
        }
    }
}
