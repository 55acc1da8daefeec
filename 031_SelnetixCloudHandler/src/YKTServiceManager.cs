/*
 * Keeps one YKTServiceHandler per connected cloud communicator in a concurrent dictionary. A
 * handler is added when the base ClientManager reports a connection opened and removed when it
 * reports one closed, with ClientConnect and ClientDisconnect raised for listeners. Constructing
 * the singleton starts a 20-second keep-alive timer that calls KeepAlive on a snapshot of the
 * handlers and then re-creates itself. Other code reaches all handlers through
 * ForeachMAXInfoClientHandler or the ClientConnectList copy of connected communicators.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Config;
using System.Timers;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 云服务管理器
    /// </summary>
    public class YKTServiceManager : ClientManager
    {
        /// <summary>
        /// 每个云服务客户端独立维护一个数据处理器
        /// </summary>
        public ConcurrentDictionary<CloudCommunication, YKTServiceHandler> m_yktClientHandlerDic { get; private set; }

        /// <summary>
        /// The port is read from CloudServiceConfig on every access rather than cached.
        /// </summary>
        public override int ListenPort
        {
            get
            {
                return CloudServiceConfig.Single.ListenPort;
            }
        }

        /// <summary>
        /// 定时器，向所有客户端发送心跳包
        /// </summary>
        private Timer m_keepAliveTimer = null;

        #region 单例实例化
        /// <summary>
        /// The instance is created on the first read of Single, and that creation also starts the
        /// keep-alive timer.
        /// </summary>
        private static YKTServiceManager m_Single;

        /// <summary>
        /// 管理器单例
        /// </summary>
        public static YKTServiceManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new YKTServiceManager();
                }
                return m_Single;
            }
        }
        #endregion

        /// <summary>
        /// 获取所有已连接客户端
        /// </summary>
        public List<CloudCommunication> ClientConnectList
        {
            get
            {
                List<CloudCommunication> list = new List<CloudCommunication>();
                // The result is a copy of the keys. An empty dictionary yields a new empty list,
                // so callers get a list rather than null.
                if (m_yktClientHandlerDic != null && m_yktClientHandlerDic.Count > 0)
                {
                    return m_yktClientHandlerDic.Keys.ToList();
                }
                return list;
            }
        }

        private YKTServiceManager()
        {
            m_yktClientHandlerDic = new ConcurrentDictionary<CloudCommunication, YKTServiceHandler>();

            StartKeepAliveTimer();
        }

        #region ClientManager抽象方法实现
        protected override void ClientCommunicationOpened(CloudCommunication communicator)
        {
            if (communicator != null)
            {
                // A communicator that is already present keeps its existing handler and login
                // time, and no second ClientConnect is raised.
                if (!m_yktClientHandlerDic.ContainsKey(communicator))
                {
                    // LoginTime records when the connection opened; the login request handler sets
                    // LoginType and CurrentService on the communicator later.
                    communicator.LoginTime = DateTime.Now;

                    YKTServiceHandler yktServiceHandler = new YKTServiceHandler(communicator);

                    m_yktClientHandlerDic.TryAdd(communicator, yktServiceHandler);

                    if (this.ClientConnect != null)
                    {
                        this.ClientConnect(this, new ConnectStateEventArgs(communicator));
                    }
                }
            }
        }

        protected override void ClientCommunicaitionClosed(CloudCommunication communicator)
        {
            if (communicator != null)
            {
                YKTServiceHandler yktServiceHandler;
                // TryRemove tolerates a communicator that was never added or was already removed.
                // ClientDisconnect is raised in either case.
                m_yktClientHandlerDic.TryRemove(communicator, out yktServiceHandler);

                if (this.ClientDisconnect != null)
                {
                    this.ClientDisconnect(this, new ConnectStateEventArgs(communicator));
                }

            }
        }
        #endregion

        /// <summary>
        /// The handlers are copied into a list first, so the action runs over a snapshot that later
        /// connects and disconnects do not change. If selectClientHandlerAction is null, nothing
        /// runs, including finalAction.
        /// </summary>
        public void ForeachMAXInfoClientHandler(Action<YKTServiceHandler, Action> selectClientHandlerAction, Action finalAction)
        {
            if (selectClientHandlerAction != null)
            {
                List<YKTServiceHandler> handlerList = null;
                lock (m_yktClientHandlerDic)
                {
                    handlerList = m_yktClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();
                }
                CommFunction.AsynForeachList<YKTServiceHandler>(handlerList, selectClientHandlerAction, finalAction);
            }
        }

        /// <summary>
        /// This public entry point runs the same removal and ClientDisconnect event as a closed
        /// connection.
        /// </summary>
        public void ClosedCommuncaition(CloudCommunication communicator)
        {
            this.ClientCommunicaitionClosed(communicator);
        }

        #region 心跳包

        private void StartKeepAliveTimer()
        {
            // Stopping first means each start replaces, rather than adds to, the running timer.
            StopKeepAliveTimer();

            m_keepAliveTimer = new Timer();
            m_keepAliveTimer.Interval = 20 * 1000;//20秒一次心跳
            m_keepAliveTimer.Elapsed += new ElapsedEventHandler(m_keepAliveTimer_Elapsed);
            m_keepAliveTimer.Start();
        }

        private void m_keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is torn down before the round and rebuilt in finally, so a slow round of
            // KeepAlive calls cannot overlap the next tick. The next beat therefore comes 20 s
            // after the round ends, not 20 s after it began.
            this.StopKeepAliveTimer();

            try
            {
                // The handlers are snapshotted so that connections added or removed during the
                // round do not affect this loop.
                List<YKTServiceHandler> handlerList = this.m_yktClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();

                if (handlerList != null && handlerList.Count > 0)
                {
                    foreach (var handler in handlerList)
                    {
                        handler.KeepAlive();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any handler ends the rest of this round and is logged, and the
                // timer is still restarted.
                Log.WriteLog(String.Format("心跳包失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                this.StartKeepAliveTimer();
            }
        }

        private void StopKeepAliveTimer()
        {
            // The field is cleared before the old timer is unhooked, stopped and disposed, so a
            // later call finds no timer to stop.
            Timer timer = m_keepAliveTimer;
            if (timer != null)
            {
                m_keepAliveTimer = null;
                timer.Elapsed -= m_keepAliveTimer_Elapsed;
                timer.Stop();
                timer.Dispose();
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// UI客户端连接建立事件
        /// </summary>
        public event EventHandler<ConnectStateEventArgs> ClientConnect;
        /// <summary>
        /// UI客户端连接中断事件
        /// </summary>
        public event EventHandler<ConnectStateEventArgs> ClientDisconnect;

        public class ConnectStateEventArgs : EventArgs
        {
            public ConnectStateEventArgs(CloudCommunication comm)
            {
                this.Comm = comm;
            }
            public CloudCommunication Comm { get; set; }
        }
        #endregion
    }
}
