/*
 * Listens for TCP clients on the configured port, tracks each accepted connection, and routes
 * every received message bag to a handler chosen by the bag's message ID. StartListen creates the
 * listening communicator once and rebinds that same object when the configured port differs from
 * the port it is bound to. Each accepted client is subscribed for messages and for closing, and is
 * added to a set that is locked on every access. Subclasses fill the handler table through the
 * virtual RegisterMessageBagHandler, which the constructor reaches through Init. They react to
 * connects and disconnects through two virtual hooks, and Release closes the tracked clients.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Selnetix.Communication;
using Selnetix.MelnoNex.Protocol;
using Selnetix.Comm;
using Selnetix.Config;
using System.Net;
using System.Threading;
using System.Diagnostics;
using Selnetix.MelnoNex.Cmd;
using System.Threading.Tasks;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;

namespace Selnetix.MelnoNex.Handler
{
    /// <summary>
    /// 客户端管理器
    /// </summary>
    public class ClientManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ClientManager()
        {
            // Init is virtual and runs from the base constructor, so an override executes before
            // any derived constructor body and cannot rely on fields that body sets.
            Init();
        }

        #region 初始化
        protected virtual void Init()
        {
            RegisterMessageBagHandler();
        }
        #endregion
        #region 其它
        /// <summary>
        /// 配置发生更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serviceConfig_ConfigUpdated(object sender, EventArgs e)
        {
            // This only raises ListenPortChanged when the configured port differs from the bound
            // one. It does not restart listening itself.
            if (HasListenPortChanged())
            {
                OnListenPortChanged(new EventArgs());
            }
        }
        #endregion
        #region 监听端口
        /// <summary>
        /// 配置中的监听端口
        /// </summary>
        public int ListenPort
        {
            get 
            {
                // The port is read from configuration on every access, so after a config update it
                // can differ from the port the listener is actually using.
                return MelnoNexConfig.Single.ListenPort;
            }
        }

        /// <summary>
        /// 实际监听端口
        /// </summary>
        private int OldListenPort
        {
            get
            {
                // Reading the field once into a local means the null check and the port read see
                // the same object. The result is 0 when no listener exists yet.
                DHCommunication listenComm = m_serverComm;

                int nPort = 0;

                if (listenComm != null)
                {
                    nPort = listenComm.ServerPort;
                }

                return nPort;
            }
        }

        /// <summary>
        /// 是否发送保会话信息
        /// </summary>
        protected virtual bool AutoSendKeepAliveMessage
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region 监听控制
        /// <summary>
        /// The listening communicator is created on the first StartListen that gets past the port
        /// and address checks, and is reused afterwards. Its ServerPort is what OldListenPort
        /// reports.
        /// </summary>
        protected DHCommunication m_serverComm;

        /// <summary>
        /// 启动监听
        /// </summary>
        public void StartListen()
        {
            // Nothing happens when a listener exists and its port already matches the
            // configuration. Example: the listener is on 9000 and the config changes to 9100, so
            // the port counts as changed; EndListen runs, both port fields are set to 9100, and
            // BeginListen starts again on the same object.
            if (m_serverComm == null || HasListenPortChanged())
            {
                StopListen();

                int listenPort = ListenPort;

                // A configured port of zero or less is only logged, and nothing listens.
                if (listenPort > 0)
                {
                    try
                    {
                        IPAddress[] ipAddressList = Dns.GetHostAddresses(Dns.GetHostName());

                        if (ipAddressList != null && ipAddressList.Length > 0)
                        {
                            string bindIPAddress = "0.0.0.0";
                            // The error and connect handlers are attached only when the
                            // communicator is created, so rebinding after a port change does not
                            // subscribe them a second time.
                            if (m_serverComm == null)
                            {
                                ServerInfo serverInfo = new ServerInfo();
                                serverInfo.ServerName = "本机";
                                serverInfo.ServerAddress = bindIPAddress;
                                serverInfo.ServerPort = ListenPort;
                                m_serverComm = new DHCommunication(serverInfo);
                                m_serverComm.Mode = MsgBagSSLMode.NotEncryption;
                                m_serverComm.Errored += m_serverComm_Errored;
                                m_serverComm.ClientConnected += m_serverComm_ClientConnected;
                            }
                            // The port is set on every pass, not only at creation, so a reused
                            // listener takes up a changed port.
                            m_serverComm.ServerInfo.ServerPort = ListenPort;
                            m_serverComm.ServerPort = ListenPort;
                            Log.WriteLog(string.Format("开始监听端口: {0}", ListenPort), LogLevel.Info);
                            m_serverComm.BeginListen();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures anywhere from the host name lookup to BeginListen are logged
                        // here and not rethrown to the caller.
                        Log.WriteLog(string.Format("启动连接失败，原因: {0}", ex.Message), LogLevel.Info);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("启动客户端管理器监听失败，原因: 端口小于0", listenPort), LogLevel.Info);

                }
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void StopListen()
        {
            if (m_serverComm != null)
            {
                // Only listening ends here. The communicator object is kept so that a later
                // StartListen can rebind it.
                m_serverComm.EndListen();
            }
        }
        /// <summary>
        /// 监听端口是否发生改变
        /// </summary>
        /// <returns>是否改变</returns>
        public bool HasListenPortChanged()
        {
            // With no listener, the bound port reads as 0, so any configured port other than 0
            // counts as a change.
            return OldListenPort != ListenPort;
        }
        
        void m_serverComm_Errored(object sender, CommunicationErrorEventArgs e)
        {
            // Only an address-in-use socket error stops listening. Other errors reported by the
            // listener are ignored by this handler.
            if (e.ErrorCode == (int)System.Net.Sockets.SocketError.AddressAlreadyInUse)
            {
                StopListen();
                Log.WriteLog(string.Format("监听端口({0})失败!", ListenPort), LogLevel.Info);
            }
        }
        void m_serverComm_ClientConnected(object sender, CommConnectedEventArgs e)
        {
            DHCommunication clientCommunicator = e.ClientCommunicator;
            // Each accepted connection gets its own subscriptions, so its bags go through the
            // shared handler table and its closing removes it from the set.
            clientCommunicator.MessageBagReceived += maxCommunicator_MessageBagReceived;
            clientCommunicator.Closed += uiServerTcpCommunicationV2_Closed;
            lock (m_clientList)
            {
                m_clientList.Add(clientCommunicator);
            }

            // The hook runs after the client is in the set, so a broadcast made from the hook
            // already includes it if its Password is set.
            ClientCommunicationOpened(clientCommunicator);

            Log.WriteLog(string.Format("成功接收到客户端(IP: {0})的连接请求!", clientCommunicator.RemoteEndPointIP), LogLevel.Info);
        }
        void maxCommunicator_MessageBagReceived(object sender, MessageBagEventArgs<DHMessageHead, DHMessageBag> e)
        {
            // The sender is the client connection that raised the event, so a handler can reply on
            // that same connection.
            ProcessMessageBag(sender as DHCommunication, e.MessageBag);
        }
        void uiServerTcpCommunicationV2_Closed(object sender, EventArgs e)
        {
            DHCommunication comm = sender as DHCommunication;
            lock (m_clientList)
            {
                m_clientList.Remove(comm);
            }
            // An exception from the subclass hook is logged here, so it does not prevent the
            // connection from being closed below.
            try
            {
                ClientCommunicaitionClosed(comm);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("处理客户连接断开事件出错，原因: {0}", ex.Message + ex.StackTrace), LogLevel.Info);
            }
            // Close runs on a worker task instead of inside the Closed handler that this same
            // communicator raised.
            Task.Factory.StartNew(() =>
            {
                comm.Close();
            });
        }
        #endregion
        #region 数据交互
        /// <summary>
        /// Holds the accepted client connections. Every use in this class locks on the set itself,
        /// because adds, removes, broadcasts and release come from separate entry points.
        /// </summary>
        private HashSet<DHCommunication> m_clientList = new HashSet<DHCommunication>();
        void ProcessMessageBag(DHCommunication maxCommunicator, DHMessageBag uiMessagBag)
        {
            CommonMessageBagHandler messageBagHandler;
            // A bag whose message ID has no registered handler is dropped without logging.
            if (m_messageBagHandlerList.TryGetValue(uiMessagBag.Head.MsgID, out messageBagHandler))
            {
                messageBagHandler(maxCommunicator, uiMessagBag);
            }
        }

        private Dictionary<int, CommonMessageBagHandler> m_messageBagHandlerList = new Dictionary<int, CommonMessageBagHandler>();
        /// <summary>
        /// 注册命令处理
        /// </summary>
        /// <param name="messageBagHandler">命令处理委托</param>
        protected void RegisterMessageBagHandler(int cmdID, CommonMessageBagHandler messageBagHandler)
        {
            // A null handler is ignored. Registering an ID again replaces the earlier handler,
            // because the old entry is removed before Add, and Add alone would throw on a
            // duplicate key.
            if (messageBagHandler != null)
            {
                m_messageBagHandlerList.Remove(cmdID);
                m_messageBagHandlerList.Add(cmdID, messageBagHandler);
            }
        }
        /// <summary>
        /// 注册命令处理
        /// </summary>
        protected virtual void RegisterMessageBagHandler()
        {
        }

        /// <summary>
        /// Called after the client has left the set. An exception thrown here is caught and logged
        /// by the caller.
        /// </summary>
        protected virtual void ClientCommunicaitionClosed(DHCommunication communicator)
        {

        }
        /// <summary>
        /// Called after the client's events are subscribed and it has been added to the set.
        /// </summary>
        protected virtual void ClientCommunicationOpened(DHCommunication communicator)
        {

        }

        /// <summary>
        /// Forwards a bag to commTo only when both connections are open. When commTo invokes the
        /// send callback, the caller's callback runs first if given; then the bag passed to the
        /// callback is sent back on commFrom. The local sendBagCallback is always null at this
        /// point, so a new wrapper is built on each call.
        /// </summary>
        public void TransferMessageBag(DHCommunication commFrom,DHCommunication commTo, DHMessageBag messageBag, SendBagCallback callback = null)
        {
            SendBagCallback sendBagCallback = null;
            if (messageBag != null && commFrom != null && commFrom.IsOpen && commTo != null && commTo.IsOpen)
            {
                commTo.TransferMessageBag(messageBag,
                             sendBagCallback ?? (sendBagCallback = (commV2, msgRnd, msgRst) =>
                             {
                                 if (callback != null)
                                 {
                                     callback(commV2, msgRnd, msgRst);
                                 }
                                 // The returned bag is marked as a response before it is sent back
                                 // on commFrom.
                                 msgRnd.IsResponseMsg = true;
                                 commFrom.SendMessageBag(msgRnd);
                             }));
            }
        }

        public void SendMessageToClients(DHMessageBag messageBag)
        {
            if (messageBag != null)
            {
                try
                {
                    // The lock is held for the whole loop, so clients cannot be added or removed
                    // mid-broadcast. A send exception is logged and ends the loop, skipping the
                    // remaining clients.
                    Monitor.Enter(m_clientList);
                    foreach (var commV2 in m_clientList)
                    {
                        // Clients whose Password is null, empty or whitespace are skipped.
                        if (!string.IsNullOrWhiteSpace(commV2.Password))
                        {
                            commV2.SendMessageBag(messageBag);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("发送消息到所有客户端失败, 原因: {0}", ex.Message), LogLevel.Info);
                }
                finally
                {
                    Monitor.Exit(m_clientList);
                }
            }
        }
        #endregion
        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Release()
        {
            try
            {
                if (m_clientList != null)
                {
                    lock (m_clientList)
                    {
                        // Each tracked client is closed under the set's lock, and the set is not
                        // cleared here. If one Close throws, the error is logged and the remaining
                        // clients are not closed.
                        foreach (var client in m_clientList)
                        {
                            client.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("基础客户端管理器释放通讯对象资源失败，原因: {0}", ex.Message), LogLevel.Info);
            }
        }

        #region 监听端口发生变更
        /// <summary>
        /// 监听端口发生变更
        /// </summary>
        public event EventHandler<EventArgs> ListenPortChanged;
        /// <summary>
        /// 监听端口发生变更
        /// </summary>
        /// <param name="e">事件参数</param>
        private void OnListenPortChanged(EventArgs e)
        {
            // Subscribers run synchronously on the calling thread. With no subscribers, nothing
            // happens.
            if (ListenPortChanged != null)
            {
                ListenPortChanged(this, e);
            }
        }
        #endregion
    }
}
