/*
 * Runs a TCP client on SocketAsyncEventArgs, with one SocketIOToken supplying the send and receive
 * event args whose Completed events both go to IO_Completed. Outgoing data is cut into chunks of
 * at most 2 KB and queued in the token's send buffer. SendBufferData and ProcessSendData drain
 * that queue one packet at a time on worker tasks, and m_isSendingData keeps a second drain loop
 * from being started. Received chunks are copied into m_receivedDataList and passed in arrival
 * order to ReceiveDataFromRemote by one processing task at a time, guarded by
 * m_isProcessingReceivedData. Failures in either direction go through CloseCore, which disconnects
 * asynchronously and ends in OnClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets.SAEA
{
    /// <summary>
    /// 套接字处理器
    /// </summary>
    /// <typeparam name="TMessageBagHead">消息包头类型</typeparam>
    /// <typeparam name="TMessageBag">消息包类型</typeparam>
    internal class ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag> : ClientSocketHandler<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>
    {
        #region Field

        /// <summary>
        /// 标识是否正在发送数据中
        /// </summary>
        private bool m_isSendingData;

        /// <summary>
        /// 标识接收的数据
        /// </summary>
        private List<byte[]> m_receivedDataList;

        /// <summary>
        /// 标识是否正在处理接收到的数据中
        /// </summary>
        private bool m_isProcessingReceivedData;

        /// <summary>
        /// 异步IO事件参数令牌
        /// </summary>
        private SocketIOToken m_ioToken;

        /// <summary>
        /// 发送数据锁
        /// </summary>
        private object m_sendDataLock = new object();

        /// <summary>
        /// 接收数据锁
        /// </summary>
        private object m_receiveDataLock = new object();

        #endregion Field

        #region Property

        /// <summary>
        /// 获取或设置异步IO事件参数令牌
        /// </summary>
        public SocketIOToken IOToken
        {
            get { return m_ioToken; }
            internal set
            {
                // Swapping tokens first unbinds the old token's sockets and removes its Completed
                // handlers, then attaches the new one, so completions on a released token no
                // longer reach this client; assigning null only detaches.
                if (m_ioToken != value)
                {
                    if (m_ioToken != null)
                    {
                        m_ioToken.SendAsyncEventArgs.AcceptSocket = null;
                        m_ioToken.ReceiveAsyncEventArgs.AcceptSocket = null;

                        m_ioToken.SendAsyncEventArgs.Completed -= IO_Completed;
                        m_ioToken.ReceiveAsyncEventArgs.Completed -= IO_Completed;
                    }

                    m_ioToken = value;

                    if (m_ioToken != null)
                    {
                        m_ioToken.SendAsyncEventArgs.Completed += IO_Completed;
                        m_ioToken.ReceiveAsyncEventArgs.Completed += IO_Completed;
                    }
                }
            }
        }

        #endregion Property

        #region Constructor

        /// <summary>
        /// 初始化<see cref="ClientSocketHandlerSAEA"/>类的新实例
        /// </summary>
        /// <param name="ipAddress">套接字的IP地址</param>
        /// <param name="port">套接字的端口</param>
        public ClientSocketHandlerSAEA(string ipAddress, int port)
            : base(ipAddress, port)
        {
            // Only this connecting constructor creates a token; a client built from an accepted
            // Socket needs its token assigned through IOToken before Set can start receiving.
            IOToken = new SocketIOToken();
            m_receivedDataList = new List<byte[]>();

            // 开始处理完毕后清理相应的IO令牌
            Closed += TcpClientHP_Closed;
        }

        /// <summary>
        /// 连接已断开时
        /// </summary>
        /// <param name="sender">事件的源</param>
        /// <param name="e">事件数据</param>
        private void TcpClientHP_Closed(object sender, EventArgs e)
        {
            // 若是手动关闭的或者是通讯的Tcp客户端则清空IO令牌
            if (IsManualClosed || IsCommunictionTcpClient)
            {
                // 取消断开连接处理事件注册
                Closed -= TcpClientHP_Closed;
                // Detaching the token here stops its Completed events from reaching this closed
                // client.
                IOToken = null;
                Log.WriteLog(string.Format("设置客户端(IP: {0}; 端口: {1})的IO令牌为空, 手动关闭: {2}; 通讯客户端: {3}",
                    IPAddress, Port, IsManualClosed, IsCommunictionTcpClient), LogLevel.Error);
            }
            else
            {
                // Otherwise the token is kept and only the pending state is reset. Both locks are
                // taken, always in this order, so neither the send loop nor the receive task sees
                // half-cleared flags. Queued outgoing packets and unprocessed received chunks are
                // discarded.
                lock (m_receiveDataLock)
                lock (m_sendDataLock)
                {
                    m_isSendingData = false;
                    m_isProcessingReceivedData = false;

                    if (IOToken != null)
                    {
                        IOToken.SendBufferManager.Clear();
                    }

                    if (m_receivedDataList != null)
                    {
                        m_receivedDataList.Clear();
                    }
                }

            }
        }

        /// <summary>
        /// 初始化<see cref="ClientSocketHandlerSAEA"/>类的新实例
        /// </summary>
        /// <param name="socket">套接字</param>
        internal ClientSocketHandlerSAEA(Socket socket)
            : base(socket)
        {
            m_receivedDataList = new List<byte[]>();
        }

        #endregion Constructor

        #region 方法 - 套接字亊件

        /// <summary>
        /// 异步连接指定的IP和端口
        /// </summary>
        public override void Connect()
        {
            try
            {
                // The attempt needs an address that parses, NetHelper.Ping returning true for it,
                // a positive port and no existing socket. If any check fails, CloseCore runs; when
                // a socket already exists, that means it begins disconnecting it.
                IPAddress remoteIPAddress;

                // 远程IP地址合法, 有响应, 端口号大于0且套接字对象还是未实例化
                if (!string.IsNullOrEmpty(IPAddress) && System.Net.IPAddress.TryParse(IPAddress, out remoteIPAddress)
                    && NetHelper.Ping(IPAddress) && Port > 0 && m_socket == null)
                {
                    IPEndPoint ipe = new IPEndPoint(remoteIPAddress, Port);
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // The new socket travels as the async state so ConnectCallback can finish the
                    // connect; m_socket is not assigned here.
                    socket.BeginConnect(ipe, ConnectCallback, socket);
                }
                // 条件不合法则通知关闭的事件
                else
                {
                    CloseCore();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("连接Tcp服务器(IP: {1}; 端口: {2})失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 异步套接字操作
        /// </summary>
        /// <param name="sender">事件的源</param>
        /// <param name="e">事件数据</param>
        private void IO_Completed(object sender, SocketAsyncEventArgs e)
        {
            // Both event args share this handler, so LastOperation tells which of them completed.
            switch (e.LastOperation)
            {
                // 接收到数据
                case SocketAsyncOperation.Receive:
                    ProcessReceiveData(e);
                    break;

                // 数据已发送
                case SocketAsyncOperation.Send:
                    ProcessSendData(e);
                    break;

                // Not Suppose to be here
                default:
                    Log.WriteLog(string.Format("高性能Tcp客户端接收到一个未预期的操作: {0}", e.LastOperation), LogLevel.Error);

                    break;
            }
        }

        /// <summary>
        /// 异步发送
        /// </summary>
        /// <param name="e">事件数据</param>
        private void ProcessSendData(SocketAsyncEventArgs e)
        {
            // Completions that arrive after close are ignored and the send queue is left as it is.
            if (!IsOpen)
            {
                return;
            }

            if (e.SocketError == SocketError.Success)
            {
                // 取出令牌
                SocketIOToken ioToken = IOToken;

                // 清除已发送的缓冲数据
                lock (m_sendDataLock)
                {
                    // The packet just sent is the first one in the queue, because SendBufferData
                    // always sends the first packet.
                    ioToken.SendBufferManager.RemoveFirstPacket();
                }

                lock (m_sendDataLock)
                {
                    // If the flag was already cleared, for example by the Closed handler, no
                    // further packet is sent.
                    if (m_isSendingData)
                    {
                        // 若还有数据则继续发送
                        if (ioToken.SendBufferManager.PacketCount > 0)
                        {
                            // The next packet goes out from a new task rather than a nested call,
                            // so a run of synchronous sends does not deepen the stack.
                            AsyncSendBufferData();
                        }
                        // 否则结束正在处理进程的标识
                        else
                        {
                            // With the queue drained, the flag is dropped so the next
                            // SendDataToRemote starts a new loop.
                            ioToken.SendBufferManager.Clear();
                            m_isSendingData = false;
                        }
                    }
                }
            }
            // 发送失败时
            else
            {
                // 通知连接断开
                CloseCore();
            }
        }

        /// <summary>
        /// 异步接收
        /// </summary>
        /// <param name="e">事件数据</param>
        private void ProcessReceiveData(SocketAsyncEventArgs e)
        {
            Socket socket;
            // The token is read once, so this whole call works with the same token even if Closed
            // replaces it meanwhile.
            SocketIOToken ioToken = IOToken;

            // Completions after close or after the token was released are dropped, which also ends
            // the receive loop.
            if (!IsOpen || ioToken == null)
            {
                return;
            }

            // 接收到数据
            // ReceivedData事件将留到缓冲数据逐条解析完成前提交
            if (e.BytesTransferred > 0 && e.SocketError == SocketError.Success)
            {
                // The bytes are copied out because the event args buffer is reused by the next
                // ReceiveAsync posted below.
                byte[] data = new byte[e.BytesTransferred];

                // 将接收到的数据拷贝到data字节数组中
                System.Buffer.BlockCopy(e.Buffer, e.Offset, data, 0, data.Length);
                // The list itself is the lock for adding and draining chunks; m_receiveDataLock
                // guards only the processing flag.
                lock (m_receivedDataList)
                {
                    m_receivedDataList.Add(data);
                }

                // 尝试处理缓冲
                ProcessReceivedData();

                // Re-reads the field, since CloseCore may have set it to null in the meantime.
                socket = m_socket;

                try
                {
                    if (socket != null && socket.Connected)
                    {
                        // Each completion posts exactly one new receive, so at most one receive is
                        // outstanding for this client at a time.
                        bool result = socket.ReceiveAsync(ioToken.ReceiveAsyncEventArgs);

                        // 继续异步接收
                        if (!result)
                        {
                            // 此方法为同步指令, 因此在新任务中调用相应的异步事件(当ReceiveAsync未返回true, 表示数据已接收完毕, 此时不会触发异步事件)
                            Task.Factory.StartNew(() => ProcessReceiveData(ioToken.ReceiveAsyncEventArgs));
                        }
                    }
                    else
                    {
                        Log.WriteLog("接收数据失败, 原因: socekt为空", LogLevel.Error);
                    }
                }
                catch (ObjectDisposedException ex)
                {
                    // A socket disposed between the Connected check and ReceiveAsync ends up here,
                    // and Close is then called.
                    Log.WriteLog(string.Format("接收数据时发生访问已释放对象异常, 原因: {0}", ex.Message), LogLevel.Error);
                    // close when occur exception
                    Close();
                }
            }
            // Disconnect by remote
            else
            {
                // 非手动关闭, 非异常
                if (!IsManualClosed &&
                    e.SocketError != SocketError.OperationAborted)
                {
                    // Zero bytes with Success means the peer shut down the connection.
                    // OperationAborted is excluded because it follows a local close, and so is any
                    // failure after a manual close.
                    Log.WriteLog(string.Format("接收数据失败, 原因: BytesTransferred({0}), SocketError({1})", e.BytesTransferred, e.SocketError), LogLevel.Error);
                    // disconnect immediately
                    CloseCore();
                }
            }
        }

        /// <summary>
        /// 发送缓冲区中的数据
        /// </summary>
        private void SendBufferData()
        {
            // 取出套接字
            Socket socket = m_socket;

            // m_socket is read before the lock is taken; if it is null or the client is not open,
            // the loop ends through CloseCore.
            lock (m_sendDataLock)
            {
                if (socket != null && IsOpen)
                {
                    // Works only inside an active loop; a call made while the flag is false does
                    // nothing.
                    if (m_isSendingData)
                    {
                        // 取出令牌
                        SocketIOToken ioToken = IOToken;

                        if (ioToken.SendBufferManager.PacketCount > 0)
                        {
                            // 读取第一个数据包
                            int length;
                            // Only length bytes from offset 0 of the returned array are sent.
                            byte[] data = ioToken.SendBufferManager.GetFistPacket(out length);

                            if (data != null && data.Length > 0)
                            {
                                // 若数据包和上一次的不一致, 则重设Buffer
                                if (ioToken.SendAsyncEventArgs.Buffer == null ||
                                    !ReferenceEquals(ioToken.SendAsyncEventArgs.Buffer, data))
                                {
                                    ioToken.SendAsyncEventArgs.SetBuffer(data, 0, length);
                                }
                                // 否则直接使用
                                else
                                {
                                    ioToken.SendAsyncEventArgs.SetBuffer(0, length);
                                }

                                // On false the send has completed synchronously and Completed will
                                // not fire, so ProcessSendData is called inline while the send
                                // lock is still held; the lock is re-entrant for this thread.
                                bool result = socket.SendAsync(ioToken.SendAsyncEventArgs);

                                // 若没有进入异步而是同步发送了数据
                                if (result == false)
                                {
                                    // 则直接调用已异步的亊件处理函数
                                    ProcessSendData(ioToken.SendAsyncEventArgs);
                                }
                            }
                            // 发送失败
                            else
                            {
                                Log.WriteLog(string.Format("SendBufferData发送Tcp客户端(IP: {0}; 端口: {1})的消息失败, 原因: 从缓存中读取的数据为空", IPAddress, Port), LogLevel.Error);
                                // An empty packet is dropped and the loop continues on a new task,
                                // so one bad entry does not stall the queue.
                                ioToken.SendBufferManager.RemoveFirstPacket();
                                AsyncSendBufferData();
                            }
                        }
                        // 若没有数据时处理已结束
                        else
                        {
                            ioToken.SendBufferManager.Clear();

                            // 停止处理中的标识
                            m_isSendingData = false;
                        }
                    }
                }
                // 条件不合法
                else
                {
                    Log.WriteLog(string.Format(
                    "SendBufferData发送Tcp客户端(IP: {2}; 端口: {3})的消息失败, 原因: (套接字为空: {0}; 连接没有打开: {1})",
                    socket == null, !IsOpen, IPAddress, Port), LogLevel.Error);
                    CloseCore();
                }
            }
        }

        /// <summary>
        /// 开始异步发送数据
        /// </summary>
        private void AsyncSendBufferData()
        {
            // Each step runs on a pool task, and its exceptions are logged here because nothing
            // observes the returned task.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    SendBufferData();
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("异步发送数据异常, 原因: {0}", ex.Message), LogLevel.Error);
                }
            });
        }

        /// <summary>
        /// 处理收到的缓冲数据
        /// </summary>
        private void ProcessReceivedData()
        {
            lock (m_receiveDataLock)
            {
                // Only one processing task runs at a time. A caller that finds the flag set, or
                // finds nothing queued, returns and leaves its chunk to the running task.
                if (!m_isProcessingReceivedData && m_receivedDataList.Count > 0)
                {
                    m_isProcessingReceivedData = true;
                }
                else
                {
                    return;
                }
            }

            // 开始缓冲数据的处理会话
            Task.Factory.StartNew(() =>
            {
                List<byte[]> receivedDataList;

                // The snapshot is taken and the list emptied under the list's lock, so chunks
                // added meanwhile wait for the next pass and arrival order is kept.
                lock (m_receivedDataList)
                {
                    // 复制
                    receivedDataList = m_receivedDataList.ToList();

                    // 清空
                    m_receivedDataList.Clear();
                }

                // 逐条读取缓冲列表中的数据并解析
                foreach (byte[] data in receivedDataList)
                {
                    // 处理数据
                    ReceiveDataFromRemote(data);
                }

                // 解析完缓冲区才改变处理会话状态
                lock (m_receiveDataLock)
                {
                    // Cleared only after every chunk in the snapshot has been handled, so
                    // ReceiveDataFromRemote is never called concurrently.
                    m_isProcessingReceivedData = false;
                }

                // 再次尝试解析剩余的数据(考虑处理处理进程被卡住的情况)
                ProcessReceivedData();
            });
        }

        #endregion 方法 - 套接字亊件

        #region Method

        /// <summary>
        /// 设置套接字
        /// </summary>
        public override void Set()
        {
            try
            {
                Socket socket = m_socket;
                SocketIOToken ioToken;

                // Set needs both a socket and a token. It binds the token's args to the socket and
                // posts the first receive, which starts the loop that ProcessReceiveData
                // continues.
                if (socket != null && (ioToken = IOToken) != null)
                {
                    // 避免重复调用影响性能
                    if (m_socketSetHandle == socket.Handle)
                    {
                        return;
                    }
                    // Recording the handle turns a repeated Set on the same socket into a no-op,
                    // so a second receive loop is not started on it.
                    m_socketSetHandle = socket.Handle;

                    ioToken.SendAsyncEventArgs.AcceptSocket = socket;
                    ioToken.ReceiveAsyncEventArgs.AcceptSocket = socket;

                    // 异步接收数据
                    bool isOperating = socket.ReceiveAsync(ioToken.ReceiveAsyncEventArgs);

                    // 若处理完成则直接处理相应的过程(解决接收过快产生的问题)
                    if (!isOperating)
                    {
                        // 如果I/O挂起等待异步则触发异步完成事件
                        ProcessReceiveData(ioToken.ReceiveAsyncEventArgs);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format(
                                "开始接收Tcp客户端(IP: {2}; 端口: {3})数据失败, 原因: socket为空({0}) io令牌为空({1})",
                                socket == null, IOToken == null, IPAddress, Port), LogLevel.Error);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("开始接收Tcp客户端(IP: {1}; 端口: {2})数据失败, 原因: {0}",
                    ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 发送数据到远程的设备或服务端
        /// </summary>
        /// <param name="data">需要发送的数据</param>
        /// <param name="userData">用户数据</param>
        public override void SendDataToRemote(byte[] data, object userData = null)
        {
            try
            {
                Socket socket = m_socket;

                // All checks must pass; otherwise the client is closed, including when data is
                // null, while an empty array passes and is handed to WritePacket.
                if (socket != null && socket.Connected && IsOpen && data != null && IOToken != null)
                {
                    // All chunks are queued under the send lock, so a concurrent send cannot
                    // interleave its packets with these.
                    lock (m_sendDataLock)
                    {
                        // Data over 2048 bytes is cut into chunks of 2048, with the last chunk
                        // holding the rest: 5000 bytes gives 2048, 2048 and 904, taken from
                        // offsets 0, 2048 and 4096.
                        const int bufferLength = 2 * 1024;
                        int index = data.Length;

                        // 数据大于2K进行分包发送
                        if (index > bufferLength)
                        {
                            try
                            {
                                int length = bufferLength;

                                // 分包发送
                                while (index > 0)
                                {
                                    byte[] packetData = new byte[index];

                                    if (index > length)
                                    {
                                        packetData = new byte[length];
                                    }

                                    // index counts the bytes not yet queued, so data.Length -
                                    // index is where the next chunk starts.
                                    System.Buffer.BlockCopy(data, data.Length - index, packetData, 0, packetData.Length);
                                    index -= packetData.Length;

                                    IOToken.SendBufferManager.WritePacket(packetData);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog(string.Format("数据分包发送失败, 原因: {0}", ex.Message), LogLevel.Error);
                            }

                            Log.WriteLog("数据分包发送", LogLevel.Error);
                        }
                        else
                        {
                            IOToken.SendBufferManager.WritePacket(data);
                        }
                    }

                    // 尽快提交数据到缓冲中给服务器, 此步骤不应试图发送数据, 以免影响该方法的调用者
                    lock (m_sendDataLock)
                    {
                        // 若没有发送中则开始发送数据
                        if (!m_isSendingData)
                        {
                            // 开始处理发送数据
                            m_isSendingData = true;
                            // Only the caller that sets the flag starts a drain task; other
                            // callers just add to the queue that the running loop will reach.
                            AsyncSendBufferData();
                        }
                    }
                }
                else
                {
                    Log.WriteLog(string.Format(
                       "SendDataToRemote发送Tcp客户端(IP: {3}; 端口: {4})的消息失败, 原因: (套接字为空: {0}; 连接没有打开: {1}; 没有数据: {2}; io令牌为空: {5})",
                       socket == null, !IsOpen, (data == null || data.Length == 0), IPAddress, Port, IOToken == null), LogLevel.Error);
                    CloseCore();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("SendDataToRemote发送Tcp客户端(IP: {1}; 端口: {2})的消息失败, 原因: {0}",
                    ex.Message, IPAddress, Port), LogLevel.Error);
                CloseCore();
            }
        }

        #region Private Method

        /// <summary>
        /// 连接远程TCP服务回调
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            Socket socket = ar.AsyncState as Socket;

            try
            {
                if (socket != null)
                {
                    // 完成连接
                    socket.EndConnect(ar);
                    InitSocket(socket);
                }
            }
            catch (Exception ex)
            {
                // Any failure here, including a refused connection reported by EndConnect, resets
                // the state and calls OnClosed directly on the callback thread.
                m_socket = null;
                m_isOpen = false;
                OnClosed(new EventArgs());
                Log.WriteLog(string.Format("连接Tcp服务器(IP: {1}; 端口: {2})失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 断开指定的TCP服务回调
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void DisconnectCallback(IAsyncResult ar)
        {
            // Called when the BeginDisconnect started by CloseCore completes. OnClosed runs in the
            // finally block, so the closed notification is raised even when ending the disconnect
            // throws.
            Socket socket = ar.AsyncState as Socket;

            try
            {
                // 取消状态为重用(即该套接字关闭后不可再用)
                if (socket != null)
                {
                    // 完成断开连接
                    socket.EndDisconnect(ar);

                    // 断开套接字
                    // 通知客户端断开连接操作
                    if (IsConnecting(socket))
                    {
                        // Shutdown is attempted only when IsConnecting reports the socket as
                        // connected; Close and Dispose follow either way.
                        socket.Shutdown(SocketShutdown.Both);
                    }

                    // 系统资源管理器在释放之前停止特定连接上的通讯, 若能够保证不再向套接字写数据且已读完缓存中的数据则可以强制关闭以确保不产生线程死锁
                    socket.Close();
                    // 释放
                    socket.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("断开Tcp服务器(IP: {1}; 端口: {2})失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
            }
            finally
            {
                // 连接断开后触发客户端代码的处理方法
                OnClosed(new EventArgs());
            }
        }

        /// <summary>
        /// 断开与该服务器的连接
        /// </summary>
        protected override void CloseCore()
        {
            try
            {
                if (m_socket != null)
                {
                    // With reuseSocket false, the socket is not reused once the disconnect
                    // completes.
                    m_socket.BeginDisconnect(false, DisconnectCallback, m_socket);
                }
                else
                {
                    // With no socket there is nothing to disconnect, so OnClosed is raised on a
                    // task, off the caller's thread as in the asynchronous path.
                    Task.Factory.StartNew(() =>
                    {
                        OnClosed(new EventArgs());
                    });
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("断开与Tcp服务器(IP: {1}; 端口: {2})的连接失败, 原因: {0}", ex.Message, IPAddress, Port), LogLevel.Error);
                // If BeginDisconnect throws, the socket is closed directly and OnClosed is still
                // raised on a task.
                Socket socket = m_socket;
                if (socket != null)
                {
                    socket.Close();
                }
                Task.Factory.StartNew(() =>
                {
                    OnClosed(new EventArgs());
                });
            }
            finally
            {
                // Cleared at once, before any disconnect completes, so completions still in flight
                // see the client as closed and are ignored.
                m_isOpen = false;
                m_socket = null;
            }
        }

        #endregion Private Method

        #endregion Method
    }
}
