/*
 * Accepts incoming cloud connections on a port supplied by a subclass and keeps the connected
 * clients in a locked set. Each received message bag is dispatched by its message ID to a handler
 * that the subclass registers from Init, which the constructor calls. StartListen creates the
 * listening server object once and wires its error and connect events. Each accepted client then
 * gets receive and close handlers, and the open and close hooks let subclasses track it. Messages
 * can be relayed from one client to another with the reply returned to the sender, or broadcast to
 * clients filtered by login type and service ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selnetix.Communication;
using Selnetix.Cloud.Protocol;
using System.Threading.Tasks;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;

namespace Selnetix.Cloud.Handler
{
    public class ClientManager
    {
        /// <summary>
        /// Connected clients; every read or write locks on the set itself because connects, closes
        /// and broadcasts arrive on communication callbacks.
        /// </summary>
        private HashSet<CloudCommunication> m_clientList = new HashSet<CloudCommunication>();
        /// <summary>
        /// Message ID to handler map, filled while the constructor runs Init; a later registration
        /// for the same ID replaces the earlier one.
        /// </summary>
        private Dictionary<int, CommonMessageBagHandler> m_messageBagHandlerList = new Dictionary<int, CommonMessageBagHandler>();
        /// <summary>
        /// Listening server connection, created on the first start that reaches the bind step and
        /// reused by later restarts.
        /// </summary>
        protected CloudCommunication m_serverComm;

        #region Constructor
        /// <summary>
        /// Init is virtual and runs here, so subclass overrides execute before the subclass
        /// constructor body has assigned any of its own fields.
        /// </summary>
        protected ClientManager()
        {
            Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Init()
        {
            RegisterMessageBagHandler();
        }
        #endregion
        #region Property
        /// <summary>
        /// Raises ListenPortChanged only when the configured port differs from the port the server
        /// last used.
        /// </summary>
        private void serviceConfig_ConfigUpdated(object sender, EventArgs e)
        {
            if (HasListenPortChanged())
            {
                OnListenPortChanged(new EventArgs());
            }
        }

        /// <summary>
        /// 当前对服户端进行监听的端口
        /// </summary>
        public virtual int ListenPort
        {
            // The base value 0 makes StartListen log and skip listening; subclasses return the
            // real port.
            get { return 0; }
        }

        /// <summary>
        /// 上次使用的监听端口
        /// </summary>
        private int OldListenPort
        {
            // Reads ServerPort from the server object, so it is 0 before the server exists and
            // after a failed start or an address-in-use error zeroes it.
            get
            {
                var server = m_serverComm;
                int oldListenPort = 0;
                if (server != null)
                {
                    oldListenPort = server.ServerPort;
                }
                return oldListenPort;
            }
        }

        /// <summary>
        /// 是否自动发送KeepAlive消息
        /// </summary>
        protected virtual bool AutoSendKeepAliveMessage { get { return false; } }
        #endregion

        #region Method
        /// <summary>
        /// Returns at once when the server exists and the port is unchanged. For example, with the
        /// server on 9000 and the configuration now giving 9001, it ends the current listen, sets
        /// both port values to 9001 and calls BeginListen again on the same server object.
        /// </summary>
        public void StartListen()
        {
            if (m_serverComm == null || HasListenPortChanged())
            {
                StopListen();
                int port = ListenPort;
                if (port > 0)
                {
                    try
                    {
                        // The lookup only gates the start: listening proceeds when the host
                        // resolves at least one address, and the bind address is always all
                        // interfaces.
                        var ipList = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                        if (ipList != null && ipList.Length > 0)
                        {
                            var ipString = "0.0.0.0";
                            if (m_serverComm == null)
                            {
                                // Event handlers are attached only when the server object is
                                // created, so repeated restarts do not attach them twice.
                                var serverInfo = new ServerInfo();
                                serverInfo.ServerName = "本机";
                                serverInfo.ServerAddress = ipString;
                                serverInfo.ServerPort = ListenPort;
                                m_serverComm = new CloudCommunication(serverInfo);
                                m_serverComm.Mode = MsgBagSSLMode.ClientEncryption;
                                m_serverComm.Errored += new EventHandler<CommunicationErrorEventArgs>(m_serverComm_Errored);
                                m_serverComm.ClientConnected += new EventHandler<CommConnectedEventArgs>(m_serverComm_ClientConnected);
                            }
                            // ServerPort is what OldListenPort reads, so setting it makes
                            // HasListenPortChanged false until the configured port changes again.
                            m_serverComm.ServerInfo.ServerPort = ListenPort;
                            m_serverComm.ServerPort = ListenPort;
                            Log.WriteLog(string.Format("开始监听端口: {0}", ListenPort), LogLevel.Debug);
                            m_serverComm.BeginListen();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Zeroing ServerPort makes HasListenPortChanged true, so the next
                        // StartListen tries the bind again.
                        if (m_serverComm != null) m_serverComm.ServerPort = 0;
                        Log.WriteLog(string.Format("启动连接失败，原因: {0}", ex.Message), LogLevel.Debug);
                    }
                }
                else
                {
                    // Reached when the configured port is zero or negative; no listen is attempted
                    // and the server state is left as it was.
                    Log.WriteLog(string.Format("启动客户端管理器监听失败，原因: 端口小于0", port), LogLevel.Debug);
                }
            }

        }
        /// <summary>
        /// Leaves the server object, its ServerPort and all connected clients as they are. A later
        /// StartListen on the same port therefore returns without listening unless ServerPort was
        /// zeroed, as the error paths do.
        /// </summary>
        public void StopListen()
        {
            if (m_serverComm != null)
            {
                this.m_serverComm.EndListen();
            }
        }
        /// <summary>
        /// For example, ServerPort 0 after a failed start with the configuration at 9000 gives
        /// true, which lets StartListen retry.
        /// </summary>
        public bool HasListenPortChanged()
        {
            return OldListenPort != ListenPort;
        }
        #endregion

        #region Event
        /// <summary>
        /// 监听错误
        /// </summary>
        private void m_serverComm_Errored(object sender, CommunicationErrorEventArgs e)
        {
            // On the address-in-use error listening is stopped so the port is not held half-open.
            if (e.ErrorCode == (int)System.Net.Sockets.SocketError.AddressAlreadyInUse)
            {
                StopListen();
                // Same reset as the failed start, so a later StartListen retries once the port is
                // free.
                if (m_serverComm != null) m_serverComm.ServerPort = 0;
                Log.WriteLog(string.Format("监听端口({0})失败!", ListenPort), LogLevel.Debug);
            }
        }

        /// <summary>
        /// Receive and close handlers are wired before the client is added to the set, and the open
        /// hook runs after it is added, so a broadcast sent from the hook already reaches the new
        /// client.
        /// </summary>
        void m_serverComm_ClientConnected(object sender, CommConnectedEventArgs e)
        {
            var client = e.ClientCommunicator;
            client.MessageBagReceived += new EventHandler<MessageBagEventArgs<CloudMessageHead, CloudMessageBag>>(maxCommunicator_MessageBagReceived);
            client.Closed += new EventHandler<EventArgs>(uiServerTcpCommunicationV2_Closed);
            lock (m_clientList)
            {
                m_clientList.Add(client);
            }
            ClientCommunicationOpened(client);
            Log.WriteLog(string.Format("成功接收到客户端(IP: {0})的连接请求!", client.RemoteEndPointIP), LogLevel.Debug);
        }
        void maxCommunicator_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            ProcessMessageBag(sender as CloudCommunication, e.MessageBag);
        }

        /// <summary>
        /// 维护平台通讯对象关闭
        /// </summary>
        void uiServerTcpCommunicationV2_Closed(object sender, EventArgs e)
        {
            var comm = sender as CloudCommunication;
            lock (m_clientList)
            {
                m_clientList.Remove(comm);
            }
            try
            {
                ClientCommunicaitionClosed(comm);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("处理客户连接断开事件出错，原因: {0}", ex.Message + ex.StackTrace), LogLevel.Debug);
            }

            Task.Factory.StartNew(() => { comm.Close(); });
        }
        #endregion

        /// <summary>
        /// Looks up the handler by the bag's message ID; a bag whose ID has no registered handler
        /// is dropped without any reply or log entry.
        /// </summary>
        void ProcessMessageBag(CloudCommunication maxCommunicator, CloudMessageBag uiMessagBag)
        {
            CommonMessageBagHandler messageBagHandler;
            if (m_messageBagHandlerList.TryGetValue(uiMessagBag.Head.MsgID, out messageBagHandler))
            {
                messageBagHandler(maxCommunicator, uiMessagBag);
            }
        }

        /// <summary>
        /// Remove followed by Add gives replace semantics; a null handler is ignored and leaves any
        /// existing entry for that ID in place.
        /// </summary>
        protected void RegisterMessageBagHandler(int cmdID, CommonMessageBagHandler messageBagHandler)
        {
            if (messageBagHandler != null)
            {
                m_messageBagHandlerList.Remove(cmdID);
                m_messageBagHandlerList.Add(cmdID, messageBagHandler);
            }
        }

        /// <summary>
        /// 注册消息处理器
        /// </summary>
        protected virtual void RegisterMessageBagHandler()
        {
        }

        protected virtual void ClientCommunicaitionClosed(CloudCommunication communicator)
        {
        }
        protected virtual void ClientCommunicationOpened(CloudCommunication communicator)
        {

        }

        /// <summary>
        /// 转发CommMessage
        /// </summary>
        /// <param name="commFrom">发送请求的CommuntionV2</param>
        /// <param name="commTo">目标CommuntionV2</param>
        /// <param name="messageBag">请求CommMessage</param>
        /// <param name="callback">收到响应后自动调用的委托</param>
        public void TransferMessageBag(CloudCommunication commFrom, CloudCommunication commTo, CloudMessageBag messageBag, SendBagCallback callback = null)
        {
            #region Temp
            SendBagCallback comm_SendMessageCallback = null;
            if (messageBag != null && commFrom != null && commFrom.IsOpen && commTo != null && commTo.IsOpen)
            {
                comm_SendMessageCallback = delegate(CloudCommunication commV2, CloudMessageBag msgRnd, CloudMessageBag msgRst)
                {
                    if (callback != null)
                    {
                        callback(commV2, msgRnd, msgRst);
                    }
                    msgRnd.IsResponseMsg = true;
                    commFrom.SendMessageBag(msgRnd);
                };
                commTo.TransferMessageBag(messageBag, comm_SendMessageCallback);
            }
            #endregion
        }
        /// <summary>
        /// A null filter set means no filtering on that field. For example, a login-type set with
        /// one type and a null service set reach every client of that type. The set stays locked
        /// for the whole loop, including each send. A failed send to one client is logged and the
        /// loop continues with the next client.
        /// </summary>
        public void SendMessageToClients(CloudMessageBag messageBag, HashSet<CloudLoginType> loginTypeSet = null, HashSet<int> operatorIDSet = null)
        {
            if (messageBag != null)
            {
                try
                {
                    Monitor.Enter(m_clientList);
                    foreach (var client in m_clientList)
                    {
                        if (loginTypeSet == null || loginTypeSet.Contains(client.LoginType))
                        {
                            if (operatorIDSet == null || operatorIDSet.Contains(client.ServiceID))
                            {
                                try
                                {
                                    client.SendMessageBag(messageBag);
                                }
                                catch (Exception ex)
                                {
                                    Log.WriteLog(string.Format("发送消息到所有客户端失败, 原因: {0}", ex.Message), LogLevel.Debug);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("发送消息到所有客户端失败, 原因: {0}", ex.Message), LogLevel.Debug);
                }
                finally
                {
                    Monitor.Exit(m_clientList);
                }
            }
        }
        // 释放Comm资源
        public virtual void Release()
        {
            try
            {
                if (m_clientList != null)
                {
                    lock (m_clientList)
                    {
                        foreach (CloudCommunication comm in m_clientList)
                        {
                            comm.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("基础客户端管理器释放通讯对象资源失败，原因: {0}", ex.Message), LogLevel.Debug);
            }
        }

        #region event
        /// <summary>
        /// Raised from serviceConfig_ConfigUpdated when the configured port no longer matches the
        /// port the server is using.
        /// </summary>
        public event EventHandler<EventArgs> ListenPortChanged;

        private void OnListenPortChanged(EventArgs e)
        {
            if (ListenPortChanged != null)
            {
                ListenPortChanged(this, e);
            }
        }
        #endregion
    }
}
