/*
 * Routes message bags coming from a communicator to code registered by message ID. The constructor
 * creates the lookup tables and calls the virtual RegisterMessageBagHandler, so a subclass
 * override runs before the subclass constructor body. It then subscribes to MessageBagReceived
 * before calling Set, so no received message can arrive before the subscription exists. Each
 * received bag goes to ProcessMessageBag, which tries the delegate table first and then the
 * processor table. For an unregistered ID with a nonzero order ID, it may send one response for
 * each order ID. The two derived handler types only forward their constructors, and
 * MessageBagProcessor is a do-nothing base for per-ID processor objects.
 */
using Selnetix.Communication.Sockets;
using System.Collections.Generic;

namespace Selnetix.Communication
{
    /// <summary>
    /// Tcp客户端处理器(用于处理Tcp客户端以复合、分离、处理消息体MessageBag)
    /// 1. 为了区分同一类的子类, 必须用泛型类型作为父类的泛型参数, 于是将TcpClient定义为泛型类;
    /// 2. 为了定义等效类型(如: 强类型 == 弱类型), 于是将TMessageBagHead放在TcpClient的泛型参数里;
    /// 3. 需要异常捕获和发送消息不支持错误消息, 为了复用统一代码, 将TMessageBag作为泛型参数;
    /// 4. 一次性全部定义泛型参数, 可能会导致简单的类扩展复杂化!
    /// </summary>
    public class TcpClientHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// Tcp客户端
        /// </summary>
        private TcpClient<TMessageBagHead, TMessageBag> m_tcpClient;

        /// <summary>
        /// 消息体句柄字典
        /// </summary>
        private Dictionary<int, MessageBagHandler<TMessageBagHead, TMessageBag>> m_messageBagHandlerDic;

        /// <summary>
        /// 消息体处理对象字典
        /// </summary>
        private Dictionary<int, MessageBagProcessor<TcpClientHandler<TMessageBagHead, TMessageBag>, TMessageBagHead, TMessageBag>> m_messageBagProcessorDic;

        /// <summary>
        /// 不支持的消息订单(OrderID)号
        /// </summary>
        private HashSet<int> m_unsupportMsgOrderIDSet;

        /// <summary>
        /// 实例化Tcp客户端处理器
        /// </summary>
        /// <param name="tcpClient">Tcp客户端</param>
        public TcpClientHandler(TcpClient<TMessageBagHead, TMessageBag> tcpClient)
            : this(tcpClient as Communicator<TMessageBagHead, TMessageBag>)
        {
        }

        /// <summary>
        /// 实例化Tcp客户端处理器
        /// </summary>
        /// <param name="communicator">通讯对象</param>
        public TcpClientHandler(Communicator<TMessageBagHead, TMessageBag> communicator)
        {
            // 消息体句柄字典
            m_messageBagHandlerDic = new Dictionary<int, MessageBagHandler<TMessageBagHead, TMessageBag>>();

            // 消息体处理对象字典
            m_messageBagProcessorDic = new Dictionary<int, MessageBagProcessor<TcpClientHandler<TMessageBagHead, TMessageBag>, TMessageBagHead, TMessageBag>>();

            // 不支持的消息订单(OrderID)号
            m_unsupportMsgOrderIDSet = new HashSet<int>();

            // 设置通讯对象
            Communicator = communicator;

            // 注册消息体处理对象句柄
            RegisterMessageBagHandler();

            // 检查TCP客户端
            if (Communicator != null)
            {
                // Tcp客户端收到消息体(设置事件处理函数需要在开始接收数据之前)
                Communicator.MessageBagReceived += TcpClient_MessageBagReceived;

                // 开始接收数据
                Communicator.Set();
            }
        }

