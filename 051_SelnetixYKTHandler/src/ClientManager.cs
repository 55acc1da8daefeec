/*
 * Listens for client TCP connections on the configured port, keeps the set of open client
 * connections, and routes each received message bag to a handler chosen by its message ID.
 * StartListen creates the server object once. It reopens the listener when the configured port
 * differs from the bound one or after an address-in-use error. Accepted connections get their
 * receive and close events hooked, join a locked set, and are announced to derived classes.
 * Derived classes register handlers in RegisterMessageBagHandler, which runs from the base
 * constructor. Broadcasts and Release walk the same set under its lock.
 */
using System;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Handler.MessageBagProcessor;
using Selnetix.Comm;
using Selnetix.YKT.DBManager;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Selnetix.Communication;
using Selnetix.Config;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 客户端管理器基类
    /// 管理到客户端的连接
    /// </summary>
    public class ClientManager
    {
        /// <summary>
        /// 服务(监听)通讯对象
        /// </summary>
        protected YKTCommunication m_serverComm = null;

        /// <summary>
        /// 监听因端口被占用而停止, 下次StartListen时需要重新监听
        /// </summary>
        private volatile bool m_listenFailed = false;

        /// <summary>
        /// 客户端连接列表
        /// </summary>
        private HashSet<YKTCommunication> m_clientList = new HashSet<YKTCommunication>();

        /// <summary>
        /// 消息处理者列表
        /// </summary>
        private Dictionary<int, CommonMessageBagHandler> m_messageBagHandlerList =
                    new Dictionary<int, CommonMessageBagHandler>();

        /// <summary>
        /// Init runs from this constructor, so an override of RegisterMessageBagHandler executes
        /// before any derived constructor body; it can use field initializers but not values set in
        /// those bodies.
        /// </summary>
        protected ClientManager()
        {
            Init();
        }

        #region 初始化

        protected virtual void Init()
        {
            RegisterMessageBagHandler();
        }

        #endregion 初始化

        #region 监听客户端连接

        /// <summary>
        /// 配置更新时检查监听端口是否变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serviceConfig_ConfigUpdated(object sender, EventArgs e)
        {
            // Only raises ListenPortChanged when the configured port differs from the server
            // object's port; listening itself is not restarted here.
            if (HasListenPortChanged())
            {
                OnListenPortChanged(new EventArgs());
            }
        }

        /// <summary>
        /// 监听的端口
        /// </summary>
        public int ListenPort
        {
            // Read from the shared settings on every access, so a changed setting is seen by the
            // next HasListenPortChanged or StartListen call.
            get { return SystemSettingConfig.Single.ListenPort; }
        }

        /// <summary>
        /// 上一次监听的端口
        /// </summary>
        private int OldListenPort
        {
            get
            {
                // Gives 0 while no server object exists, so HasListenPortChanged reports a change
                // for any nonzero configured port until the first listen. The field is copied to a
                // local so that the null check and the read use the same object.
                int returnValue = 0;

                YKTCommunication serverComm = m_serverComm;
                if (serverComm != null) { returnValue = serverComm.ServerPort; }

                return returnValue;
            }
        }

        /// <summary>
        /// 自动发送 Keep Alive 消息
        /// </summary>
        protected virtual bool AutoSendKeepAliveMessage
        {
            get { return false; }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void StartListen()
        {
            // 已监听且监听端口未发生变化(且未因端口被占用而监听失败)则不重新处理, 否则就重新监听端口
            if ((m_serverComm == null) || (HasListenPortChanged()) || (m_listenFailed))
            {
                // Reached when there is no server object yet, the port setting differs from the
                // bound port, or the last listen hit a port already in use; otherwise StartListen
                // does nothing. The old listener is stopped before reopening.
                StopListen();

                // 启动TCP/IP服务端实例
                if (ListenPort > 0)
                {
                    try
                    {
                        System.Net.IPAddress[] listHostAddress = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                        if (listHostAddress != null && listHostAddress.Length > 0)
                        {
                            string ip = "0.0.0.0";

                            // The server object and its event subscriptions are made once; later
                            // calls reuse it and only update its port, so handlers are not
                            // attached twice.
                            if (m_serverComm == null)
                            {
                                ServerInfo serverInfo = new ServerInfo();
                                serverInfo.ServerName = "本机";
                                serverInfo.ServerAddress = ip;
                                serverInfo.ServerPort = ListenPort;

                                m_serverComm = new YKTCommunication(serverInfo);
                                // The mode is chosen only at creation: no encryption when UseSDK
                                // is on, otherwise client encryption. A later change to UseSDK
                                // does not reach an existing server object.
                                if (SystemSettingConfig.Single.UseSDK)
                                {
                                    m_serverComm.Mode = MsgBagSSLMode.NotEncryption;
                                }
                                else
                                {
                                    m_serverComm.Mode = MsgBagSSLMode.ClientEncryption;
                                }

                                m_serverComm.Errored += new EventHandler<CommunicationErrorEventArgs>(m_serverComm_Errored);
                                m_serverComm.ClientConnected += new EventHandler<CommConnectedEventArgs>(m_serverComm_ClientConnected);
                            }

                            m_serverComm.ServerInfo.ServerPort = ListenPort;
                            m_serverComm.ServerPort = ListenPort;

                            Selnetix.Comm.Log.WriteLog(string.Format("开始监听端口: {0}", ListenPort));
                            // The flag is cleared before BeginListen so that an address-in-use
                            // error from this attempt can set it again and force a retry on the
                            // next call.
                            m_listenFailed = false;
                            m_serverComm.BeginListen();
                        }
                    }
                    catch(Exception ex)
                    {
                        // The exception is only logged; any server object already created is kept
                        // and reused by the next StartListen.
                        Selnetix.Comm.Log.WriteLog(string.Format("启动连接失败，原因: {0}", ex.Message));
                    }
                }
                else
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("启动客户端管理器监听失败，原因: 端口小于0", ListenPort));
                }
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void StopListen()
        {
            // Only ends listening; the server object and the client connections stay, so
            // StartListen can reopen the same object.
            if (m_serverComm != null)
            {
                m_serverComm.EndListen();
            }
        }

        /// <summary>
        /// 判断监听端口是否变化
        /// </summary>
        /// <returns></returns>
        public bool HasListenPortChanged()
        {
            return (OldListenPort != ListenPort);
        }

        /// <summary>
        /// 通讯出错
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_serverComm_Errored(object sender, CommunicationErrorEventArgs e)
        {
            // On the address-in-use error the listener is stopped so it does not
            // keep trying the occupied port.
            if (e.ErrorCode == (int)System.Net.Sockets.SocketError.AddressAlreadyInUse) // 端口己占被绑定
            {
                StopListen();
                // The flag makes the next StartListen reopen even though the port setting is
                // unchanged; errors with any other code are ignored by this handler.
                m_listenFailed = true;
                Selnetix.Comm.Log.WriteLog(string.Format("监听端口({0})失败!", this.ListenPort));
            }
        }

        /// <summary>
        /// 服务端监听到客户端连接通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_serverComm_ClientConnected(object sender, CommConnectedEventArgs e)
        {
            // Receive and close events are hooked before the connection joins the set and before
            // ClientCommunicationOpened runs, so derived code sees a connection whose bags are
            // already routed.
            YKTCommunication yktCommunicator = e.ClientCommunicator;

            #region 事件挂接
            // 加入客户通讯对象事件
            yktCommunicator.MessageBagReceived += new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(yktCommunicator_MessageBagReceived);
            yktCommunicator.Closed += new EventHandler<EventArgs>(tcpCommunicationV2_Closed);
            #endregion

            // The same lock covers every add, removal and loop over the set in this class,
            // including SendMessageToClients and Release.
            lock (m_clientList)
            {
                m_clientList.Add(yktCommunicator);
            }

            ClientCommunicationOpened(yktCommunicator);

            Selnetix.Comm.Log.WriteLog(string.Format("成功接收到客户端(IP: {0})的连接请求!", yktCommunicator.RemoteEndPointIP));
        }

        /// <summary>
        /// 处理来着客户端的请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void yktCommunicator_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            ProcessMessageBag(sender as YKTCommunication, e.MessageBag);
        }

        /// <summary>
        /// 客户连接通讯对象关闭处理 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tcpCommunicationV2_Closed(object sender, EventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            // Close below raises Closed again on this closed connection: without this the two would loop forever
            comm.Closed -= new EventHandler<EventArgs>(tcpCommunicationV2_Closed);
            // Once the connection is removed, a broadcast that starts afterwards no longer sends
            // to it, even while the derived close hook is still running.
            lock (m_clientList)
            {
                m_clientList.Remove(comm);
            }

            // An exception from the derived close hook is logged and swallowed, so the connection
            // is still closed below.
            try
            {
                // 处理客户端连接断开
                ClientCommunicaitionClosed(comm);
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("处理客户连接断开事件出错，原因: {0}", ex.Message + ex.StackTrace));
            }

            // 独立线程
            Task.Factory.StartNew(
                () =>
                {
                    // Close runs on a thread-pool task, so this handler returns without waiting
                    // for it.
                    comm.Close();
                }
            );
        }

        #endregion 监听客户端连接

        #region 消息号与消息处理者

        /// <summary>
        /// 处理消息包
        /// </summary>
        /// <param name="message"></param>
        private void ProcessMessageBag(YKTCommunication maxCommunicator, YKTMessageBag uiMessagBag)
        {
            CommonMessageBagHandler messageBagHandler = null;

            // The handler is chosen by the message ID in the bag head and is called synchronously
            // on the thread that raised the receive event; a bag whose ID has no handler is
            // dropped without a log entry.
            if (m_messageBagHandlerList.TryGetValue(uiMessagBag.Head.MsgID, out messageBagHandler))
            {
                messageBagHandler(maxCommunicator, uiMessagBag);
            }
        }

        #region 注册的客户端通讯协议(两个方向的通讯包，客户端端发来的，与服务器端发来的)
        /// <summary>
        /// 注册客户端通讯协议(客户的开发人员进行注册所请求的客户端通讯协议)
        /// </summary>
        /// <param name="cmdID"></param>
        /// <param name="messageBagHandler"></param>
        protected void RegisterMessageBagHandler(int cmdID, CommonMessageBagHandler messageBagHandler)
        {
            // A null handler is ignored and leaves any earlier registration in place; otherwise
            // Remove then Add replaces an earlier handler for the same ID, so the last
            // registration wins.
            if (messageBagHandler != null)
            {
                m_messageBagHandlerList.Remove(cmdID);
                m_messageBagHandlerList.Add(cmdID, messageBagHandler);
            }
        }

        /// <summary>
        /// 注册客户端开发者自身通讯协议消息处理
        /// </summary>
        protected virtual void RegisterMessageBagHandler()
        {

        }
        #endregion

        /// <summary>
        /// 客户端连接关闭处理
        /// </summary>
        /// <param name="communicator"></param>
        protected virtual void ClientCommunicaitionClosed(YKTCommunication communicator)
        {

        }

        /// <summary>
        /// 客户端连接成功
        /// </summary>
        /// <param name="communicator"></param>
        protected virtual void ClientCommunicationOpened(YKTCommunication communicator) 
        {

        }

        #endregion 消息号与消息处理者

        #region 对外提供的非GUI功能

        /// <summary>
        /// 转发消息
        /// </summary>
        /// <param name="commFrom"></param>
        /// <param name="commTo"></param>
        /// <param name="messageBag"></param>
        /// <param name="callback"></param>
        public void TransferMessageBag(YKTCommunication commFrom, YKTCommunication commTo, YKTMessageBag messageBag, SendBagCallback callback = null)
        {
            SendBagCallback innerCallback = null;
            // Forwarding happens only when the bag is given and both connections exist and are
            // open; otherwise nothing is sent and callback is never invoked.
            if ((messageBag != null) && (commFrom != null) && (commFrom.IsOpen) && (commTo != null) && (commTo.IsOpen))
            {
                // When commTo reports the result, the caller's callback runs first and sees the
                // bag before it is marked as a response. That bag is then sent back over commFrom.
                // If callback throws, the reply to commFrom is not sent.
                commTo.TransferMessageBag(
                    messageBag,
                    innerCallback = (commV2, msgRnd, msgRst) =>
                    {
                        if (callback != null)
                        {
                            callback(commV2, msgRnd, msgRst);
                        }

                        // 返回收到的处理请求结果
                        msgRnd.IsResponseMsg = true;
                        commFrom.SendMessageBag(msgRnd);
                    }
                );
            }
        }

        /// <summary>
        /// 发送消息到客户端
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="loginTypeSet">按指定登录类型发送消息</param>
        /// <param name="operatorIDSet">按指定操作员ID发送消息(普通操作员发送消息时使用)</param>
        public void SendMessageToClients(YKTMessageBag messageBag, HashSet<YKTLoginType> loginTypeSet = null, HashSet<int> operatorIDSet = null)
        {
            if (messageBag != null)
            {
                try
                {
                    // The lock is held for the whole loop, so connections cannot join or leave
                    // while the bag goes out. An exception from one send ends the loop for the
                    // remaining clients and is only logged.
                    Monitor.Enter(m_clientList);

                    #region
                    foreach (YKTCommunication client in m_clientList)
                    {
                        // A null set means no filter on that field. Example: a login type set with
                        // one type and a null operator set reach every client of that type,
                        // whatever its operator ID.
                        if ((loginTypeSet == null) || (loginTypeSet.Contains(client.LoginType)))
                        {
                            if ((operatorIDSet == null) || (operatorIDSet.Contains(client.OperatorID)))
                            {
                                client.SendMessageBag(messageBag);
                            }
                        }
                    }
                    #endregion
                }
                catch(Exception ex)
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("发送消息到所有客户端失败, 原因: {0}", ex.Message));
                }
                finally
                {
                    Monitor.Exit(m_clientList);
                }
            }
        }

        #endregion 对外提供的非GUI功能

        #region 资源释放

        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Release()
        {
 
            #region 释放与客户端的连接
            // Closes only the client connections, each under the set's lock; the listener is left
            // to StopListen. An exception from one Close ends the loop and is logged.
            try
            {
                if (m_clientList != null)
                {
                    lock (m_clientList)
                    {
                        foreach (YKTCommunication client in m_clientList)
                        {
                            client.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("基础客户端管理器释放通讯对象资源失败，原因: {0}", ex.Message));
            }
            #endregion
        }
        
        #endregion 资源释放

        #region 自定义事件
        public event EventHandler<EventArgs> ListenPortChanged;
        private void OnListenPortChanged(EventArgs e)
        {
            // The only caller is the config update handler, and only when the port has changed;
            // the null check skips the call when nothing is subscribed.
            if (ListenPortChanged != null)
            {
                ListenPortChanged(this, e);
            }
        }
        #endregion 自定义事件
    }
}
