/*
 * Wraps a listen-socket handler whose implementation is picked by SocketImpMode at construction:
 * APM or SAEA. Any other mode is logged and no handler is created. Start, Stop and the accept pair
 * forward directly to that handler. The read-only properties report the handler's values, or
 * false, an empty string or 0 when there is no handler.
 */
namespace Selnetix.Communication.Sockets
{
    using System;
    using Selnetix.Comm;

    public class TcpServer<TMessageBagHead, TMessageBag, TTcpClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient : TcpClient<TMessageBagHead, TMessageBag>
    {
        /// <summary>
        /// Each of these properties reads through to the handler, so they reflect its current state
        /// rather than values stored here.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                bool result = false;
                if (m_listenScoketHandler != null)
                {
                    result = m_listenScoketHandler.IsOpen;
                }

                return result;
            }
        }

        public string IPAddress
        {
            get
            {
                string result = "";
                if (m_listenScoketHandler != null)
                {
                    result = m_listenScoketHandler.IPAddress;
                }

                return result;
            }
        }

        public int ListenPort
        {
            get
            {
                int result = 0;
                if (m_listenScoketHandler != null)
                {
                    result = m_listenScoketHandler.ListenPort;
                }
                return result;
            }
        }

        public int BackBlog
        {
            get
            {
                int result = 0;
                if (m_listenScoketHandler != null)
                {
                    result = m_listenScoketHandler.BackBlog;
                }
                return result;
            }
        }

        public SocketImpMode ImpMode { get; private set; }

        private ListenScoketHandler<TMessageBagHead, TMessageBag, TTcpClient> m_listenScoketHandler;

        /// <summary>
        /// Passes an empty address to the handler, which decides how that address is bound.
        /// </summary>
        public TcpServer(int listenPort, int backBlog = 10)
            : this("", listenPort, backBlog)
        {
        }

        /// <summary>
        /// The three-argument form always uses APM, and it is the constructor that TcpClientManager
        /// locates by reflection.
        /// </summary>
        public TcpServer(string ipAddress, int listenPort, int backBlog = 10)
            : this(ipAddress, listenPort, backBlog, SocketImpMode.APM)
        {

        }

        public TcpServer(string ipAddress, int listenPort, int backBlog = 10, SocketImpMode socketImpMode = SocketImpMode.APM)
        {
            ImpMode = socketImpMode;
            switch (ImpMode)
            {
                case SocketImpMode.APM:
                    m_listenScoketHandler = new APM.ListenScoketHandlerAPM<TMessageBagHead, TMessageBag, TTcpClient>(ipAddress, listenPort, backBlog);
                    break;
                case SocketImpMode.SAEA:
                    m_listenScoketHandler = new SAEA.ListenScoketHandlerSAEA<TMessageBagHead, TMessageBag, TTcpClient>(ipAddress, listenPort, backBlog);
                    break;
                // An unknown mode leaves m_listenScoketHandler null, so the properties fall back
                // to their defaults.
                default:
                    Log.WriteLog(String.Format("实例化Tcp服务器的时候使用了未实现的Socket模式: {0}", socketImpMode), LogLevel.Error);
                    break;
            }
            
        }

        public bool Start(out string errMsg)
        {
            return m_listenScoketHandler.Start(out errMsg);
        }

        public bool Stop(out string errMsg)
        {
            return m_listenScoketHandler.Stop(out errMsg);
        }

        public IAsyncResult BeginAcceptTcpClient(AsyncCallback callback, object state)
        {
            return m_listenScoketHandler.BeginAcceptTcpClient(callback, state);
        }

        /// <summary>
        /// Virtual, so a derived server can change how an accepted connection becomes a TTcpClient.
        /// TcpClientManager calls it from its accept callback.
        /// </summary>
        public virtual TTcpClient EndAcceptTcpClient(IAsyncResult asyncResult)
        {
            return m_listenScoketHandler.EndAcceptTcpClient(asyncResult);
        }
    }
}
