/*
 * Accepts TCP connections through SocketAsyncEventArgs and turns each accepted socket into a
 * TTcpClient whose handler runs in SAEA mode. Start binds and listens, then Init builds fresh
 * accept args, a pool of IO tokens and a semaphore that caps live clients at 20000. Callers pair
 * BeginAcceptTcpClient with EndAcceptTcpClient. Begin posts a job that takes a slot and starts
 * AcceptAsync, ProcessAccept invokes the caller's callback, and End wraps the socket, hands out an
 * IO token and records the handler. A recorded handler that closes releases its slot and returns
 * its token, while Stop unhooks all recorded handlers and drops the pool and semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets.SAEA
{
    internal sealed class ListenScoketHandlerSAEA<TMessageBagHead, TMessageBag, TTcpClient> : ListenScoketHandler<TMessageBagHead, TMessageBag, TTcpClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient:TcpClient<TMessageBagHead, TMessageBag>
    {
        #region 字段...
        /// <summary>
        /// 接受的最大客户端个数
        /// </summary>
        private const int MAX_CLIENT_COUNT = 20000*1;

        /// <summary>
        /// 增加IO令牌个数(通过这个个数来增加)
        /// </summary>
        private const int CLIENT_INCREMENT = 1000;

        /// <summary>
        /// 接受 socket Accept的SocketAsyncEventArgs
        /// </summary>
        private SocketAsyncEventArgs m_acceptEventArgs;

        /// <summary>
        /// One result object is reused across accept rounds: the first Begin call creates it with
        /// that call's state, and later calls only reset its completion flags, so state passed to
        /// later calls is not stored.
        /// </summary>
        private HPAsyncResult m_acceptAsyncResult;

        /// <summary>
        /// 用来限制最大的接受的客户端数
        /// </summary>
        private Semaphore m_maxNumberAcceptedClients;

        /// <summary>
        /// Callback from the latest Begin call; ProcessAccept invokes it under m_socketLock once an
        /// accept for the current listen socket finishes.
        /// </summary>
        private AsyncCallback m_acceptCallback;

        /// <summary>
        /// Set by Begin and cleared by End once End finds the accept args belong to the current
        /// socket; a second Begin while it is set throws InvalidOperationException.
        /// </summary>
        private bool m_isWaitingEndAccept;

        /// <summary>
        /// Recreated by each Init with 1000 tokens and a ceiling of 20000; End grows it in steps of
        /// 1000 when the last token is taken.
        /// </summary>
        private SocketIOTokenPool m_socketIOTokenPool;

        /// <summary>
        /// Handlers of accepted clients; the set is also the lock for its own changes. Membership
        /// decides whether a Closed event still releases a slot and returns a token, so each client
        /// does this at most once.
        /// </summary>
        private HashSet<ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>> m_tcpClientSet;

        /// <summary>
        /// 接受客户Socket的时间
        /// </summary>
        private DateTime m_socketAcceptedTime;
        #endregion
        
        #region 构造函数...
        public ListenScoketHandlerSAEA(int listenPort, int backBlog = 10)
            : this("", listenPort, backBlog)
        {

        }
        public ListenScoketHandlerSAEA(string ipAddress, int listenPort, int backBlog = 10)
            : base(ipAddress, listenPort, backBlog)
        {
        }
        #endregion

        #region 函数...
        /// <summary>
        /// Does nothing and returns false if a socket is already open. The socket takes the address
        /// family of the parsed address.
        /// </summary>
        public override bool Start(out string errMsg)
        {
            errMsg = "";
            bool isSuccess = false;

            lock (m_socketLock)
            {
                try
                {
                    if (m_socket == null)
                    {
                        IPAddress ipAddr = null;
                        // An address that does not parse leaves m_socket null and returns false
                        // with the message set below.
                        if (System.Net.IPAddress.TryParse(this.IPAddress, out ipAddr))
                        {
                            IPEndPoint localEndPoint = new IPEndPoint(ipAddr, ListenPort);
                            m_socket = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                            m_socket.Bind(localEndPoint);
                            m_socket.Listen(BackBlog);
                            // Init runs after Listen succeeds and before the open flags are set,
                            // so each successful Start gives Begin fresh accept args, a new token
                            // pool and a full semaphore.
                            this.Init();

                            m_isOpen = true;
                            isSuccess = true;
                        }
                        else
                        {
                            errMsg = "监听的IP地址不正确";
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_socket = null;
                    errMsg = ex.Message;
                    
                    Log.WriteLog(string.Format("开始监听SAEA失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }

            return isSuccess;
        }

        public override bool Stop(out string errMsg)
        {
            errMsg = "";
            bool isSuccess = true;
            lock (m_socketLock)
            {
                try
                {
                    if (m_socket != null)
                    {
                        // Reset to false until every step below completes; an exception leaves it
                        // false, yet finally still clears m_socket and m_isOpen.
                        isSuccess = false;
                        m_socketIOTokenPool.ClearPool();
                        // Closing disposes the semaphore, so a posted accept job that reaches
                        // WaitOne afterwards gets ObjectDisposedException and returns without
                        // accepting.
                        m_maxNumberAcceptedClients.Close();
                        // End and the Closed handler test for null before Release, so slots given
                        // back after Stop are ignored.
                        m_maxNumberAcceptedClients = null;

                        lock (m_tcpClientSet)
                        {
                            foreach (ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag> clientSocketHandlerSAEA in m_tcpClientSet)
                            {
                                clientSocketHandlerSAEA.Closed -= ClientSocketHandlerSAEA_Closed;
                            }
                            m_tcpClientSet.Clear();
                        }

                        // m_socket is nulled in finally while the lock is still held, so an accept
                        // that later completes against this socket fails the UserToken test in
                        // ProcessAccept and no callback runs.
                        m_socket.Close();
                        isSuccess = true;
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                   
                    Log.WriteLog(string.Format("停止监听SAEA失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
                finally
                {
                    m_socket = null;
                    m_isOpen = false;
                }
            }

            return isSuccess;
        }

        private void Init()
        {
            if (m_acceptEventArgs != null)
            {
                m_acceptEventArgs.Completed -= m_acceptEventArgs_Completed;
            }
            m_tcpClientSet = new HashSet<ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>>();
            m_isWaitingEndAccept = false;
            m_acceptEventArgs = new SocketAsyncEventArgs();
            m_acceptEventArgs.Completed += m_acceptEventArgs_Completed;
            m_socketIOTokenPool = new SocketIOTokenPool();
            m_socketIOTokenPool.InitPool(CLIENT_INCREMENT, MAX_CLIENT_COUNT);
            // The initial count equals the maximum, so 20000 accept rounds can take a slot before
            // any client has to close.
            m_maxNumberAcceptedClients = new Semaphore(MAX_CLIENT_COUNT, MAX_CLIENT_COUNT);

            Log.WriteLog(string.Format("端口最多允许{0}个连接", MAX_CLIENT_COUNT), LogLevel.Info);
        }

        public override IAsyncResult BeginAcceptTcpClient(AsyncCallback callback, object state)
        {
            IAsyncResult resultAsync = null;
            if (m_isWaitingEndAccept)
            {
                throw new InvalidOperationException("BeginAcceptTcpClient和EndAcceptTcpClient必须要成对调用");
            }
            try
            {
                lock (m_socketLock)
                {
                    if (m_socket != null)
                    {
                        // Local copies tie the posted job to this listen run: if Stop or a restart
                        // replaces m_socket meanwhile, the comparison below skips the accept.
                        var listenSocket = m_socket;
                        var maxClients = m_maxNumberAcceptedClients;
                        if (m_acceptAsyncResult == null)
                            m_acceptAsyncResult = new HPAsyncResult { AsyncState = state };
                        m_acceptAsyncResult.CompletedSynchronously = false;
                        m_acceptAsyncResult.IsCompleted = false;
                        resultAsync = m_acceptAsyncResult;

                        m_acceptCallback = callback;
                        m_isWaitingEndAccept = true;
                        // With no context on the calling thread, a plain SynchronizationContext is
                        // installed on it; its Post queues the delegate to the thread pool, so the
                        // semaphore wait never blocks the caller.
                        var context = SynchronizationContext.Current;
                        if (context == null)
                        {
                            context = new SynchronizationContext();
                            SynchronizationContext.SetSynchronizationContext(context);
                        }
                        context.Post(new SendOrPostCallback((obj) =>
                        {
                            // Blocks while 20000 clients hold slots, without holding
                            // m_socketLock.
                            try
                            {
                                maxClients.WaitOne();
                            }
                            catch (ObjectDisposedException)
                            {
                                // The semaphore was closed by Stop; this round ends with no accept
                                // and no callback.
                                return;
                            }
                            lock (m_socketLock)
                            {
                                if (listenSocket == m_socket)
                                {
                                    // UserToken tags the args with the listen socket they belong
                                    // to, which ProcessAccept and End compare with m_socket.
                                    m_acceptEventArgs.UserToken = listenSocket;
                                    m_acceptEventArgs.AcceptSocket = null;
                                    bool willRaiseEvent = listenSocket.AcceptAsync(m_acceptEventArgs);
                                    // False means the accept finished synchronously and Completed
                                    // will not be raised, so the result is processed here.
                                    if (!willRaiseEvent)
                                    {
                                        ProcessAccept(m_acceptEventArgs);
                                    }
                                }
                            }
                        }), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("开启接受Tcp客户端(类型: {2})失败, 原因: {0}, 异常: {1}", ex.Message, ex, typeof(TTcpClient)), LogLevel.Error);
            }

            return resultAsync;
        }

        private void m_acceptEventArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            ProcessAccept(e);
        }

        private void ProcessAccept(SocketAsyncEventArgs acceptEventArgs)
        {
            // The callback runs inside m_socketLock, so a callback that calls EndAcceptTcpClient
            // re-enters the lock on the same thread, which Monitor allows.
            lock (m_socketLock)
            {
                // Completions for a replaced or stopped listen socket are dropped; whether the
                // accept succeeded is judged later in EndAcceptTcpClient.
                if (acceptEventArgs.UserToken == m_socket && m_acceptCallback != null)
                {
                    m_acceptAsyncResult.IsCompleted = true;
                    m_acceptCallback(m_acceptAsyncResult);
                }
            }
        }


        public override TTcpClient EndAcceptTcpClient(IAsyncResult asyncResult)
        {
            var tcpClient = default(TTcpClient);

            try
            {
                lock (m_socketLock)
                {
                    // If the args no longer belong to the running listen socket, null is returned
                    // and no state is touched.
                    if (m_socket != null && m_socket == (Socket)m_acceptEventArgs.UserToken)
                    {
                        m_isWaitingEndAccept = false;
                        Socket acceptedSocket = m_acceptEventArgs.AcceptSocket;
                        m_acceptEventArgs.AcceptSocket = null;
                        // A failed accept leaves no connected socket with an IP remote end point;
                        // that case goes to the else branch, which gives the slot taken in Begin
                        // back.
                        if (acceptedSocket != null && acceptedSocket.RemoteEndPoint is IPEndPoint)//确定成功接受
                        {
                            Type tTcpClientType = TcpClientType;
                            var tcpClientInfo = m_tcpClientConstructorInfo;
                            // The client is built by invoking the Socket-taking constructor info
                            // held by the base class; without it, tcpClient stays null and the
                            // slot is returned.
                            if (tcpClientInfo != null)
                                tcpClient = tcpClientInfo.Invoke(new[] { acceptedSocket }) as TTcpClient;
                            if (tcpClient == null)
                            {
                                Log.WriteLog(string.Format("类型{0}未实现保护的构造函数({1}(Socket socket))", tTcpClientType, tTcpClientType.Name), LogLevel.Error);
                                if (m_maxNumberAcceptedClients != null)
                                    m_maxNumberAcceptedClients.Release();
                            }
                            else
                            {
                                // SetImpMode wraps the accepted socket in a
                                // ClientSocketHandlerSAEA, which the cast below needs in order to
                                // record the client and give it a token.
                                tcpClient.SetImpMode(SocketImpMode.SAEA);
                                var clientSocketHandlerSAEA = tcpClient.ClientSocketHandler as ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>;
                                if (clientSocketHandlerSAEA != null)
                                {
                                    lock (m_tcpClientSet)
                                    {
                                        if (!m_tcpClientSet.Contains(clientSocketHandlerSAEA))
                                            m_tcpClientSet.Add(clientSocketHandlerSAEA);
                                    }
                                    // When the stack is empty, the client stays in the set without
                                    // an IO token and Closed is not subscribed.
                                    if (m_socketIOTokenPool.TokenCount > 0)
                                    {
                                        if (clientSocketHandlerSAEA != null)
                                        {
                                            clientSocketHandlerSAEA.IOToken = m_socketIOTokenPool.Pop();
                                            clientSocketHandlerSAEA.Closed += ClientSocketHandlerSAEA_Closed;
                                            // Taking the last token grows the pool: with 1000
                                            // created and a ceiling of 20000, 1000 more are built.
                                            // Once 20000 exist, IsFullCapacity is true and only
                                            // tokens returned by Push refill the stack.
                                            if (m_socketIOTokenPool.TokenCount <= 0)
                                            {
                                                if (!m_socketIOTokenPool.IsFullCapacity)
                                                {
                                                    m_socketIOTokenPool.ExpandPool(CLIENT_INCREMENT);
                                                }
                                                else
                                                {
                                                    Log.WriteLog(string.Format("IO令牌己用完, 新接受的连接没法接收或发送数据", tTcpClientType.Name), Comm.LogLevel.Error);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("IO令牌己用完, 新接受的连接没法接收或发送数据2", tTcpClientType.Name), Comm.LogLevel.Error);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (m_maxNumberAcceptedClients != null)
                                m_maxNumberAcceptedClients.Release();
                        }
                    }
                }
                


            }
            catch (Exception ex)
            {
                // Exceptions are logged and whatever tcpClient holds is returned, so a failure
                // after construction still returns the client.
                Log.WriteLog(string.Format("接受Tcp客户端(类型: {2})失败, 原因: {0}, 异常: {1}", ex.Message, ex, typeof(TTcpClient)), LogLevel.Error);
            }

            return tcpClient;
        }

        private void ClientSocketHandlerSAEA_Closed(object sender, EventArgs e)
        {
            var clientSocketHandlerSAEA = sender as ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>;
            if (clientSocketHandlerSAEA != null)
            {
                lock (m_tcpClientSet)
                {
                    // A handler not in the set, such as one seen after Stop cleared it, is
                    // ignored, so a repeated Closed event never releases twice.
                    if (m_tcpClientSet.Contains(clientSocketHandlerSAEA))
                    {
                        m_tcpClientSet.Remove(clientSocketHandlerSAEA);
                    }
                    else
                    {
                        return;
                    }
                }

                clientSocketHandlerSAEA.Closed -= ClientSocketHandlerSAEA_Closed;
                if (m_maxNumberAcceptedClients != null)
                    m_maxNumberAcceptedClients.Release();
                if (clientSocketHandlerSAEA.IOToken != null)
                {
                    // Push resets the token's buffers before stacking it; clearing IOToken leaves
                    // the closed handler with no reference to a token the next client may receive.
                    m_socketIOTokenPool.Push(clientSocketHandlerSAEA.IOToken);
                    clientSocketHandlerSAEA.IOToken = null;
                }
            }
        }
        #endregion
    }
}
