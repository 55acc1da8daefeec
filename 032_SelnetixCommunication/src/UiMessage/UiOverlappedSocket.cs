/*
 * Wraps a .NET TCP Socket in callback-style asynchronous operations. A factory binds sockets and
 * posts accepts, and each UiOverlappedSocket reports open, read, write, close and error events to
 * an IUiOverlappedSocket object on thread-pool threads. A client binds and calls Connect, then
 * gets OnOpen followed by a receive loop. A server binds, calls Listen, and asks the factory to
 * post accepts; each accepted connection posts the next accept before it is opened. The closed
 * flag set by Close is checked before OnRead, OnWrite, OnClose and OnError are raised.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Selnetix.Comm;

namespace WelneTro.UiMessage
{
    /// <summary>
    /// 重叠(异步)套接字的通知对象: 连接打开、收到数据、数据已写出、对端关闭、出错时由<see cref="UiOverlappedSocket"/>回调(在I/O线程上)
    /// </summary>
    public interface IUiOverlappedSocket
    {
        /// <summary>连接已建立(客户端连接成功, 或监听端接受了一个新连接, comm为新连接)</summary>
        void OnOpen(UiOverlappedSocket comm);

        /// <summary>收到数据; data仅在回调期间有效</summary>
        void OnRead(IntPtr data, int len, UiOverlappedSocket comm);

        /// <summary>数据已写入发送缓冲区, write为写出的字节数</summary>
        void OnWrite(int write, UiOverlappedSocket comm);

        /// <summary>对端关闭了连接(本端调用Close不回调)</summary>
        void OnClose(UiOverlappedSocket comm);

        /// <summary>出错; src为出错的操作(1连接, 2接收, 3发送, 4接受连接), code为套接字错误码</summary>
        void OnError(uint src, uint code, UiOverlappedSocket comm);
    }

    /// <summary>
    /// 重叠套接字工厂: 创建客户端/监听套接字, 并在监听套接字上投递接受连接
    /// </summary>
    public class UiOverlappedSocketFactory : IDisposable
    {
        /// <summary>
        /// 套接字类型. 两种类型都以TCP传输(本实现不做传输层SSL, 证书等配置调用方未提供)
        /// </summary>
        public enum SocketType
        {
            TCP,
            SSL
        }

        /// <summary>
        /// 创建工厂. I/O在.NET线程池上完成, threadCount不使用
        /// </summary>
        public static UiOverlappedSocketFactory CreateObject(SocketType socketType, uint threadCount)
        {
            return new UiOverlappedSocketFactory();
        }

        /// <summary>
        /// 创建绑定到本地地址的TCP套接字: 客户端传端口0和"0.0.0.0"(由系统分配)后Connect, 服务端传监听地址后Listen
        /// </summary>
        /// <returns>套接字, 地址无效或绑定失败时为null</returns>
        public UiOverlappedSocket CreateSocket(IUiOverlappedSocket notify, uint port, string ip)
        {
            Socket socket = null;
            try
            {
                // Only IPv4 stream sockets are created here.
                socket = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                socket.Bind(new IPEndPoint(IPAddress.Parse(ip), (int)port));
                return new UiOverlappedSocket(notify, socket);
            }
            catch (Exception ex)
            {
                // Parse or Bind can fail after the Socket exists, so it is closed here rather than
                // left open.
                if (socket != null)
                {
                    socket.Close();
                }
                Log.WriteLog(string.Format("创建套接字失败(IP: {0}; 端口: {1}), 原因: {2}", ip, port, ex.Message), LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// 在监听套接字上投递接受连接. 每接受一个连接即投递下一个, 并以新连接回调notify的OnOpen, 之后新连接开始接收
        /// (在OnOpen里调用SetNotifyObject可把新连接的通知转给别的对象)
        /// </summary>
        /// <param name="acceptCount">同时投递的接受数, 0时为1</param>
        /// <returns>投递的接受套接字, 监听套接字未在监听或投递失败时为null</returns>
        public List<UiOverlappedSocket> CreateSocket(IUiOverlappedSocket notify, UiOverlappedSocket listenSocket, uint acceptCount)
        {
            // Listen must have succeeded first, because IsListening is set only there.
            if (listenSocket == null || !listenSocket.IsListening)
            {
                return null;
            }
            var acceptSockets = new List<UiOverlappedSocket>();
            // Math.Max turns an acceptCount of 0 into one posted accept. A count of 3 posts three
            // accepts and returns three placeholders.
            for (uint i = 0; i < Math.Max(1u, acceptCount); i++)
            {
                // The placeholder has no Socket yet. AcceptCallback attaches one when a connection
                // arrives, so the placeholder cannot do I/O before its OnOpen.
                var acceptSocket = new UiOverlappedSocket(notify, null);
                if (!listenSocket.BeginAccept(acceptSocket))
                {
                    return null;
                }
                acceptSockets.Add(acceptSocket);
            }
            return acceptSockets;
        }

        /// <summary>
        /// 工厂不持有资源(套接字由各自的使用者关闭), 释放后仍可使用
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 重叠(异步)TCP套接字: 连接、监听、接收和发送都异步完成, 结果回调给通知对象
    /// </summary>
    public class UiOverlappedSocket : IDisposable
    {
        /// <summary>
        /// Error-source codes passed as OnError's src, numbered as documented on
        /// IUiOverlappedSocket.OnError.
        /// </summary>
        private const uint SRC_CONNECT = 1;
        private const uint SRC_READ = 2;
        private const uint SRC_WRITE = 3;
        private const uint SRC_ACCEPT = 4;

        /// <summary>
        /// Serializes Close against RestartReceiveTimer, so the timer is not created or re-armed
        /// after Close has marked the socket closed.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// One buffer is reused for every read. Only one receive is outstanding at a time, because
        /// the next one is posted after OnRead returns.
        /// </summary>
        private readonly byte[] m_buffer = new byte[8192];
        private Socket m_socket;
        private IUiOverlappedSocket m_notify;
        /// <summary>
        /// volatile because callbacks on pool threads read it without taking m_lock.
        /// </summary>
        private volatile bool m_closed;
        /// <summary>
        /// In milliseconds. RestartReceiveTimer treats 0 or less as no timeout.
        /// </summary>
        private int m_receiveTimeout;
        private Timer m_receiveTimer;

        /// <summary>
        /// Instances come from the factory or from AcceptCallback. socket is null for accept
        /// placeholders until a connection is accepted.
        /// </summary>
        internal UiOverlappedSocket(IUiOverlappedSocket notify, Socket socket)
        {
            m_notify = notify;
            m_socket = socket;
        }

        internal bool IsListening { get; private set; }

        /// <summary>
        /// 设置通知对象
        /// </summary>
        /// <returns>notify不为null时true</returns>
        public bool SetNotifyObject(IUiOverlappedSocket notify)
        {
            if (notify == null)
            {
                return false;
            }
            m_notify = notify;
            return true;
        }

        /// <summary>
        /// 接收超时(毫秒): 连接上超过该时间没有收到数据时以接收错误(超时)回调OnError; 0为不超时
        /// </summary>
        public void SetReceiveTimeout(int milliseconds)
        {
            // Takes effect when the next receive is posted, since the timer is armed only in
            // RestartReceiveTimer.
            m_receiveTimeout = milliseconds;
        }

        /// <summary>
        /// 异步连接到远端, 成功回调OnOpen, 失败回调OnError
        /// </summary>
        public void Connect(string ip, int port)
        {
            try
            {
                // Failures thrown while starting the connect go to OnError here. Failures that
                // complete later arrive in ConnectCallback.
                m_socket.BeginConnect(ip, port, ConnectCallback, null);
            }
            catch (Exception ex)
            {
                Fail(SRC_CONNECT, ex);
            }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        /// <param name="backlog">挂起连接队列的长度</param>
        public bool Listen(int backlog)
        {
            try
            {
                m_socket.Listen(backlog);
                // Set only on success, so a failed Listen returns false and the factory will not
                // post accepts on this socket.
                IsListening = true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("监听失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return IsListening;
        }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected()
        {
            Socket socket = m_socket;
            // The local copy avoids reading m_socket twice while AcceptCallback may be assigning
            // it.
            return !m_closed && socket != null && socket.Connected;
        }

        /// <summary>
        /// 异步发送len个字节(调用返回前已复制), 写出后回调OnWrite
        /// </summary>
        public void Write(IntPtr data, uint len)
        {
            // A new array for each call means several sends can be outstanding without sharing a
            // buffer.
            byte[] buffer = new byte[len];
            Marshal.Copy(data, buffer, 0, buffer.Length);
            try
            {
                m_socket.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, SendCallback, null);
            }
            catch (Exception ex)
            {
                Fail(SRC_WRITE, ex);
            }
        }

        /// <summary>
        /// 远端IP地址, 未连接时为空串
        /// </summary>
        public string GetPeerAddr()
        {
            try
            {
                // Returns an empty string once the socket is closed. The catch covers
                // RemoteEndPoint throwing on an unconnected or disposed socket.
                IPEndPoint remote = m_closed || m_socket == null ? null : m_socket.RemoteEndPoint as IPEndPoint;
                return remote == null ? "" : remote.Address.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 关闭套接字; 未完成的操作随之结束, 不再回调
        /// </summary>
        public void Close()
        {
            Socket socket;
            lock (m_lock)
            {
                // A second or later call returns at once, so Dispose after Close does nothing
                // more.
                if (m_closed)
                {
                    return;
                }
                m_closed = true;
                socket = m_socket;
                // The timer is disposed under the lock, so a concurrent RestartReceiveTimer either
                // sees m_closed or finishes re-arming before the timer is disposed.
                if (m_receiveTimer != null)
                {
                    m_receiveTimer.Dispose();
                }
            }
            if (socket != null)
            {
                try
                {
                    // Shutdown is tried only on a connected socket, and a SocketException from it
                    // is ignored so that socket.Close is still reached.
                    if (socket.Connected)
                    {
                        socket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (SocketException)
                {
                }
                socket.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal bool BeginAccept(UiOverlappedSocket acceptSocket)
        {
            try
            {
                // The placeholder travels as AsyncState so AcceptCallback knows which object to
                // fill in.
                m_socket.BeginAccept(AcceptCallback, acceptSocket);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("投递接受连接失败, 原因: {0}", ex.Message), LogLevel.Error);
                return false;
            }
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            UiOverlappedSocket acceptSocket = (UiOverlappedSocket)ar.AsyncState;
            Socket socket;
            try
            {
                socket = m_socket.EndAccept(ar);
            }
            catch (Exception ex)
            {
                // The error is reported through the listening socket's own notify object with
                // source 4, not through the placeholder.
                Fail(SRC_ACCEPT, ex);
                return;
            }
            // The next accept is posted before OnOpen runs, so a slow OnOpen does not delay new
            // connections. The new placeholder takes the notify object this one had before OnOpen
            // could change it.
            BeginAccept(new UiOverlappedSocket(acceptSocket.m_notify, null));
            // The accepted Socket must be attached before Opened, because OnOpen and BeginReceive
            // both use m_socket.
            acceptSocket.m_socket = socket;
            acceptSocket.Opened();
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                m_socket.EndConnect(ar);
            }
            catch (Exception ex)
            {
                Fail(SRC_CONNECT, ex);
                return;
            }
            Opened();
        }

        /// <summary>
        /// 连接建立: 先回调OnOpen(其中可更换通知对象), 再开始接收
        /// </summary>
        private void Opened()
        {
            // OnOpen runs before the first receive is posted, so a SetNotifyObject call inside it
            // decides which object gets OnRead.
            IUiOverlappedSocket notify = m_notify;
            if (notify != null)
            {
                notify.OnOpen(this);
            }
            BeginReceive();
        }

        private void BeginReceive()
        {
            try
            {
                // The timeout is re-armed before each receive, so it measures the gap between
                // reads, not the total connection time.
                RestartReceiveTimer();
                m_socket.BeginReceive(m_buffer, 0, m_buffer.Length, SocketFlags.None, ReceiveCallback, null);
            }
            catch (Exception ex)
            {
                Fail(SRC_READ, ex);
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            int len;
            try
            {
                len = m_socket.EndReceive(ar);
            }
            catch (Exception ex)
            {
                Fail(SRC_READ, ex);
                return;
            }
            IUiOverlappedSocket notify = m_notify;
            // A receive that completes after Close is dropped without any callback.
            if (m_closed || notify == null)
            {
                return;
            }
            // A zero-byte read means the peer closed the connection. OnClose is raised and no
            // further receive is posted.
            if (len == 0)
            {
                notify.OnClose(this);
                return;
            }
            // Pinning keeps m_buffer at a fixed address while OnRead reads through the pointer. It
            // is released as soon as OnRead returns, after which the pointer must not be used.
            GCHandle handle = GCHandle.Alloc(m_buffer, GCHandleType.Pinned);
            try
            {
                notify.OnRead(handle.AddrOfPinnedObject(), len, this);
            }
            catch (Exception ex)
            {
                // An exception from OnRead is logged and swallowed so the receive loop goes on.
                Log.WriteLog(string.Format("处理收到的数据失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                handle.Free();
            }
            // Posting the next receive only after OnRead has returned keeps m_buffer from being
            // overwritten while it is being read.
            BeginReceive();
        }

        private void SendCallback(IAsyncResult ar)
        {
            int write;
            try
            {
                write = m_socket.EndSend(ar);
            }
            catch (Exception ex)
            {
                Fail(SRC_WRITE, ex);
                return;
            }
            IUiOverlappedSocket notify = m_notify;
            if (!m_closed && notify != null)
            {
                notify.OnWrite(write, this);
            }
        }

        private void RestartReceiveTimer()
        {
            lock (m_lock)
            {
                if (m_receiveTimeout <= 0 || m_closed)
                {
                    return;
                }
                if (m_receiveTimer == null)
                {
                    // Created on the first armed receive and then reused. When it expires it
                    // reports SRC_READ with SocketError.TimedOut through Fail.
                    m_receiveTimer = new Timer(o => Fail(SRC_READ, new SocketException((int)SocketError.TimedOut)));
                }
                // The timer fires once: dueTime is the timeout and the period is Infinite, so each
                // re-arm pushes the expiry forward. With 5000, the error fires 5 s after the last
                // posted receive if no data arrives.
                m_receiveTimer.Change(m_receiveTimeout, Timeout.Infinite);
            }
        }

        /// <summary>
        /// 操作失败: 已关闭时(本端关闭引起的失败)不回调, 否则以错误源和套接字错误码回调OnError
        /// </summary>
        private void Fail(uint src, Exception ex)
        {
            IUiOverlappedSocket notify = m_notify;
            // After Close, failures caused by tearing the socket down are swallowed.
            if (m_closed || notify == null)
            {
                return;
            }
            SocketException socketException = ex as SocketException;
            // An exception that is not a SocketException maps to SocketError.SocketError, which is
            // -1. The cast to uint turns it into 0xFFFFFFFF in OnError.
            int code = socketException != null ? socketException.ErrorCode : (int)SocketError.SocketError;
            notify.OnError(src, unchecked((uint)code), this);
        }
    }
}
