using System;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets
{
    /// <summary>
    /// 监听套接字
    /// </summary>
    /// <typeparam name="TMessageBagHead">消息包头类型</typeparam>
    /// <typeparam name="TMessageBag">消息包类型</typeparam>
    /// <typeparam name="TTcpClient">Tcp客户端类型</typeparam>
    internal class ListenScoketHandler<TMessageBagHead, TMessageBag, TTcpClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient : TcpClient<TMessageBagHead, TMessageBag>
    {
        #region Field

        /// <summary>
        /// 套接字
        /// </summary>
        protected Socket m_socket;

        /// <summary>
        /// 标识监听状态
        /// </summary>
        protected bool m_isOpen;

        /// <summary>
        /// 套接字操作锁
        /// </summary>
        protected object m_socketLock = new object();

        /// <summary>
        /// 接受Tcp客户端连接时使用的构造函数信息
        /// </summary>
        protected ConstructorInfo m_tcpClientConstructorInfo;

        #endregion Field

        #region Property

        /// <summary>
        /// 获取或设置标识监听状态
        /// </summary>
        public bool IsOpen
        {
            get { return m_isOpen; }
        }

        /// <summary>
        /// 获取或设置监听套接字的IP地址
        /// </summary>
        public string IPAddress { get; private set; }

        /// <summary>
        /// 获取或设置监听套接字的端口
        /// </summary>
        public int ListenPort { get; private set; }

        /// <summary>
        /// 获取或设置监听队列的最大长度
        /// </summary>
        public int BackBlog { get; private set; }

        #endregion Property

        #region Constructor

        /// <summary>
        /// 初始化<see cref="ListenScoketHandler"/>类的新实例
        /// </summary>
        /// <param name="ipAddress">监听套接字的IP地址</param>
        /// <param name="listenPort">监听套接字的端口</param>
        /// <param name="backBlog">监听队列的最大长度</param>
        protected ListenScoketHandler(string ipAddress, int listenPort, int backBlog = 10)
        {
            // An empty or null address falls back to the first address the host name resolves to,
            // or to the loopback address if none resolve. That first address may be IPv6, and
            // Start then creates a socket of the matching address family.
            string targetIPAddress = ipAddress;

            // 若没有指定IP地址, 则获取本机的IP地址
            if (string.IsNullOrEmpty(targetIPAddress))
            {
                IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());

                if (addressList != null && addressList.Length > 0)
                {
                    // 如果有多张I地址则选择第一张网卡的IP
                    targetIPAddress = addressList[0].ToString();
                }
                else
                {
                    // 否则使用本地回环地址
                    targetIPAddress = "127.0.0.1";
                }
            }

            // These values are fixed once built. Start reads them every time it is called, so the
            // handler rebinds to the same endpoint after Stop.
            IPAddress = targetIPAddress;
            ListenPort = listenPort;
            BackBlog = backBlog;
            m_isOpen = false;

            // 初始化接受Tcp客户端连接时使用的构造函数信息
            InitTcpClientConstructorInfo();
        }

        #endregion Constructor

        #region Method

        /// <summary>
        /// 初始化接受Tcp客户端连接时使用的构造函数信息
        /// </summary>
        private void InitTcpClientConstructorInfo()
        {
            // GetConstructor returns null rather than throwing when no match exists. A type
            // without a non-public (Socket) constructor leaves the cached info null, and every
            // accept then yields no client.
            try
            {
                Type type = TcpClientType;
                ConstructorInfo constructorInfo = type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Socket) }, null);

                m_tcpClientConstructorInfo = constructorInfo;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("初始化接受Tcp客户端连接时使用的构造函数信息失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 获取与该监听套接对应的Tcp客户端类型
        /// </summary>
        protected virtual Type TcpClientType
        {
            // Virtual so a subclass can supply the client type whose (Socket) constructor is used
            // for accepted connections.
            get
            {
                return typeof(TTcpClient);
            }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        /// <param name="errMsg">错误信息</param>
        /// <returns>如果调用成功则返回true, 否则返回false</returns>
        public virtual bool Start(out string errMsg)
        {
            errMsg = "";

            // All socket replacement happens under m_socketLock, so Start, Stop and accepts never
            // see a half-built socket.
            lock (m_socketLock)
            {
                try
                {
                    // Calling Start on a handler that is already listening returns false with an
                    // empty error message, and it does not bind again.
                    if (m_socket == null)
                    {
                        IPAddress targetIPAddress;

                        if (System.Net.IPAddress.TryParse(IPAddress, out targetIPAddress))
                        {
                            IPEndPoint ipe = new IPEndPoint(targetIPAddress, ListenPort);
                            // The socket uses the address family of the parsed address, so both
                            // IPv4 and IPv6 addresses can be bound.
                            m_socket = new Socket(targetIPAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                            m_socket.Bind(ipe);
                            m_socket.Listen(BackBlog);
                            m_isOpen = true;

                            return true;
                        }
                        else
                        {
                            errMsg = "监听的IP地址不正确";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Clearing the socket after a failed Bind or Listen lets a later Start try
                    // again from scratch.
                    m_socket = null;
                    errMsg = ex.Message;
                    Log.WriteLog(string.Format("开始监听失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        /// <param name="errMsg">错误信息</param>
        /// <returns>如果调用成功则返回true, 否则返回false</returns>
        public virtual bool Stop(out string errMsg)
        {
            errMsg = "";
            // Stop on a handler that is not listening counts as success.
            bool result = true;

            lock (m_socketLock)
            {
                try
                {
                    if (m_socket != null)
                    {
                        // result is only true if Close completes. The finally still drops the
                        // socket either way, so a failed Close is not retried.
                        result = false;

                        m_socket.Close();

                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    Log.WriteLog(string.Format("停止监听失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
                finally
                {
                    m_socket = null;
                    m_isOpen = false;
                }
            }

            return result;
        }

        /// <summary>
        /// 开始接受一个TCP客户端
        /// </summary>
        public virtual IAsyncResult BeginAcceptTcpClient(AsyncCallback callback, object state)
        {
            // The base class has no accept mechanism and always returns null. Subclasses supply
            // the real implementation.
            return null;
        }

        /// <summary>
        /// 处理收到的TCP客户端
        /// </summary>
        public virtual TTcpClient EndAcceptTcpClient(IAsyncResult asyncResult)
        {
            return null;
        }

        #endregion Method
    }
}