        /// <summary>
        /// Tcp客户端收到消息体
        /// </summary>
        /// <param name="sender">TCP客户端</param>
        /// <param name="e">消息体事件参数</param>
        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<TMessageBagHead, TMessageBag> e)
        {
            // 获取Tcp客户端
            var tcpClient = sender as Communicator<TMessageBagHead, TMessageBag>;

            // 获取消息体
            var messageBag = e.MessageBag;

            // 处理消息体
            ProcessMessageBag(tcpClient, messageBag);
        }

        /// <summary>
        /// 处理消息体(需要处理拥堵的消息, 因此这个函数可能会被重载)
        /// </summary>
        /// <param name="tcpClient">Tcp客户端</param>
        /// <param name="messageBag">消息体</param>
        public virtual void ProcessMessageBag(Communicator<TMessageBagHead, TMessageBag> tcpClient, TMessageBag messageBag)
        {
            // 检查消息体字典
            if (m_messageBagHandlerDic != null)
            {
                // 检查是否注册了该消息
                MessageBagHandler<TMessageBagHead, TMessageBag> messageBagHandler;
                // The bag and its Head must be non-null. A delegate registered for an ID takes
                // precedence over a processor registered for the same ID.
                if (m_messageBagHandlerDic.TryGetValue(messageBag.Head.MsgID, out messageBagHandler))
                {
                    // 调用处理消息体的句柄
                    messageBagHandler(tcpClient, messageBag);
                }
                else if (m_messageBagProcessorDic != null)
                {
                    // 获取消息体处理对象
                    MessageBagProcessor<TcpClientHandler<TMessageBagHead, TMessageBag>, TMessageBagHead, TMessageBag> messageBagProcessor;
                    // A processor also receives this handler, so it can reach Communicator and the
                    // other registrations.
                    if (m_messageBagProcessorDic.TryGetValue(messageBag.Head.MsgID, out messageBagProcessor))
                    {
                        // 调用消息体处理对象
                        messageBagProcessor.ProcessMessageBag(this, tcpClient, messageBag);
                    }
                    else if (tcpClient != null && tcpClient.IsOpen // Tcp客户端
                        && messageBag.Head.OrderID != 0)// 发送同订单号的消息, 倒换消息体头的交握类型为失败和响应类型
                    {
                        // 发送同订单号的响应消息(该消息体为失败消息, 且不是回调消息)
                        if (messageBag.IsFailed && !messageBag.IsCallbackMsg)
                        {
                            // 发送不支持消息(对方收到不支持消息后, 不再发送相应消息)
                            lock (m_unsupportMsgOrderIDSet)
                            {
                                // 判断消息订单号是否之前发送过不支持的消息
                                if (!m_unsupportMsgOrderIDSet.Contains(messageBag.OrderID))
                                {
                                    // 保证字典不溢出(最坏情况是: 发送支持的消息给发送端)
                                    if (m_unsupportMsgOrderIDSet.Count >= 100000)
                                    {
                                        // Once 100000 order IDs are recorded, the whole set is
                                        // cleared, so an order ID seen before the clear can be
                                        // answered again. The lock guards the set against
                                        // concurrent receive callbacks sharing this handler.
                                        m_unsupportMsgOrderIDSet.Clear();
                                    }

                                    // 保证消息只发送一次(如果对方发送支持消息, 再进该入判断, 达到死循环)
                                    m_unsupportMsgOrderIDSet.Add(messageBag.OrderID);

                                    // 发送响应消息
                                    tcpClient.SendResponseMessageBag(messageBag, messageBag.OrderID);

                                    // 获取IP和端口信息
                                    var remoteIPAddress = "";
                                    // These defaults are logged when the sender is not a
                                    // TcpClient.
                                    var remotePort = 0;
                                    // Only a TcpClient communicator exposes the remote address;
                                    // for other communicators the log shows an empty address and
                                    // port 0.
                                    var remoteTcpClient = tcpClient as TcpClient<TMessageBagHead, TMessageBag>;
                                    if (remoteTcpClient != null)
                                    {
                                        remoteIPAddress = remoteTcpClient.IPAddress;
                                        // These values are used only in the log line below.
                                        remotePort = remoteTcpClient.Port;
                                    }

                                    // 打印日志
                                    Selnetix.Comm.Log.WriteLog(string.Format("写不支持消息(IP: {3}; 端口: {4}; 消息类型: {0}; 消息ID: 0x{1:X} 事务号: {2})日志", messageBag.GetType(), messageBag.Head.MsgID, messageBag.Head.OrderID, remoteIPAddress, remotePort), Selnetix.Comm.LogLevel.Error); // 调试用日志
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理消息体
        /// </summary>
        /// <param name="tcpClient">客户端TCP</param>
        /// <param name="messageBag">消息体</param>
        public virtual void ProcessMessageBag(TcpClient<TMessageBagHead, TMessageBag> tcpClient, TMessageBag messageBag)
        {
            // 处理消息体
            ProcessMessageBag(tcpClient as Communicator<TMessageBagHead, TMessageBag>, messageBag);
        }

        /// <summary>
        /// Tcp客户端
        /// </summary>
        public TcpClient<TMessageBagHead, TMessageBag> TcpClient
        {
            get
            {
                // The cast is cached on first success. If Communicator is not a TcpClient, this
                // returns null and the cast is retried on each get.
                if (m_tcpClient == null)
                {
                    m_tcpClient = this.Communicator as TcpClient<TMessageBagHead, TMessageBag>;
                }

                return m_tcpClient;
            }
        }

        /// <summary>
        /// 通讯对象
        /// </summary>
        public Communicator<TMessageBagHead, TMessageBag> Communicator { get; private set; }

        /// <summary>
        /// 注册消息体处理对象句柄
        /// </summary>
        protected virtual void RegisterMessageBagHandler()
        {
        }

        /// <summary>
        /// 登记消息体句柄
        /// </summary>
        /// <param name="msgID">消息ID</param>
        /// <param name="messageBagHandler">消息体句柄</param>
        public void RegisterMessageBagHandler(int msgID, MessageBagHandler<TMessageBagHead, TMessageBag> messageBagHandler)
        {
            // The first registration for an ID wins and later ones are ignored without notice, so
            // replacing a handler requires UnregisterMessageBagHandler first.
            if (m_messageBagHandlerDic != null && !m_messageBagHandlerDic.ContainsKey(msgID))
            {
                m_messageBagHandlerDic.Add(msgID, messageBagHandler);
            }
        }

        /// <summary>
        /// 登记消息体处理对象句柄
        /// </summary>
        /// <param name="msgID">消息ID</param>
        /// <param name="messageBagProcessor">消息体处理对象</param>
        public void RegisterMessageBagProcessor(int msgID, MessageBagProcessor<TcpClientHandler<TMessageBagHead, TMessageBag>, TMessageBagHead, TMessageBag> messageBagProcessor)
        {
            // Same first-wins rule as the delegate table, applied separately, so an ID may have
            // both a delegate and a processor, and the delegate takes precedence in dispatch.
            if (m_messageBagProcessorDic != null && !m_messageBagProcessorDic.ContainsKey(msgID))
            {
                m_messageBagProcessorDic.Add(msgID, messageBagProcessor);
            }
        }

        /// <summary>
        /// 注销消息体句柄
        /// </summary>
        /// <param name="msgID">消息ID</param>
        public void UnregisterMessageBagHandler(int msgID)
        {
            // Unregistering removes the ID from both tables, so it clears both a delegate and a
            // processor registration.
            if (m_messageBagHandlerDic != null)
            {
                m_messageBagHandlerDic.Remove(msgID);
            }

            if (m_messageBagProcessorDic != null)
            {
                m_messageBagProcessorDic.Remove(msgID);
            }
        }

        /// <summary>
        /// 是否注册了消息体的处理函数
        /// </summary>
        public bool HasRegisterMessageBagHandler(int msgID)
        {
            var hasRegistered = false;
            if(m_messageBagHandlerDic != null)
            {
                // Returns true when the ID is found in either table. The constructor creates both
                // tables, so the guard above always passes for a constructed instance.
                hasRegistered = m_messageBagHandlerDic.ContainsKey(msgID) || m_messageBagProcessorDic.ContainsKey(msgID);
            }

            return hasRegistered;
        }

        /// <summary>
        /// 保持联系
        /// </summary>
        public virtual void KeepAlive()
        {
        }
    }

    /// <summary>
    /// 用于连接服务器端的TCP客户端的处理器
    /// </summary>
    public class TcpClientComHandler<TMessageBagHead, TMessageBag> : TcpClientHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// 实例化TCP通讯到服务器端的客户端处理器
        /// </summary>
        /// <param name="tcpClient">TCP客户端</param>
        public TcpClientComHandler(TcpClient<TMessageBagHead, TMessageBag> tcpClient)
            : base(tcpClient)
        {
        }
    }

    /// <summary>
    /// 消息体的处理器(处理消息体类数据以及定时器超时等)
    /// </summary>
    public class MessageBagProcessor<TcpClientHandler, TMessageBagHead, TMessageBag>
        where TcpClientHandler : Selnetix.Communication.TcpClientHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// 处理消息体
        /// </summary>
        /// <param name="tcpClientHandler">TCP客户端的处理器</param>
        /// <param name="sender">通讯对象</param>
        /// <param name="messageBag">消息体</param>
        public virtual void ProcessMessageBag(TcpClientHandler tcpClientHandler, object sender, TMessageBag messageBag)
        {
        }
    }

    /// <summary>
    /// 接收客户端TCP连接客户端的处理器
    /// </summary>
    public class TcpServerComHandler<TMessageBagHead, TMessageBag> : TcpClientHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// 实例化TCP客户端处理器
        /// </summary>
        /// <param name="tcpClient">TCP客户端</param>
        public TcpServerComHandler(TcpClient<TMessageBagHead, TMessageBag> tcpClient)
            : base(tcpClient)
        {
        }
    }
}
