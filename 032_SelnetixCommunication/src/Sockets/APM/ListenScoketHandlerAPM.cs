/*
 * Listens for TCP connections on a configured address and port and turns each accepted socket into
 * a client object set to APM mode. Start binds and listens on a new socket, Stop closes it, and
 * BeginAcceptTcpClient and EndAcceptTcpClient wrap the socket's BeginAccept and EndAccept pair.
 * All four take m_socketLock, so after Stop sets m_socket to null the accept calls return null
 * instead of using a closed socket. Each client is built by invoking the non-public (Socket)
 * constructor that the base class looked up and cached when it was constructed.
 */
using System;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets.APM
{
    /// <summary>
    /// 监听套接字
    /// </summary>
    /// <typeparam name="TMessageBagHead">消息包头类型</typeparam>
    /// <typeparam name="TMessageBag">消息包类型</typeparam>
    /// <typeparam name="TTcpClient">Tcp客户端类型</typeparam>
    internal sealed class ListenScoketHandlerAPM<TMessageBagHead, TMessageBag, TTcpClient> : ListenScoketHandler<TMessageBagHead, TMessageBag, TTcpClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient : TcpClient<TMessageBagHead, TMessageBag>
    {
        #region Constructor

        /// <summary>
        /// 初始化<see cref="ListenScoketHandlerAPM"/>类的新实例
        /// </summary>
        /// <param name="listenPort">监听套接字的端口</param>
        /// <param name="backBlog">监听队列的最大长度</param>
        public ListenScoketHandlerAPM(int listenPort, int backBlog = 10)
            : this("", listenPort, backBlog)
        {
        }

        /// <summary>
        /// 初始化<see cref="ListenScoketHandlerAPM"/>类的新实例
        /// </summary>
        /// <param name="ipAddress">监听套接字的IP地址</param>
        /// <param name="listenPort">监听套接字的端口</param>
        /// <param name="backBlog">监听队列的最大长度</param>
        public ListenScoketHandlerAPM(string ipAddress, int listenPort, int backBlog = 10)
            : base(ipAddress, listenPort, backBlog)
        {
        }

        #endregion Constructor

        #region Method

        /// <summary>
        /// 开始监听
        /// </summary>
        /// <param name="errMsg">错误信息</param>
        /// <returns>如果调用成功则返回true, 否则返回false</returns>
        public override bool Start(out string errMsg)
        {
            errMsg = "";

            lock (m_socketLock)
            {
                try
                {
                    // A second Start while a socket already exists does nothing and returns false
                    // with an empty errMsg.
                    if (m_socket == null)
                    {
                        IPAddress targetIPAddress;

                        // IPAddress was settled in the base constructor; a string that does not
                        // parse as an address, such as a host name, takes the else branch and
                        // returns false with an error message.
                        if (System.Net.IPAddress.TryParse(IPAddress, out targetIPAddress))
                        {
                            IPEndPoint ipe = new IPEndPoint(targetIPAddress, ListenPort);
                            m_socket = new Socket(targetIPAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                            // Bind must come before Listen, and BackBlog caps how many pending
                            // connections wait to be accepted.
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
                    // Clearing the field lets a later Start try again from the beginning.
                    m_socket = null;
                    errMsg = ex.Message;
                    Log.WriteLog(string.Format("开始监听APM失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        /// <param name="errMsg">错误信息</param>
        /// <returns>如果调用成功则返回true, 否则返回false</returns>
        public override bool Stop(out string errMsg)
        {
            errMsg = "";
            // With no socket open, Stop counts as a success.
            bool result = true;

            lock (m_socketLock)
            {
                try
                {
                    if (m_socket != null)
                    {
                        // result only returns to true if Close returns without throwing.
                        result = false;

                        m_socket.Close();

                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    Log.WriteLog(string.Format("停止监听APM失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
                finally
                {
                    // Runs even when Close throws, so the handler always ends stopped and Start
                    // can run again.
                    m_socket = null;
                    m_isOpen = false;
                }
            }

            return result;
        }

        #endregion Method

        #region 方法 - 套接字异步操作 - APM

        /// <summary>
        /// 开始接受一个TCP客户端
        /// </summary>
        public override IAsyncResult BeginAcceptTcpClient(AsyncCallback callback, object state)
        {
            // Stays null when the listener is stopped or BeginAccept throws, and the caller
            // receives that null.
            IAsyncResult result = null;

            try
            {
                lock (m_socketLock)
                {
                    if (m_socket != null)
                    {
                        result = m_socket.BeginAccept(callback, state);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("开启接受Tcp客户端(类型: {2})失败, 原因: {0}, 异常: {1}", ex.Message, ex, typeof(TTcpClient)), LogLevel.Error);
            }

            return result;
        }

        /// <summary>
        /// 处理收到的TCP客户端
        /// </summary>
        public override TTcpClient EndAcceptTcpClient(IAsyncResult asyncResult)
        {
            TTcpClient result = null;

            try
            {
                lock (m_socketLock)
                {
                    if (m_socket != null)
                    {
                        // Called while m_socketLock is held, so Stop cannot close the listener in
                        // the middle of this call.
                        Socket socket = m_socket.EndAccept(asyncResult);

                        if (socket != null)
                        {
                            Type type = typeof(TTcpClient);
                            // The cached constructor is null when the client type has no
                            // non-public instance constructor that takes a Socket.
                            ConstructorInfo constructorInfo = m_tcpClientConstructorInfo;

                            if (constructorInfo != null)
                            {
                                result = constructorInfo.Invoke(new object[] { socket }) as TTcpClient;
                            }

                            if (result != null)
                            {
                                result.SetImpMode(SocketImpMode.APM);
                            }

                            // A null here means there was no matching constructor or the created
                            // object is not a TTcpClient.
                            if (result == null)
                            {
                                Log.WriteLog(string.Format("类型{0}未实现保护的构造函数({1}(Socket socket))", type, type.Name), LogLevel.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including EndAccept on a socket closed in the meantime, is logged
                // and null is returned.
                Log.WriteLog(string.Format("接受Tcp客户端(类型: {2})失败, 原因: {0}, 异常: {1}", ex.Message, ex, typeof(TTcpClient)), LogLevel.Error);
            }

            return result;
        }

        #endregion 方法 - 套接字异步操作 - APM
    }
}
