/*
 * Base client connection state shared by transport-specific subclasses: the socket, the open flag,
 * the remote address and port, and the Opened, Closed and DataReceived events. A handler is built
 * either around an already connected socket, in which case it is marked as a communication client
 * and opened immediately, or from a host or IP string and a port, resolved through ParseHostName.
 * In the second case ConnectedTime stays at MaxValue until Opened fires. Connect, Set,
 * SendDataToRemote and CloseCore only log here and are overridden by the subclass. Reconnect tears
 * the socket down, re-resolves a stored host name and calls the subclass Connect. InitSocket is
 * the only method in this document that stores a non-null socket; subclasses forward received
 * bytes to DataReceived through ReceiveDataFromRemote.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Selnetix.Communication.Sockets.APM;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets
{
    /// <summary>
    /// 客户端Socket处理器
    /// 1. 继续由TMessageBagHead(原因: 客户端和ClientSocketHandler之间不仅有数据通讯, 还有格式需求如: 消息体格式字段长度和消息体类型字段等, 因此需要将消息体头泛型化);
    /// 2. 继续由TMessageBag(原因: 消息体句柄的连接通讯对象需要使用泛型类型);
    /// 3. 没有泛型化需要通讯的数据(原因: TCP连接和协议解释器已经完成对数据的解释和字节数据类型的转换);
    /// </summary>
    public class ClientSocketHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>
    {
        /// <summary>
        /// 客户端的Socket
        /// </summary>
        protected Socket m_socket;

        /// <summary>
        /// 连接是否正在连接
        /// </summary>
        protected bool m_isOpen;

        /// <summary>
        /// 连接是否正在连接
        /// </summary>
        public bool IsOpen { get { return m_isOpen; } }

        /// <summary>
        /// 本地主机名
        /// </summary>
        public string HostName { get; private set; }

        /// <summary>
        /// 本地IP地址
        /// </summary>
        public string IPAddress { get; private set; }

        /// <summary>
        /// 本地端口
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// 连接的时间(用来确定服务器端截取TCP连接)
        /// </summary>
        public DateTime ConnectedTime { get; set; }

        /// <summary>
        /// 是否用于通讯的Tcp客户端
        /// </summary>
        public bool IsCommunictionTcpClient { get; private set; }

        /// <summary>
        /// 是否手动关闭
        /// </summary>
        public bool IsManualClosed { get; private set; }

        /// <summary>
        /// 已设置接收的Socket句柄
        /// </summary>
        protected IntPtr m_socketSetHandle = IntPtr.Zero;

        /// <summary>
        /// 客户端Socket处理器
        /// </summary>
        /// <param name="socket">Socket</param> 
        protected ClientSocketHandler(Socket socket)
        {
            // 检查Socket
            if (socket != null)
            {
                // 获取IP地址对象
                var ipEndPoint = socket.RemoteEndPoint as IPEndPoint;
                // An unconnected socket has no IPEndPoint here. In that case IPAddress stays null
                // and Port stays 0, and the problem is only logged.
                if (ipEndPoint != null)
                {
                    IPAddress = ipEndPoint.Address.ToString();
                    Port = ipEndPoint.Port;
                }
                else
                {
                    Log.WriteLog("实例化客户端通讯Socket处理器时,RemoteEndPoint为空", LogLevel.Error);
                }

                // Opened is raised inside the constructor, before the caller can attach any
                // handler, so only the open flag and stored socket result from it here.
                InitSocket(socket);
            }

            // ConnectedTime is set even when the socket was null.
            ConnectedTime = DateTime.Now;

            // 作为通讯的客户端Socket被实例化
            IsCommunictionTcpClient = true;
        }

        /// <summary>
        /// 客户端Socket处理器
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="port">端口</param>
        public ClientSocketHandler(string ipAddress, int port)
        {
            // 解析域名
            string hostName;
            string resolvedIPAddress;
            // For an IP literal HostName stays empty, so Reconnect will not re-resolve. For a
            // name, HostName keeps it and IPAddress gets the first resolved address.
            ParseHostName(ipAddress, out hostName, out resolvedIPAddress);

            // 保存域名
            HostName = hostName;

            //保存IP地址
            IPAddress = resolvedIPAddress;

            // 保存端口
            Port = port;

            // 不是作为通讯的客户端Socket被实例化
            IsCommunictionTcpClient = false;

            // 设置连接时间(CheckByteData等需要在允许连接之后才能截取)
            ConnectedTime = DateTime.MaxValue;

            // 登记建立连接打开的事件
            this.Opened += ClientSocketHandler_Opened;
        }

        /// <summary>
        /// 解析主机名
        /// </summary>
        private void ParseHostName(string hostNameOrAddress, out string hostName, out string ipAddress)
        {
            // Both outputs start empty, so every failure path leaves ipAddress empty. The APM
            // Connect then rejects the empty address and closes instead.
            hostName = "";
            ipAddress = "";

            IPAddress ip;
            // A parsed IP literal returns without a DNS lookup and with hostName left empty.
            if (System.Net.IPAddress.TryParse(hostNameOrAddress, out ip))
            {
                ipAddress = ip.ToString();
                return;
            }

            try
            {
                // The name is stored before the lookup, so even when resolution fails Reconnect
                // can retry it later.
                hostName = hostNameOrAddress;
                // Dns.GetHostEntry is a blocking call, and it runs inside the constructor and
                // inside Reconnect.
                var ipHostEntry = Dns.GetHostEntry(hostNameOrAddress);
                if (ipHostEntry.AddressList.Length > 0)
                {
                    // Only the first address in the returned list is used.
                    ipAddress = ipHostEntry.AddressList[0].ToString();
                }
                else
                {
                    Log.WriteLog(string.Format("解析域名({0})的IP地址列表为空", hostNameOrAddress), LogLevel.Error);
                }
            }
            catch (Exception ex)
            {
                // Lookup exceptions are logged and swallowed, leaving ipAddress empty.
                Log.WriteLog(string.Format("解析域名({0})异常, 原因: {1}", hostNameOrAddress, ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 连接打开
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void ClientSocketHandler_Opened(object sender, EventArgs e)
        {
            // 设置连接时间
            ConnectedTime = DateTime.Now;
        }

        /// <summary>
        /// 连接
        /// </summary>
        public virtual void Connect()
        {
            // 打印提示
            Log.WriteLog(string.Format("({0})没有实现Connect方法", this.GetType()), LogLevel.Error);
        }

        /// <summary>
        /// 设置字节流接收(面向字节流的Tcp通讯才需要设置字节文接收函数)
        /// </summary>
        public virtual void Set()
        {
            // 打印提示
            Log.WriteLog(string.Format("({0})没有实现Set方法", this.GetType()), LogLevel.Error);
        }

        /// <summary>
        /// 把数据发送到远程主机
        /// </summary>
        public virtual void SendDataToRemote(byte[] data, object userData = null)
        {
            // 打印提示
            Log.WriteLog(string.Format("({0})没有实现SendDataToRemote方法", this.GetType()), LogLevel.Error);
        }

        /// <summary>
        /// 重连(如果有主机名, 则重新解析主机名的IP地址后再连接)
        /// </summary>
        public virtual void Reconnect()
        {
            // 打印日志
            if (IsCommunictionTcpClient)
            {
                // A handler built around an accepted socket only logs this as an error; the
                // reconnect still proceeds.
                Log.WriteLog(string.Format("仅用于通讯的Tcp客户端(IP: {0}; 端口: {1})进行了重连操作, 请检查代码是否正确!", IPAddress, Port), LogLevel.Error);
            }

            // 断开Tcp连接
            try
            {
                // 检查
                if (m_socket != null)
                {
                    // 断开Tcp连接
                    m_socket.Shutdown(SocketShutdown.Both);
                    // Reconnect does not go through CloseCore, so no Closed event is raised for
                    // the old socket. The finally block clears the fields even if Shutdown or
                    // Close throws.
                    m_socket.Close();
                }
            }
            catch (Exception ex)
            {
                // Teardown errors are only logged, and the method still goes on to Connect.
                Log.WriteLog(string.Format("在重连里断开与Tcp服务器(IP: {0}; 端口: {1})的连接失败, 原因: {2}", IPAddress, Port, ex.Message), LogLevel.Error);
            }
            finally
            {
                // 设置Socket对象为null
                m_socket = null;

                // 强制关闭连接状态
                m_isOpen = false;
            }

            // 重连时重新解析域名的IP地址
            if (!string.IsNullOrEmpty(HostName))
            {
                // 解析主机名
                string hostName;
                string ipAddress;
                // If re-resolution fails, IPAddress becomes empty, and the following Connect then
                // takes its rejecting branch.
                ParseHostName(HostName, out hostName, out ipAddress);

                // 有效IP
                IPAddress = ipAddress;
            }

            // 连接
            Connect();
        }

        /// <summary>
        /// 初始化Socket
        /// </summary>
        /// <param name="socket">Socket对象</param>
        protected void InitSocket(Socket socket)
        {
            // 重置已设置接收的句柄, 使接收可以重新设置
            m_socketSetHandle = IntPtr.Zero;

            // 保存Socket对象
            m_socket = socket;

            // 检查Socket
            if (m_socket != null)
            {
                // 设置Socket为打开状态
                m_isOpen = true;

                // 建立连接打开事件
                try
                {
                    // Handler exceptions are caught here. Otherwise, when this is called from
                    // ConnectCallback, a throwing Opened handler would land in that callback's
                    // catch, which clears the newly connected socket.
                    OnOpened(new EventArgs());
                }
                catch (Exception ex)
                {
                    // The socket stays stored and marked open even when an Opened handler threw.
                    Log.WriteLog(string.Format("处理连接(IP: {0}; 端口: {1})打开事件失败, 原因: {2}", IPAddress, Port, ex.Message), LogLevel.Error);
                }
            }
            else
            {
                // Passing null to InitSocket leaves the handler closed and raises no event.
                m_isOpen = false;
            }
        }

        /// <summary>
        /// 客户端的关闭核心函数(断开连接是一个耗时的动作)
        /// </summary>
        protected virtual void CloseCore()
        {
            // 打印提示
            Log.WriteLog(string.Format("({0})没有实现CloseCore方法", this.GetType()), LogLevel.Error);
        }

        /// <summary>
        /// 客户端关闭
        /// </summary>
        public void Close()
        {
            // 手动关闭
            IsManualClosed = true;

            // 关闭核心
            CloseCore();
        }

        /// <summary>
        /// 在派生类外部关闭客户端
        /// </summary>
        internal void InnerCloseCore()
        {
            // 关闭核心
            CloseCore();
        }

        /// <summary>
        /// 接收远程主机的数据
        /// </summary>
        /// <param name="data">从对方接收到的数据</param>
        protected void ReceiveDataFromRemote(byte[] data)
        {
            // 触发接收到数据事件
            OnDataReceived(new DataReceivedEventArgs(data));
        }

        /// <summary>
        /// 判断是否正在连接
        /// </summary>
        /// <param name="socket">tcp链路通道</param>
        /// <returns>true:正在连接; false没有连接</returns>
        protected bool IsConnecting(Socket socket)
        {
            // The result is false unless the probe below succeeds or reports would-block.
            var isConnecting = false;
            if (socket != null)
            {
                // 记录上一次的非阻塞状态
                var lastBlockingState = socket.Blocking;
                try
                {
                    // The probe is a zero-byte send, so no data goes to the remote side.
                    byte[] tmp = new byte[1];

                    // 以非阻塞发送, 已验证可行
                    socket.Blocking = false;
                    // The socket is briefly set to non-blocking so the probe cannot wait.
                    socket.Send(tmp, 0, SocketFlags.None);
                    // A completed zero-byte send means the connection is still up.
                    isConnecting = true;
                }
                catch (SocketException ex)
                {
                    // 错误码为10035时表示连接正常; 
                    if (ex.NativeErrorCode.Equals(10035))
                    {
                        // Error 10035 is the Windows Sockets would-block error, which still
                        // implies a live connection.
                        isConnecting = true;
                    }
                    else
                    {
                        // Any other socket error counts as not connected. Exceptions other than
                        // SocketException, for example on a disposed socket, are not caught here
                        // and reach the caller.
                        Log.WriteLog(string.Format("测试套接字连接状态为未连接: error code {0}, error message {1}!",
                            ex.NativeErrorCode, ex.Message), LogLevel.Error);
                    }
                }
                finally
                {
                    // 恢复之前的非阻塞状态
                    socket.Blocking = lastBlockingState;
                }
            }

            // The blocking mode was restored in the finally block before this result is returned.
            return isConnecting;
        }

        /// <summary>
        /// 建立连接打开事件
        /// </summary>
        public event EventHandler<EventArgs> Opened;

        /// <summary>
        /// 建立连接打开事件
        /// </summary>
        /// <param name="e">参数</param>
        protected void OnOpened(EventArgs e)
        {
            // 检查事件
            if (Opened != null)
            {
                // 建立连接打开
                Opened(this, e);
            }
        }

        /// <summary>
        /// 建立连接关闭事件
        /// </summary>
        public event EventHandler<EventArgs> Closed;

        /// <summary>
        /// 建立连接关闭事件
        /// </summary>
        /// <param name="e">参数</param>
        protected void OnClosed(EventArgs e)
        {
            // 检查事件
            if (Closed != null)
            {
                // 建立连接关闭
                Closed(this, e);
            }
        }

        /// <summary>
        /// 接收到数据事件
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// 接收到数据事件
        /// </summary>
        private void OnDataReceived(DataReceivedEventArgs e)
        {
            // 检查事件
            if (DataReceived != null)
            {
                // 接收到数据
                DataReceived(this, e);
            }
        }

        /// <summary>
        /// 接收到数据事件参数
        /// </summary>
        public class DataReceivedEventArgs : EventArgs
        {
            /// <summary>
            /// 接收的数据
            /// </summary>
            public byte[] Data { get; private set; }
            
            /// <summary>
            /// 接收到数据事件参数
            /// </summary>
            /// <param name="data">接收的数据</param>
            public DataReceivedEventArgs(byte[] data)
            {
                // The array is stored as given. ReceiveCallback passes a fresh array for each
                // receive, so handlers do not share a buffer.
                Data = data;
            }
        }
    }
}
