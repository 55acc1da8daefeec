/*
 * Specialises the client manager to listen on the configured LK port and to keep one
 * YKTServiceHandler per connected client in a concurrent dictionary keyed by the connection. The
 * base class's open and close hooks add and remove these handlers and raise ClientConnect and
 * ClientDisconnect. Callers can take a snapshot of connections or handlers, run an action across
 * all handlers through CommFunction.AsynForeachList, and start a timer that sends KeepAlive
 * through every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.Communication;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Cloud.DBManager;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;
using System.Threading;
using System.Collections.Concurrent;
using Selnetix.DataBase;

namespace Selnetix.Cloud.Handler
{
    public class LKClientManager : ClientManager
    {
        /// <summary>
        /// Current keep-alive timer, or null when none is running; each start disposes the previous
        /// timer and creates a new one.
        /// </summary>
        System.Timers.Timer m_keepAliveTimer = null;

        #region property
        /// <summary>
        /// Connection to handler map, shared by the open and close hooks, the foreach helper and
        /// the keep-alive tick.
        /// </summary>
        public ConcurrentDictionary<CloudCommunication, YKTServiceHandler> m_LKClientHandlerDic { get; private set; }

        public override int ListenPort
        {
            // Read on every call, so HasListenPortChanged compares the live configuration value
            // with the port the server holds.
            get { return CloudServiceConfig.Single.ListenLKPort; }
        }

        #endregion
        #region 单例
        /// <summary>
        /// Created lazily on the first read of Single.
        /// </summary>
        private static LKClientManager m_Single;

        public static LKClientManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LKClientManager();
                }
                return LKClientManager.m_Single;
            }
        }
        #endregion
        /// <summary>
        /// 返回客户连接
        /// </summary>
        public List<CloudCommunication> ClientConnectList
        {
            // Returns a new list of the current connections on each call, and an empty list when
            // none are connected, so callers can iterate it while clients come and go.
            get
            {
                List<CloudCommunication> cloudcommList = new List<CloudCommunication>();
                if (this.m_LKClientHandlerDic != null && this.m_LKClientHandlerDic.Count > 0)
                {
                    return this.m_LKClientHandlerDic.Keys.ToList();
                }
                return cloudcommList;
            }
        }
        #region Constructor
        /// <summary>
        /// The base constructor has already run Init before this body assigns the dictionary, so
        /// code reached from Init cannot use it.
        /// </summary>
        private LKClientManager()
        {
            m_LKClientHandlerDic = new ConcurrentDictionary<CloudCommunication, YKTServiceHandler>();
        }
        /// <summary>
        /// A connection that already has a handler is skipped, so the login time, the new handler
        /// and ClientConnect happen once per connection.
        /// </summary>
        protected override void ClientCommunicationOpened(CloudCommunication communicator)
        {
            if (communicator != null && !m_LKClientHandlerDic.ContainsKey(communicator))
            {
                communicator.LoginTime = System.DateTime.Now;
                var clientHandler = new YKTServiceHandler(communicator);
                m_LKClientHandlerDic.TryAdd(communicator, clientHandler);
                if (ClientConnect != null)
                {
                    ClientConnect(this, new ConnectStateEventArgs(communicator));
                }
            }
        }
        /// <summary>
        /// ClientDisconnect is raised for any non-null connection, whether or not a handler was
        /// found and removed.
        /// </summary>
        protected override void ClientCommunicaitionClosed(CloudCommunication communicator)
        {
            if (communicator != null)
            {
                YKTServiceHandler clientHandler;
                m_LKClientHandlerDic.TryRemove(communicator, out clientHandler);
                if (ClientDisconnect != null)
                {
                    ClientDisconnect(this, new ConnectStateEventArgs(communicator));
                }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 循环所有的YKTSerivceCommunicator客户端，显示当前处理进度
        /// </summary>
        /// <param name="selectClientHandlerAction"></param>
        /// <param name="finalAction"></param>
        public void ForeachMAXInfoClientHandler(Action<YKTServiceHandler, Action> selectClientHandlerAction, Action finalAction)
        {
            if (selectClientHandlerAction != null)
            {
                List<YKTServiceHandler> handlerList;
                lock (m_LKClientHandlerDic)
                {
                    handlerList = this.m_LKClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();
                }
                CommFunction.AsynForeachList<YKTServiceHandler>(handlerList, selectClientHandlerAction, finalAction);
            }
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="communicator"></param>
        public void ClosedCommuncaition(CloudCommunication communicator)
        {
            ClientCommunicaitionClosed(communicator);
        }

        void StartKeepAliveTimer()
        {
            StopKeepAliveTimer();
            m_keepAliveTimer = new System.Timers.Timer();
            // 20 * 1000 milliseconds gives a 20-second interval.
            m_keepAliveTimer.Interval = 20 * 1000;
            m_keepAliveTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_keepAliveTimer_Elapsed);
            m_keepAliveTimer.Start();
        }

        /// <summary>
        /// The timer is stopped and disposed before the pings are sent, so each StartKeepAliveTimer
        /// produces one round of KeepAlive calls. The handlers are called one after another on the
        /// timer thread, and an exception logs and skips the remaining handlers.
        /// </summary>
        void m_keepAliveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            StopKeepAliveTimer();
            try
            {
                List<YKTServiceHandler> handlerList = this.m_LKClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();
                if (handlerList != null && handlerList.Count > 0)
                {
                    foreach (var yktClientHandler in handlerList)
                    {
                        yktClientHandler.KeepAlive();
                    }

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("心跳包失败, 原因: {0}", ex.Message), LogLevel.Debug);
            }
        }
        /// <summary>
        /// The field is cleared before the timer is stopped, so a later start sees no timer. The
        /// Elapsed handler is detached so the disposed timer no longer calls into this manager.
        /// </summary>
        void StopKeepAliveTimer()
        {
            var temp = m_keepAliveTimer;
            if (temp != null)
            {
                m_keepAliveTimer = null;
                temp.Elapsed -= new System.Timers.ElapsedEventHandler(m_keepAliveTimer_Elapsed);
                temp.Stop();
                temp.Dispose();
            }
        }
        #endregion
        #region Event
        /// <summary>
        /// 定义连接状态事件参数
        /// </summary>
        public class ConnectStateEventArgs : EventArgs
        {
            public ConnectStateEventArgs(CloudCommunication comm)
            {
                Comm = comm;
            }
            public CloudCommunication Comm { get; set; }
        }
        public event EventHandler<ConnectStateEventArgs> ClientConnect;
        public event EventHandler<ConnectStateEventArgs> ClientDisconnect;
        #endregion
    }
}
