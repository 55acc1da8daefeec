/*
 * Base for TCP clients that adapts a ClientSocketHandler, in its APM or SAEA variant, to the
 * Communicator model. Clients built from an accepted Socket get their handler only when SetImpMode
 * runs and start with auto-reconnect off. Clients built from an address and port pick the handler
 * at once and enable it. The handler's DataReceived, Opened and Closed events are forwarded to
 * ReceiveDataFromRemote, OnOpened and OnClosed, and send, reconnect and close calls are passed
 * down to it. The address, port, open, time and role properties fall back to empty, 0, MinValue or
 * false when no handler exists.
 */
using System;
using System.Net.Sockets;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets
{
    public abstract class TcpClient<TMessageBagHead, TMessageBag> : Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        #region 字段...
        /// <summary>
        /// The accepted socket, kept until SetImpMode wraps it; null for clients that connect out
        /// by address and port.
        /// </summary>
        private Socket m_communicationSocket;

        private ClientSocketHandler<TMessageBagHead, TMessageBag> m_clientSocketHandler;
        #endregion
        
        #region 属性...
        public override bool IsOpen
        {
            get
            {
                bool isOpened = false;
                // Each property reads the handler into a local once, so the null check and the
                // read use the same object.
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    isOpened = clientSocketHandler.IsOpen;
                }
                return isOpened;
            }
        }

        public string IPAddress
        {
            get
            {
                string ipAddress = "";
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    ipAddress = clientSocketHandler.IPAddress;
                }
                return ipAddress;
            }
        }

        public int Port
        {
            get
            {
                int port = 0;
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    port = clientSocketHandler.Port;
                }
                return port;
            }
        }

        public DateTime ConnectedTime
        {
            get
            {
                DateTime connectedTime = DateTime.MinValue;
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    connectedTime = clientSocketHandler.ConnectedTime;
                }
                return connectedTime;
            }
            set
            {
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    clientSocketHandler.ConnectedTime = value;
                }
            }
        }

        /// <summary>
        /// Checked by the address-and-port constructor: true subscribes Opened so Set runs whenever
        /// the connection opens.
        /// </summary>
        public virtual bool ReceiveDataOnOpened
        {
            get { return true; }
        }

        public virtual bool ReceiveDataOnClientOpened
        {
            get { return true; }
        }

        /// <summary>
        /// 返回当前usesr是否是通讯服务端的TCP客户端。如果这个TCP客户端是主动连接到通讯服务器
        /// 的，那么IsCommunictionTcpClient=false
        /// </summary>
        public bool IsCommunictionTcpClient
        {
            get
            {
                bool isCommunictionTcpClient = false;
                var clientSocketHandler = m_clientSocketHandler;
                if (clientSocketHandler != null)
                {
                    isCommunictionTcpClient = clientSocketHandler.IsCommunictionTcpClient;
                }
                return isCommunictionTcpClient;
            }
        }

        /// <summary>
        /// 返回Socket编写模式
        /// </summary>
        public SocketImpMode ImpMode { get; private set; }

        public ClientSocketHandler<TMessageBagHead, TMessageBag> ClientSocketHandler
        {
            get { return m_clientSocketHandler; }
        }
        #endregion

        #region 构造函数...
        protected TcpClient(Socket socket)
        {
            m_communicationSocket = socket;
            this.UseLittleOrderID = true;
            
            if (socket != null && this.ReceiveDataOnClientOpened)
            {
                this.Set();
            }
            
            // Clients made from an accepted socket do not reconnect on their own; the
            // address-and-port constructor enables this instead.
            this.AutoReconnectEnabled = false;
            
            this.Closed += CommunicationTcpClient_Closed;
        }

        /// <summary>
        /// 仅用于Socket接受连接时
        /// </summary>
        /// <param name="socketImpMode"></param>
        internal void SetImpMode(SocketImpMode socketImpMode)
        {
            var socket = m_communicationSocket;
            // Clients built from an address and port have no socket here, so for them the call
            // changes nothing.
            if (socket != null)
            {
                this.ImpMode = socketImpMode;
                // An unknown mode is logged and leaves m_clientSocketHandler unchanged, though
                // events are still reattached.
                switch (this.ImpMode)
                {
                    case SocketImpMode.APM:
                        m_clientSocketHandler = new APM.ClientSocketHandlerAPM<TMessageBagHead, TMessageBag>(socket);
                        break;
                    case SocketImpMode.SAEA:
                        m_clientSocketHandler = new SAEA.ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>(socket);
                        break;
                    default:
                        Log.WriteLog(string.Format("实例化Tcp客户端的时候使用了未实现的Socket模式: {0}", socketImpMode), LogLevel.Error);
                        break;
                }
                AttachClientSocketHandlerEvents();

                Log.WriteLog(string.Format("{0}(IP地址: {1};端口: {2})将Socket模式设置为{3}", this, this.IPAddress, this.Port, this.ImpMode), LogLevel.Info);
            }
        }

        private void CommunicationTcpClient_Closed(object sender, EventArgs e)
        {
            if (!this.IsManualClosed)
            {
                this.Close();
            }
        }
        /// <summary>
        /// A two-argument call binds to this constructor rather than to the one with the optional
        /// parameter, since C# prefers the candidate that needs no defaults; it forwards APM
        /// explicitly.
        /// </summary>
        public TcpClient(string ipAddress, int port)
            : this(ipAddress, port, SocketImpMode.APM)
        {

        }

        public TcpClient(string ipAddress, int port, SocketImpMode socketImpMode = SocketImpMode.APM)
        {
            this.ImpMode = socketImpMode;
            switch (this.ImpMode)
            {
                case SocketImpMode.APM:
                    m_clientSocketHandler = new APM.ClientSocketHandlerAPM<TMessageBagHead, TMessageBag>(ipAddress, port);
                    break;
                case SocketImpMode.SAEA:
                    m_clientSocketHandler = new SAEA.ClientSocketHandlerSAEA<TMessageBagHead, TMessageBag>(ipAddress, port);
                    break;
                default:
                    Log.WriteLog(string.Format("实例化Tcp客户端的时候使用了未实现的Socket模式: {0}", socketImpMode), LogLevel.Error);
                    break;
            }
            AttachClientSocketHandlerEvents();
            this.AutoReconnectEnabled = true;

            if (this.ReceiveDataOnOpened)
            {
                this.Opened += TcpClient_Opened;
            }
        }

        private void TcpClient_Opened(object sender, EventArgs e)
        {
            // Set runs only if the handler reports open when Opened is handled.
            if (this.IsOpen)
            {
                this.Set();
            }
        }


        private void AttachClientSocketHandlerEvents()
        {
            // Detaching first means a repeated call on the same handler does not subscribe twice.
            DetachClientSocketHandlerEvents();
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                clientSocketHandler.DataReceived += m_clientSocketHandler_DataReceived;
                clientSocketHandler.Opened += m_clientSocketHandler_Opened;
                clientSocketHandler.Closed += m_clientSocketHandler_Closed;
            }
        }

        private void m_clientSocketHandler_Closed(object sender, EventArgs e)
        {
            // Handler events are re-raised through the Communicator, so subscribers attach to this
            // client rather than to the handler.
            this.OnClosed(new EventArgs());
        }

        private void m_clientSocketHandler_Opened(object sender, EventArgs e)
        {
            this.OnOpened(new EventArgs());
        }

        private void m_clientSocketHandler_DataReceived(object sender, ClientSocketHandler<TMessageBagHead, TMessageBag>.DataReceivedEventArgs e)
        {
            this.ReceiveDataFromRemote(e.Data);
        }

        private void DetachClientSocketHandlerEvents()
        {
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                clientSocketHandler.DataReceived -= m_clientSocketHandler_DataReceived;
                clientSocketHandler.Opened -= m_clientSocketHandler_Opened;
                clientSocketHandler.Closed -= m_clientSocketHandler_Closed;
            }
        }
        #endregion
        
        #region 函数...
        public void Connect()
        {
            m_clientSocketHandler.Connect();
        }
        /// <summary>
        /// Set is passed to the handler and does nothing before one exists, as with an accepted
        /// client before SetImpMode.
        /// </summary>
        public override void Set()
        {
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                clientSocketHandler.Set();
            }
        }

        protected override void SendDataToRemote(byte[] data, object userData = null)
        {
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                clientSocketHandler.SendDataToRemote(data, userData);
            }
        }

        protected override void Reconnect()
        {
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                clientSocketHandler.Reconnect();
            }
        }

        protected override void CloseCore()
        {
            var clientSocketHandler = m_clientSocketHandler;
            if (clientSocketHandler != null)
            {
                // The handler does the actual close; without one, OnClosed is raised directly so
                // the closed notification still happens.
                clientSocketHandler.InnerCloseCore();
            }
            else
            {
                this.OnClosed(new EventArgs());
            }
        }
        #endregion

        public override string StringFormat
        {
            get
            {
                string stringFormat = "";

                // Empty when there is no handler or its address is empty; otherwise the address
                // and port joined in one line.
                if (!String.IsNullOrEmpty(this.IPAddress))
                {
                    stringFormat = string.Format("IP:{0};端口:{1}", this.IPAddress, this.Port);
                }

                return stringFormat;
            }
        }
    }
}
