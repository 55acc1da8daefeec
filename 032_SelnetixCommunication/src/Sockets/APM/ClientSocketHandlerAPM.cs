/*
 * Implements the client connection with the Begin/End asynchronous socket pattern. Connect starts
 * a TCP connect, and ConnectCallback hands the connected socket to the base InitSocket, which
 * stores it, marks it open and raises Opened. Set then starts a receive loop: each ReceiveCallback
 * copies the received bytes into a new array, passes it to ReceiveDataFromRemote and reissues the
 * receive with the same state object. SendDataToRemote copies the payload into a per-send state
 * object, and SendCallback keeps sending until that state's offset reaches the buffer length. A
 * failure or a zero-byte transfer goes through CloseCore, which starts an asynchronous disconnect,
 * clears m_socket and m_isOpen at once, and leaves DisconnectCallback to shut down and close the
 * socket and raise Closed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets.APM
{
    /// <summary>
    /// 客户端Socket处理器
    /// </summary>
    internal class ClientSocketHandlerAPM<TMessageBagHead, TMessageBag> : ClientSocketHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>
    {
        /// <summary>
        /// 客户端Socket处理器
        /// </summary>
        /// <param name="socket">Socket</param>
        internal ClientSocketHandlerAPM(Socket socket): base(socket)
        {
        }

        /// <summary>
        /// 客户端Socket处理器
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="port">端口</param>
        public ClientSocketHandlerAPM(string ipAddress, int port) : base(ipAddress, port)
        {
        }

        /// <summary>
        /// 连接
        /// </summary>
        public override void Connect()
        {
            // 使用Sokcet连接IP和端口
            try
            {
                // 检查IP和端口
                IPAddress ipAddress;
                // A connect only starts when the stored address parses as an IP literal, the port
                // is positive and no socket is held. For example, if the base constructor could
                // not resolve a host name, IPAddress is empty and the call goes to the else
                // branch. The new socket is not written to m_socket here; it is stored only when
                // ConnectCallback passes it to InitSocket.
                if (!string.IsNullOrEmpty(IPAddress) && System.Net.IPAddress.TryParse(IPAddress, out ipAddress) && Port > 0 && m_socket == null)
                {
                    // 创建IP和端口端点
                    var ipEndPoint = new IPEndPoint(ipAddress, Port);

                    // 创建Socket
                    var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // 异步开始连接到IP和端口
                    socket.BeginConnect(ipEndPoint, ConnectCallback, socket);
                }
                else
                {
                    // If a socket is already held, this disconnects it. If none is held, CloseCore
                    // only raises Closed on a task.
                    CloseCore();
                }
            }
            catch (Exception ex)
            {
                // Exceptions while starting the connect are only logged; no Closed event is raised
                // on this path.
                Log.WriteLog(string.Format("连接Tcp服务器(IP: {0}; 端口: {1})失败, 原因: {2}", IPAddress, Port, ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 设置字节流接收(面向字节流的Tcp通讯才需要设置字节文接收函数)
        /// </summary>
        public override void Set()
        {
            // Set may be called again for the same connection, as the TcpClientHandler constructor
            // does. The handle check below keeps it to one receive loop per socket.
            try
            {
                // The field is read once into a local, so a concurrent CloseCore that clears
                // m_socket cannot change which socket is used below.
                var socket = m_socket;
                // m_socketSetHandle equals this socket's handle once a loop has started, so a
                // repeat call does nothing. InitSocket resets it to zero, so a newly stored socket
                // gets its own loop.
                if (socket != null && m_socketSetHandle != socket.Handle)
                {
                    // 记录此时的句柄
                    m_socketSetHandle = socket.Handle;

                    // 接收缓冲区长度
                    var bufferLength = 1024;
                    // This single state object and its 1024-byte buffer are passed back into every
                    // BeginReceive in ReceiveCallback for the life of this socket.
                    var socketCommunicationState = new SocketCommunicationState(socket, bufferLength);
                    
                    // 开始接收
                    socket.BeginReceive(socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, socketCommunicationState.BufferLength, SocketFlags.None, ReceiveCallback, socketCommunicationState);
                }
            }
            catch (Exception ex)
            {
                // [10038]:尝试在不是套接字上的对象上执行套接字操作
                Log.WriteLog(string.Format("开始接收Tcp客户端(IP: {0}; 端口: {1})数据失败, 原因: {2}", IPAddress, Port, ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 把数据发送到远程主机
        /// </summary>
        public override void SendDataToRemote(byte[] data, object userData = null)
        {
            // 使用Sokcet发送数据
            try
            {
                // Local copy for the same reason as in Set.
                var socket = m_socket;
                // A null socket, a closed connection or null data is logged and tears the
                // connection down instead of sending.
                if (socket != null && IsOpen && data != null)
                {
                    // 创建Socket通讯状态
                    var byteLength = data.Length;
                    // The state buffer is sized to the payload, so Buffer.Length is the total byte
                    // count that SendCallback keeps sending until its offset reaches it.
                    var socketCommunicationState = new SocketCommunicationState(socket, byteLength);

                    // 将待发送数据保存到通讯状态的缓冲区
                    Buffer.BlockCopy(data, 0, socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, socketCommunicationState.Buffer.Length);

                    // 开始发送缓冲区数据
                    socket.BeginSend(socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, socketCommunicationState.Buffer.Length, SocketFlags.None, SendCallback, socketCommunicationState);
                }
                else
                {
                    // 调试用
                    Log.WriteLog(string.Format("SendDataToRemote发送Tcp客户端(IP: {3}; 端口: {4})的消息失败, 原因: (套接字为空: {0}; 连接没有打开: {1}; 没有数据: {2})", socket == null, !IsOpen, data == null || data.Length == 0, this.IPAddress, this.Port), LogLevel.Error);

                    // Closing here raises Closed, either through DisconnectCallback or directly on
                    // a task when no socket is held.
                    CloseCore();
                }
            }
            catch(Exception ex)
            {
                // Exceptions while starting the send are logged and also close the connection.
                Log.WriteLog(string.Format("SendDataToRemote发送Tcp客户端(IP: {1}; 端口: {2})的消息失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);

                CloseCore();
            }
        }

        /// <summary>
        /// 连接回调
        /// </summary>
        /// <param name="ar">异步状态对象</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            // 获取Socket(目的：保证只获取当前存储的，而不是后面手动改变的)
            Socket socket = ar.AsyncState as Socket;
            // The socket comes from AsyncState, which is the one created in Connect; m_socket is
            // still null at this point.
            try
            {
                // EndConnect throws when the connect failed, so InitSocket runs only for a
                // connected socket.
                if (socket != null)
                {
                    // 结束连接开始后的操作
                    socket.EndConnect(ar);

                    // 稍作等待后再初始化Socket
                    Thread.Sleep(10);

                    // 初始化Socket
                    InitSocket(socket);
                }
            }
            catch (Exception ex)
            {
                // 设置未连接状态
                m_socket = null;
                // On a failed connect the fields are cleared and Closed is raised directly on the
                // callback thread, without going through CloseCore.
                m_isOpen = false;

                // 需要建立连接关闭事件
                OnClosed(new EventArgs());

                // 打印日志
                Log.WriteLog(string.Format("连接Tcp服务器(IP: {1}; 端口: {2})失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 断开连接回调
        /// </summary>
        private void DisconnectCallback(IAsyncResult ar)
        {
            // 获取Socket(目的：保证只获取当前存储的，而不是后面手动改变的)
            Socket socket = ar.AsyncState as Socket;
            // The socket comes from AsyncState because CloseCore has already set m_socket to null
            // by the time this runs.
            try
            {
                // 检查套接字
                if (socket != null)
                {
                    // 结束断开连接
                    socket.EndDisconnect(ar);

                    // 如果在连接, 那么关闭连接
                    // 如果不检查连接状态, 将抛异常: 要求套接字已经处于连接状态!(因为此时套接字已经断开连接)
                    if (IsConnecting(socket))
                    {
                        //   Remarks:
                        //     The System.Net.Sockets.Socket.Shutdown() method is a request to disable the
                        //     Socket. The System.Net.Sockets.Socket.Shutdown() method closes one or both
                        //     paths of a connection, but it does not close the System.Net.Sockets.Socket;
                        //     you must continue to call the System.Net.Sockets.Socket.Close() method.
                        // 注意: 不调用Shutdown，会造成TCP的TIME_WAIT
                        socket.Shutdown(SocketShutdown.Both);
                    }

                    // 关闭Socket对象
                    socket.Close();
                    // Whether Shutdown ran or not, the socket is closed and disposed here, so the
                    // instance must not be reused.
                    socket.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The finally below raises Closed once for each
                // disconnect, whether or not the teardown threw.
                Log.WriteLog(string.Format("断开Tcp服务器(IP: {1}; 端口: {2})失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
            finally
            {
                // 需要建立连接关闭事件
                OnClosed(new EventArgs());
            }
        }

        /// <summary>
        /// 发送回调(主动发送消息回调)
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            // Partial sends are continued here. For example, if a 5000-byte payload sends 3000
            // bytes in the first EndSend, BufferOffSet becomes 3000 and the next BeginSend sends
            // the remaining 2000. When the offset reaches 5000 the chain ends.
            try
            {
                // 获取Socket通讯状态
                var socketCommunicationState = ar.AsyncState as SocketCommunicationState;
                // When IsOpen is already false because CloseCore ran, EndSend is never called and
                // the rest of the payload is dropped without a log entry.
                if (socketCommunicationState != null && IsOpen)
                {
                    // 获取Socket对象
                    var socket = socketCommunicationState.ComSocket;

                    // 完成数据发送
                    var byteLength = socket.EndSend(ar);

                    // 检查发送的数据长度大于0
                    if (byteLength > 0)
                    {
                        // 数据偏移
                        socketCommunicationState.BufferOffSet += byteLength;

                        // 检查当前偏移是否小于缓冲区总长度
                        if (socketCommunicationState.BufferOffSet < socketCommunicationState.Buffer.Length)
                        {
                            // 剩余需要发送的数据长度
                            byteLength = socketCommunicationState.Buffer.Length - socketCommunicationState.BufferOffSet;

                            // 继续开始发送数据
                            socket.BeginSend(socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, byteLength, SocketFlags.None, SendCallback, socketCommunicationState);
                        }
                    }
                    else
                    {
                        // A zero-byte send completion is treated as a lost connection.
                        CloseCore();
                    }
                }
            }
            catch (Exception ex)
            {
                // 客户端Socket已经关闭
                CloseCore();

                // 打印日志
                Log.WriteLog(string.Format("发送Tcp客户端(IP: {1}; 端口: {2})的消息失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 接收数据回调
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            // The receive loop continues only while each completion arrives with the connection
            // still marked open.
            try
            {
                // 获取Socket通讯状态
                var socketCommunicationState = ar.AsyncState as SocketCommunicationState;
                // After CloseCore sets m_isOpen to false, the next completion skips EndReceive and
                // the loop ends.
                if (socketCommunicationState != null && IsOpen)
                {
                    // 获取Socket对象
                    var socket = socketCommunicationState.ComSocket;

                    // 结束接收并获取数据长度
                    int byteLength = socket.EndReceive(ar);

                    // 检查收到的数据长度
                    if (byteLength > 0)
                    {
                        // 把对方发送的数据正确存储好
                        var data = new byte[byteLength];
                        // Only byteLength bytes are copied, so subscribers get an array of exactly
                        // the received size. For example, 300 bytes in the 1024-byte buffer give a
                        // 300-byte array. The shared buffer is reused by the next receive, and
                        // DataReceived handlers run on this callback thread before that receive is
                        // issued.
                        Buffer.BlockCopy(socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, data, 0, data.Length);

                        // 收到远程主机的数据
                        ReceiveDataFromRemote(data);

                        // 继续请求数据
                        socket.BeginReceive(socketCommunicationState.Buffer, socketCommunicationState.BufferOffSet, socketCommunicationState.BufferLength, SocketFlags.None, ReceiveCallback, socketCommunicationState);
                    }
                    else
                    {
                        // Zero bytes from EndReceive means the remote side closed the connection.
                        CloseCore();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any receive error, such as an ended connection, closes the connection before
                // logging.
                CloseCore();

                // The log entry comes after CloseCore, so the connection is already torn down when
                // it is written.
                Log.WriteLog(string.Format("接收Tcp客户端(IP: {1}; 端口: {2})的消息失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 客户端的关闭核心函数
        /// </summary>
        protected override void CloseCore()
        {
            // A local copy is kept because the finally block clears m_socket right after
            // BeginDisconnect returns, long before DisconnectCallback runs.
            var socket = m_socket;
            // The disconnect is started asynchronously; the actual shutdown, close and Closed
            // event happen in DisconnectCallback.
            try
            {
                // 检查Socket对象
                if (socket != null)
                {
                    // 断开连接开始后的操作
                    socket.BeginDisconnect(false, DisconnectCallback, socket);
                }
                else
                {
                    // 需要建立连接关闭事件
                    Task.Factory.StartNew(() =>
                    {
                        // 建立连接关闭
                        OnClosed(new EventArgs());
                    });
                }
            }
            catch (Exception ex)
            {
                // 打印日志
                Log.WriteLog(string.Format("断开与Tcp服务器(IP: {1}; 端口: {2})的连接失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);

                // 关闭Socket对象
                if (socket != null)
                {
                    // If the disconnect could not be started, the socket is closed directly
                    // instead.
                    socket.Close();
                }

                // 需要建立连接关闭事件
                Task.Factory.StartNew(() =>
                {
                    // Closed is raised on a task-pool thread on this path. m_isOpen is set to
                    // false in the finally block right after this, so pending send and receive
                    // callbacks see the connection as closed.
                    OnClosed(new EventArgs());
                });
            }
            finally
            {
                // 设置连接状态
                m_isOpen = false;

                // socket的DisconnectCallback函数里有保存
                m_socket = null;
            }
        }
    }
}
