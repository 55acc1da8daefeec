/*
 * Runs one listening TCP server at a time and tracks the clients it accepts. StartListen checks
 * its arguments, stops any previous server, builds a TTcpServer through a cached reflected
 * constructor, starts it and posts an accept. Each completed accept adds the client to a locked
 * set, hooks its Closed event, raises TcpClientConnected and then posts the next accept. A closed
 * client unhooks itself and leaves the set. ClearTcpClient and SendMessageBagToAll both work on a
 * snapshot of that set.
 */
namespace Selnetix.Communication.Sockets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Selnetix.Comm;

    using SM = Selnetix.Config;

    public class TcpClientManager<TMessageBagHead, TMessageBag, TTcpClient, TTcpServer>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient : TcpClient<TMessageBagHead, TMessageBag>
        where TTcpServer : TcpServer<TMessageBagHead, TMessageBag, TTcpClient>
    {
        public TTcpServer TcpServer { get; private set; }

        private readonly Object m_tcpClientSetLock = new Object();
        /// <summary>
        /// Guarded by m_tcpClientSetLock, because the accept and Closed callbacks touch it as well
        /// as the public methods.
        /// </summary>
        private HashSet<TTcpClient> m_tcpClientSet;

        /// <summary>
        /// Cached on the first successful lookup, so later restarts skip the reflection search.
        /// </summary>
        private ConstructorInfo m_tcpConstructorInfo;

        public TcpClientManager()
        {
            m_tcpConstructorInfo = null;
            TcpServer = null;
            m_tcpClientSet = new HashSet<TTcpClient>();
        }

        public bool StartListen(string ipAddress, int listenPort, out string errMsg, int backBlog = 10)
        {
            bool isCorrect = false;

            if (string.IsNullOrEmpty(ipAddress))
            {
                errMsg = "IP地址为空!";
                return isCorrect;
            }

            // Ports from 0 to 65535 inclusive pass. For example, -1 or 70000 is rejected before
            // any running server is stopped.
            if (listenPort < 0 || listenPort > 65535)
            {
                errMsg = string.Format("端口({0})不在有效范围", listenPort);
                return isCorrect;
            }

            if (backBlog < 0)
            {
                errMsg = string.Format("挂起连接队列({0})的最大长度不在有效范围", backBlog);
                return isCorrect;
            }

            // Any running server is stopped first. If that Stop fails, no new server is created,
            // and false is returned with Stop's message.
            isCorrect = StopListen(out errMsg);
            try
            {
                if (isCorrect && TcpServer == null)
                {
                    if (m_tcpConstructorInfo == null)
                    {
                        Type serverType = typeof(TTcpServer);
                        // TTcpServer needs a public instance constructor taking exactly (string,
                        // int, int). On the base TcpServer, that form always selects APM mode.
                        m_tcpConstructorInfo = serverType.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(String), typeof(Int32), typeof(Int32) }, null);
                    }

                    ConstructorInfo serverConstructor = m_tcpConstructorInfo;

                    // Exceptions thrown while building or starting the server are logged by the
                    // catch below, not written to errMsg.
                    TcpServer = serverConstructor.Invoke(new object[] { ipAddress, listenPort, backBlog }) as TTcpServer;
                    isCorrect = TcpServer.Start(out errMsg);
                    if (isCorrect)
                    {
                        // The server is passed as the async state, so the callback keeps accepting
                        // on the server that began the accept even after the TcpServer property is
                        // replaced.
                        TcpServer.BeginAcceptTcpClient(AppectTcpClientCallback, TcpServer);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("Tcp客户端管理器开始监听异常, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return isCorrect;
        }

        /// <summary>
        /// Each completion re-posts BeginAcceptTcpClient on the same server, which forms a
        /// continuous accept loop. A null client from EndAcceptTcpClient is skipped, but the loop
        /// still goes on.
        /// </summary>
        private void AppectTcpClientCallback(IAsyncResult ar)
        {
            var tcpServer = ar.AsyncState as TTcpServer;
            if (tcpServer != null)
            {
                TTcpClient tcpClient = tcpServer.EndAcceptTcpClient(ar);
                if (tcpClient != null)
                {
                    lock (m_tcpClientSetLock)
                    {
                        if (!m_tcpClientSet.Contains(tcpClient))
                        {
                            m_tcpClientSet.Add(tcpClient);
                        }
                    }

                    tcpClient.Closed += tcpClient_Closed;

                    // TcpClientConnected handlers run inside the accept callback, before the next
                    // accept is posted, so a slow handler delays further accepts.
                    OnTcpClientConnected(new TcpClientEventArgs(tcpClient));
                }
                tcpServer.BeginAcceptTcpClient(AppectTcpClientCallback, tcpServer);
            }
        }

        /// <summary>
        /// Unhooks itself so each client is removed at most once. It takes the lock because closes
        /// can overlap with accepts and snapshots.
        /// </summary>
        void tcpClient_Closed(object sender, EventArgs e)
        {
            var tcpClient = sender as TTcpClient;
            if (tcpClient != null)
            {
                tcpClient.Closed -= tcpClient_Closed;
                lock (m_tcpClientSetLock)
                {
                    m_tcpClientSet.Remove(tcpClient);
                }
            }
        }

        /// <summary>
        /// Closes every client in a snapshot taken under the lock. Closing outside the lock lets
        /// each client's Closed handler take the same lock and remove itself without changing the
        /// list being iterated.
        /// </summary>
        public void ClearTcpClient()
        {
            List<TTcpClient> removeTcpClientList;
            lock (m_tcpClientSetLock)
            {
                removeTcpClientList = m_tcpClientSet.ToList();
            }
            foreach(var tcpClient in removeTcpClientList)
            {
                tcpClient.Close();
            }
        }

        /// <summary>
        /// Returns true with an empty message when no server is running. TcpServer is cleared even
        /// when Stop reports failure, and the client set is left untouched.
        /// </summary>
        public bool StopListen(out string errMsg)
        {
            bool isCorrect = true;
            errMsg = "";

            if (TcpServer != null)
            {
                isCorrect = TcpServer.Stop(out errMsg);
                TcpServer = null;
            }
            return isCorrect;
        }

        /// <summary>
        /// Sends the same bag to each client in a snapshot, with the same callback, timeout and
        /// user data for each. A client that closes after the snapshot is still called.
        /// </summary>
        public void SendMessageBagToAll(TMessageBag tMessageBag, MessageBagResponseCallback<TMessageBagHead, TMessageBag> responseCallback = null, int timeOutInterval = 6000, object userData = null)
        {
            List<TTcpClient> removeTcpClientList;
            lock (m_tcpClientSetLock)
            {
                removeTcpClientList = m_tcpClientSet.ToList();
            }
            foreach (var tcpClient in removeTcpClientList)
            {
                tcpClient.SendMessageBag(tMessageBag, responseCallback, timeOutInterval, userData);
            }
        }

        /// <summary>
        /// Raised once for each accepted client that is not null.
        /// </summary>
        public event EventHandler<TcpClientEventArgs> TcpClientConnected;
        private void OnTcpClientConnected(TcpClientEventArgs e)
        {
            if (TcpClientConnected != null)
            {
                TcpClientConnected(this, e);
            }
        }

        /// <summary>
        /// Carries the newly accepted client to TcpClientConnected handlers.
        /// </summary>
        public class TcpClientEventArgs : EventArgs
        {
            public TTcpClient TcpClient { get; private set; }

            public TcpClientEventArgs(TTcpClient tcpClient)
            {
                TcpClient = tcpClient;
            }
        }
    }
}
