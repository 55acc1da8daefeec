/*
 * Accepts client connections on a listening communicator and routes each received message bag to a
 * handler registered for its message ID. Connected communicators are kept in a set guarded by its
 * own lock; they are added when the listener reports a connection and removed when they close.
 * Subclasses register handlers in RegisterMessageBagHandler, which the constructor calls through
 * Init, and react to connections through the opened and closed hooks. StartListen can be called
 * repeatedly: it relistens only when there is no listener, the port differs, or the last listen
 * failed with the address in use. Messages can also be forwarded between two connections or
 * broadcast to a filtered set of clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Comm;
using System.Threading.Tasks;

namespace Selnetix.Service
{
    public class ClientManager
    {
        /// <summary>
        /// Created on the first successful pass of StartListen and reused afterwards, so its event
        /// handlers are attached only once.
        /// </summary>
        protected YKTCommunication m_serverComm = null;
        //监听因端口被占用而停止, 下次StartListen时需要重新监听
        private volatile bool m_listenFailed = false;
        //已经建立的连接列表
        private HashSet<YKTCommunication> m_clientList = new HashSet<YKTCommunication>();
        //消息包处理方法哈希表
        private Dictionary<int, CommonMessageBagHandler> m_messageBagHandlerList = new Dictionary<int, CommonMessageBagHandler>();

        #region 1.构造函数及属性
        /// <summary>
        /// Init is virtual and runs from here, so a subclass override executes before the subclass
        /// constructor body has set its own fields.
        /// </summary>
        protected ClientManager(int listenPort)
        {
            ListenPort = listenPort;
            Init();
        }
        protected virtual void Init()
        {
            RegisterMessageBagHandler();
        }

        public int ListenPort { get; private set; }
        /// <summary>
        /// Reads m_serverComm once into a local so a concurrent change cannot null it between the
        /// check and the read; it yields 0 when there is no listener.
        /// </summary>
        private int OldListenPort
        {
            get
            {
                int listenPortOld = 0;
                YKTCommunication serverCommOld = m_serverComm;
                if (serverCommOld != null)
                {
                    listenPortOld = serverCommOld.ServerPort;
                }
                return listenPortOld;
            }
        }

        //是否主动定时发送KeepAlive心跳消息, 重写此属性可以决定通讯管理器是否定时给客户端发送KeepAlive心跳消息
        protected virtual bool AutoSendKeepAliveMessage
        {
            get { return false; }
        }

        #endregion
        #region 2.客户端连接管理

        /// <summary>
        /// Does nothing while a listener exists on an unchanged port and its last listen did not
        /// fail on a port in use, so repeated calls are harmless; otherwise it stops the old
        /// listener and relistens on the same communicator.
        /// </summary>
        public void StartListen()
        {
            // For example, with ListenPort 8000 and no listener, OldListenPort is 0, the ports
            // differ and listening starts.
            if (m_serverComm == null || HasListenPortChanged() || m_listenFailed)
            {
                // Stops any earlier listener before it is reconfigured.
                StopListen();

                int listenPort = ListenPort;
                // A port of 0 or below is only logged, and nothing listens.
                if (listenPort > 0)
                {
                    try
                    {
                        System.Net.IPAddress[] localhostIPArry = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                        // The address list serves only as a check that the host resolves; the
                        // listener itself binds to every interface.
                        if (localhostIPArry != null && localhostIPArry.Length > 0)
                        {
                            //对于多宿主环境，IP地址应当设置为 IPAddress.Any 并不是特定的 IP 地址
                            //对于只有一个IP的环境，当使用此类启动监听时，可能会出现只能在局域网中用此IP访问，而在广域网中不可访问，造成监听失败。则，此时应当显示把监听IP地址设置为 IPAddress.Any
                            string ipAddress = "0.0.0.0";

                            if (m_serverComm == null)
                            {
                                ServerInfo serverInfo = new ServerInfo();
                                serverInfo.ServerName = "本机";
                                serverInfo.ServerAddress = ipAddress;
                                serverInfo.ServerPort = ListenPort;

                                m_serverComm = new YKTCommunication(serverInfo);
                                m_serverComm.Mode = MsgBagSSLMode.ClientEncryption;
                                m_serverComm.Errored += new EventHandler<CommunicationErrorEventArgs>(m_serverComm_Errored);
                                m_serverComm.ClientConnected += new EventHandler<CommConnectedEventArgs>(m_serverComm_ClientConnected);
                            }

                            // The port is written both to ServerInfo and to the communicator so
                            // that the two agree.
                            m_serverComm.ServerInfo.ServerPort = ListenPort;
                            m_serverComm.ServerPort = ListenPort;
                            Log.WriteLog(string.Format("开始监听端口: {0}", ListenPort), Selnetix.Comm.LogLevel.Info);
                            // Cleared before BeginListen so that an address-in-use error raised by
                            // this attempt can set it again.
                            m_listenFailed = false;
                            m_serverComm.BeginListen();
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures are logged and not rethrown, so callers cannot see whether
                        // listening started.
                        Log.WriteLog(string.Format("启动连接失败，原因: {0}", exc.Message), Selnetix.Comm.LogLevel.Info);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("启动客户端管理器监听失败，原因: 端口小于0", listenPort), Selnetix.Comm.LogLevel.Info);
                }
            }
        }
        public void StopListen()
        {
            if (m_serverComm != null)
            {
                m_serverComm.EndListen();
            }
        }
        public bool HasListenPortChanged()
        {
            return !(OldListenPort == ListenPort);
        }
       
        /// <summary>
        /// 监听出错事件触发，因为监听失败停止监听服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_serverComm_Errored(object sender, CommunicationErrorEventArgs e)
        {
            // Only the address-in-use error is handled here; every other error
            // code is ignored.
            if (e.ErrorCode == (int)System.Net.Sockets.SocketError.AddressAlreadyInUse)
            {
                //监听失败停止监听服务，则端口不可用，重点提示用户
                StopListen();
                // Forces the next StartListen to relisten even though the port has not changed.
                m_listenFailed = true;
                Log.WriteLog(string.Format("监听端口({0})失败!", ListenPort), Selnetix.Comm.LogLevel.Info);
            }
        }
        /// <summary>
        /// 接收到客户端的连接，用来构造客户端通讯器对象
        /// </summary>
        /// <param name="communicator"></param>
        private void m_serverComm_ClientConnected(object sender, CommConnectedEventArgs e)
        {
            YKTCommunication maxCommunicator = e.ClientCommunicator;
            bool bAutoSendKeepAliveMessage = this.AutoSendKeepAliveMessage;

            //添加消息事件侦测,这个需要放在添加连接列表前面, 否则齐上连接通讯器中的登录清理通讯管理器的消息事件会覆盖此消息事件, 造成注册失败
            maxCommunicator.MessageBagReceived += new EventHandler<MessageBagEventArgs<Selnetix.YKT.Protocol.YKTMessageHead, YKTMessageBag>>(maxCommunicator_MessageBagReceived);
            maxCommunicator.Closed += new EventHandler<EventArgs>(uiServerTcpCommunicationV2_Closed);

            //连接列表的事件处理
            lock (m_clientList)
            {
                // Added under the lock, because the Closed handler and the broadcast code read and
                // change the same set.
                m_clientList.Add(maxCommunicator);
            }

            // Subclass hook, called after the connection is in the list and its events are
            // attached.
            this.ClientCommunicationOpened(maxCommunicator);

            Log.WriteLog(string.Format("成功接收到客户端(IP: {0})的连接请求!", maxCommunicator.RemoteEndPointIP), Selnetix.Comm.LogLevel.Info);
        }
        /// <summary>
        /// 客户端通讯管理器接收到消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void maxCommunicator_MessageBagReceived(object sender, Selnetix.Communication.MessageBagEventArgs<Selnetix.YKT.Protocol.YKTMessageHead, YKTMessageBag> e)
        {
            ProcessMessageBag(sender as YKTCommunication, e.MessageBag);
        }

        private void uiServerTcpCommunicationV2_Closed(object sender, EventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            // Close below raises Closed again on this closed connection: without this the two would loop forever
            comm.Closed -= new EventHandler<EventArgs>(uiServerTcpCommunicationV2_Closed);
            lock (m_clientList)
            {
                // Removal takes the same lock as the add and the broadcast.
                m_clientList.Remove(comm);
            }
            // An exception from the subclass hook is logged, so Close still runs below.
            try
            {
                this.ClientCommunicaitionClosed(comm);
            }
            catch (Exception exc)
            {
                Log.WriteLog(string.Format("处理客户连接断开事件出错，原因: {0}", exc.Message + exc.StackTrace), Selnetix.Comm.LogLevel.Info);
            }
            // Close is called on a thread-pool task rather than inside this event handler.
            Task.Factory.StartNew(() =>
            {
                comm.Close();
            });
        }


        #endregion
        #region 3.消息包处理

        private void ProcessMessageBag(YKTCommunication maxCommunicator, YKTMessageBag uiMessagBag)
        {
            // Dispatches by the head's MsgID; an ID with no registered handler is dropped without
            // any log.
            int cmdID = uiMessagBag.Head.MsgID;
            CommonMessageBagHandler handler;

            if (m_messageBagHandlerList.TryGetValue(cmdID, out handler))
            {
                // The handler runs on whichever thread raised MessageBagReceived.
                handler(maxCommunicator, uiMessagBag);
            }
        }

        protected void RegisterMessageBagHandler(int cmdID, CommonMessageBagHandler messageBagHandler)
        {
            // A null handler is ignored, and any handler already registered for that ID stays in
            // place.
            if (messageBagHandler != null)
            {
                // Removing first lets Add replace an existing entry instead of throwing on a
                // duplicate key.
                m_messageBagHandlerList.Remove(cmdID);
                m_messageBagHandlerList.Add(cmdID, messageBagHandler);
            }
        }
        /// <summary>
        /// Override point for registering handlers; it runs during construction through Init.
        /// </summary>
        protected virtual void RegisterMessageBagHandler()
        {
        }

        #endregion
        #region 4.消息包转发

        public void TransferMessageBag(YKTCommunication commFrom, YKTCommunication commTo, YKTMessageBag messageBag, SendBagCallback callback = null)
        {
            // Forwards only when the bag is non-null and both connections exist and are open;
            // otherwise nothing is sent and the callback is never called.
            if (messageBag != null && commFrom != null && commFrom.IsOpen && commTo != null && commTo.IsOpen)
            {
                // When commTo completes, the caller's callback runs first; then the callback's
                // second argument is flagged as a response and sent back over commFrom.
                commTo.TransferMessageBag(messageBag, (commV2, msgRnd, msgRst) =>
                    {
                        if (callback != null)
                        {
                            callback(commV2, msgRnd, msgRst);
                        }
                        msgRnd.IsResponseMsg = true;
                        commFrom.SendMessageBag(msgRnd);
                    });
            }
        }

        #endregion
        #region 5.发送消息到客户端

        /// <summary>
        /// A null filter set matches every client; when both are given, a client must be in both
        /// sets to receive the bag.
        /// </summary>
        public void SendMessageToClients(YKTMessageBag messageBag, HashSet<YKTLoginType> loginTypeSet = null, HashSet<int> operatorIDSet = null)
        {
            if (messageBag != null)
            {
                try
                {
                    // The lock is held for the whole loop, so connections cannot be added or
                    // removed while sends are in progress.
                    Monitor.Enter(this.m_clientList);
                    foreach (var commTemp in this.m_clientList)
                    {
                        if ((loginTypeSet == null || loginTypeSet.Contains(commTemp.LoginType)) && (operatorIDSet == null || operatorIDSet.Contains(commTemp.OperatorID)))
                        {
                            // An exception from one send leaves the loop, so the remaining clients
                            // in that pass receive nothing; the error is logged below.
                            commTemp.SendMessageBag(messageBag);
                        }
                    }
                }
                catch (Exception exc)
                {
                    Log.WriteLog(string.Format("发送消息到所有客户端失败, 原因: {0}", exc.Message), Selnetix.Comm.LogLevel.Info);
                }
                finally
                {
                    Monitor.Exit(this.m_clientList);
                }
            }
        }

        #endregion
        #region 6.清理资源方法

        public virtual void Release()
        {
            try
            {
                if (m_clientList != null)
                {
                    lock (m_clientList)
                    {
                        // Closes each communicator while holding the list lock; any exception is
                        // logged rather than propagated.
                        foreach (var comm in m_clientList)
                        {
                            comm.Close();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.WriteLog(string.Format("基础客户端管理器释放通讯对象资源失败，原因: {0}", exc.Message), Selnetix.Comm.LogLevel.Info);
            }
        }

        #endregion
        #region 7.连接到客户端

        /// <summary>
        /// Called after the connection has been removed from the list; exceptions thrown here are
        /// caught and logged by the caller.
        /// </summary>
        protected virtual void ClientCommunicaitionClosed(YKTCommunication communicator)
        { }
        protected virtual void ClientCommunicationOpened(YKTCommunication communicator)
        { }

        #endregion

    }


}
