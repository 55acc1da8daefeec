/*
 * Manages outgoing TCP connections made by TTcpClient objects and gives each client a
 * TcpServerComHandler once it opens. ConnectTo creates the client by reflection, records optional
 * callbacks keyed by the client instance, subscribes to the client's Opened and Closed events and
 * then connects. tcpClient_Opened builds or reuses the handler and runs the stored callback.
 * tcpClient_Closed runs the callbacks on a close and, only for a manual close, drops that client's
 * handler, callbacks and main-connection references. One client can be recorded as the main
 * connection, and an optional timer periodically calls KeepAlive on every stored handler.
 */
using Selnetix.Comm;
using Selnetix.Communication.Sockets;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Selnetix.Communication
{
    /// <summary>
    /// 服务器端管理者基类, 主要是实现了tcp客户端的动态添加与移除, 还有心跳包, 可自动判断客户端断开的情况, 并删除已经存储的TcpServerComHandler
    /// </summary>
    /// <typeparam name="TMessageBagHead"></typeparam>
    /// <typeparam name="TMessageBag"></typeparam>
    /// <typeparam name="TTcpClient"></typeparam>
    public class BaseServerManager<TMessageBagHead, TMessageBag, TTcpClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TTcpClient : TcpClient<TMessageBagHead, TMessageBag>
    {
        #region 常量
        /// <summary>
        /// 维持心跳时间间隔
        /// </summary>
        private const int KEEP_ALIVE_INTERVAL = 10 * 60 * 1000;
        #endregion

        #region 变量

        /// <summary>
        /// 对象锁
        /// </summary>
        private object m_connectedActionLock = new object();
        /// <summary>
        /// Guards the grouped reads and writes of m_tcpServerHandlerDic, such as copying its values
        /// in SelectTcpServerComHandler.
        /// </summary>
        private object m_tcpServerHandlerLock = new object();
        /// <summary>
        /// Makes tcpClient_Closed handle one close at a time.
        /// </summary>
        private object m_closedHandleLock = new object();
        /// <summary>
        /// Guards replacing and disposing m_keepAliveTimer.
        /// </summary>
        private object m_keepAliveLock = new object();
        #endregion
        /// <summary>
        /// Holds the handler for each client that has opened at least once, keyed by the client
        /// instance. Entries are added in tcpClient_Opened and removed on a manual close, in
        /// CloseMainConnection or in RemoveTcpClientAction.
        /// </summary>
        private ConcurrentDictionary<TTcpClient, TcpServerComHandler<TMessageBagHead, TMessageBag>> m_tcpServerHandlerDic;

        /// <summary>
        /// tcp客户端构造函数
        /// </summary>
        private ConstructorInfo m_tcpClientConstructorInfo;
        /// <summary>
        /// 客户端连接动作字典, 不可并发
        /// </summary>
        private ConcurrentDictionary<TTcpClient, Action<TcpServerComHandler<TMessageBagHead, TMessageBag>>> m_connectedActionDic;
        /// <summary>
        /// Holds a callback for each client that runs if the client closes before any handler
        /// exists for it, that is, when the attempt ends without an open. The entry is removed once
        /// the client opens, or once a handler is found on close.
        /// </summary>
        private ConcurrentDictionary<TTcpClient, Action<TTcpClient>> m_lowLevelconnectedActionDic;
        /// <summary>
        /// 主连接
        /// </summary>
        private TTcpClient m_mainTcpClient;

        /// <summary>
        /// Set in tcpClient_Opened when the opening client is m_mainTcpClient, and cleared on a
        /// manual close of that client.
        /// </summary>
        public TcpServerComHandler<TMessageBagHead, TMessageBag> MainTcpServerComHandler { get; private set; }
        /// <summary>
        /// 正在尝试主连接
        /// </summary>
        public bool IsDoingMainConnection
        {
            // This is true from the moment ConnectToCore records a main client until a manual
            // close or CloseMainConnection clears it, whether or not the connection has opened
            // yet.
            get { return m_mainTcpClient != null; }
        }

        #region 心跳包相关
        /// <summary>
        /// 是否使用定时维持心跳
        /// </summary>
        protected virtual bool ShouldDoKeepAlive
        {
            // Derived classes override this to return true to start the keep-alive timer. It is
            // read only once, from the base constructor, so an override runs before the derived
            // constructor body and cannot rely on fields set there.
            get { return false; }
        }
        /// <summary>
        /// 维持心跳间隔, 如果小于等于0, 则默认为10分钟
        /// </summary>
        protected virtual int KeepAliveInterval
        {
            // This is read on every timer restart. For example, 30000 gives a tick every 30
            // seconds, while 0 or -5 falls back to KEEP_ALIVE_INTERVAL, which is 10 * 60 * 1000 =
            // 600000 ms.
            get { return 0; }
        }
        /// <summary>
        /// Gets a new instance on every restart. Only StartKeepAliveTimer and StopKeepAliveTimer
        /// assign it, and both do so under m_keepAliveLock.
        /// </summary>
        private System.Timers.Timer m_keepAliveTimer;
        /// <summary>
        /// 选择服务器连接处理对象
        /// </summary>
        /// <typeparam name="TTcpServerComHandler"></typeparam>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public List<TTcpServerComHandler> SelectTcpServerComHandler<TTcpServerComHandler>(Predicate<TcpServerComHandler<TMessageBagHead, TMessageBag>> predicate) where TTcpServerComHandler : TcpServerComHandler<TMessageBagHead, TMessageBag>
        {
            // A null predicate yields this empty list, not all handlers.
            List<TTcpServerComHandler> allTTcpServerComHandlerSet = new List<TTcpServerComHandler>();

            if (predicate != null)
            {
                List<TcpServerComHandler<TMessageBagHead, TMessageBag>> allTcpServerComHandlerDic;
                lock (this.m_tcpServerHandlerLock)
                {
                    // The values are copied to a list under the lock, so the predicate below runs
                    // on a snapshot without holding the lock. Handlers added or removed meanwhile
                    // are not reflected.
                    allTcpServerComHandlerDic = m_tcpServerHandlerDic.Values.ToList();
                }
                foreach (TcpServerComHandler<TMessageBagHead, TMessageBag> tcpClientComHandler in allTcpServerComHandlerDic)
                {
                    // Handlers of another runtime type are skipped before the predicate is called,
                    // so the predicate only sees TTcpServerComHandler instances.
                    if (tcpClientComHandler is TTcpServerComHandler &&
                        predicate(tcpClientComHandler))
                    {
                        allTTcpServerComHandlerSet.Add(tcpClientComHandler as TTcpServerComHandler);
                    }
                }
            }

            return allTTcpServerComHandlerSet;
        }

        /// <summary>
        /// 获取一个TcpServerComHandler
        /// </summary>
        /// <typeparam name="TTcpServerComHandler"></typeparam>
        /// <param name="tcpClient"></param>
        /// <returns></returns>
        public TTcpServerComHandler GetTcpServerComHandler<TTcpServerComHandler>(TTcpClient tcpClient) where TTcpServerComHandler : TcpServerComHandler<TMessageBagHead, TMessageBag>
        {
            // Stays null when the client is null, when it has no handler yet because it has not
            // opened, or when its handler is not a TTcpServerComHandler.
            TTcpServerComHandler tTcpServerComHandler = default(TTcpServerComHandler);

            TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler;
            if (tcpClient != null && m_tcpServerHandlerDic.TryGetValue(tcpClient, out tcpServerComHandler))
            {
                tTcpServerComHandler = tcpServerComHandler as TTcpServerComHandler;
            }

            return tTcpServerComHandler;
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseServerManager()
        {
            m_tcpServerHandlerDic = new ConcurrentDictionary<TTcpClient, TcpServerComHandler<TMessageBagHead, TMessageBag>>();
            m_connectedActionDic = new ConcurrentDictionary<TTcpClient, Action<TcpServerComHandler<TMessageBagHead, TMessageBag>>>();
            m_lowLevelconnectedActionDic = new ConcurrentDictionary<TTcpClient, Action<TTcpClient>>();

            var baseType = this.GetType();

            //填充心跳包线程            
            this.DoKeepAlive();
        }
        #endregion

        /// <summary>
        /// 与远端连接, 连接成功或者失败均没有返回值, 如果成功, 则调用TcpClient的Open事件, 如果失败, 则调用其close事件
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="port">端口</param>
        /// <returns></returns>
        public void ConnectTo(string ipAddress, int port, Action<TcpServerComHandler<TMessageBagHead, TMessageBag>> connectedAction = null, bool isMainConnection = true, Action<TTcpClient> lowLevelConnectedAction = null)
        {
            // The connection steps are wrapped so they can run either at once or after a wait on a
            // worker task.
            Action doConnect = () =>
            {
                this.ConnectToCore(ipAddress, port, connectedAction, isMainConnection, lowLevelConnectedAction);
            };

            if (isMainConnection)
            {
                if (m_mainTcpClient != null)
                {
                    //如果上一次主连接还未释放, 则先等待
                    if (m_mainTcpClient.IsManualClosed)
                    {
                        // A manual close still in progress leaves m_mainTcpClient set until
                        // tcpClient_Closed clears it. This task polls every 300 ms for up to 3000
                        // ms, at most 10 sleeps, and then connects whether or not the old client
                        // was cleared. In this case ConnectTo returns before the connection
                        // starts.
                        Task.Factory.StartNew(() =>
                        {
                            int sleepEachTime = 300;
                            int sleepTotalTime = 0;
                            do
                            {
                                Thread.Sleep(sleepEachTime);
                                sleepTotalTime += sleepEachTime;
                            } while (sleepTotalTime < 3000 && m_mainTcpClient != null);

                            doConnect();
                        });
                    }
                    else
                    {
                        // The previous main client was not manually closed, so the new attempt
                        // starts at once. ConnectToCore then logs that a main client is already
                        // set and keeps the old one as main.
                        doConnect();
                    }
                }
                else
                {
                    doConnect();
                }
            }
            else
            {
                // Non-main connections never wait for the main client.
                doConnect();
            }
        }

        /// <summary>
        /// 与远端连接
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="port">端口</param>
        /// <param name="connectedAction">连接远端成功完成后执行的动作</param>
        /// <param name="isMainConnection">是否为主连接</param>
        /// <returns></returns>
        private void ConnectToCore(string ipAddress, int port, Action<TcpServerComHandler<TMessageBagHead, TMessageBag>> connectedAction = null, bool isMainConnection = true, Action<TTcpClient> lowLevelConnectedAction = null)
        {
            // A new client object is created on every call, so the dictionaries below are keyed by
            // a fresh instance.
            var tcpClient = NewTcpClient(ipAddress, port);
            if (tcpClient != null)
            {
                if (connectedAction != null)
                {
                    if (!m_tcpServerHandlerDic.ContainsKey(tcpClient))
                    {
                        //连接成功后执行连接动作
                        lock (this.m_connectedActionLock)
                        {
                            // Stored under m_connectedActionLock, the same lock
                            // RemoveConnectAction takes. The action runs on every open of this
                            // client, and also on later closes once a handler exists.
                            m_connectedActionDic.TryAdd(tcpClient, connectedAction);
                        }
                    }
                    else
                    {
                        Log.WriteLog("tcp客户端己存在不能保存连接动作", LogLevel.Debug);
                    }
                }

                if (lowLevelConnectedAction != null)
                {
                    if (!m_lowLevelconnectedActionDic.ContainsKey(tcpClient))
                    {
                        // Kept only until the client opens. It runs from tcpClient_Closed only if
                        // the client closes before a handler was created.
                        m_lowLevelconnectedActionDic.TryAdd(tcpClient, lowLevelConnectedAction);
                    }
                }

                if (isMainConnection)
                {
                    // Only the first main client is recorded. A second one still connects but is
                    // handled as an ordinary client.
                    if (m_mainTcpClient == null)
                    {
                        m_mainTcpClient = tcpClient;
                    }
                    else
                    {
                        Log.WriteLog("多次设置主连接可能引起逻辑错误, 请检查代码是否正确!", LogLevel.Debug);
                    }
                }

                // The handlers are attached before Connect so that an Opened or Closed event
                // raised during or right after Connect reaches this manager.
                tcpClient.Opened += tcpClient_Opened;
                tcpClient.Closed += tcpClient_Closed;

                tcpClient.Connect();
            }
        }

        /// <summary>
        /// 利用反射创建TTcpClient对象
        /// </summary>
        /// <returns></returns>
        protected TTcpClient NewTcpClient(string ipAddress, int port)
        {
            TTcpClient tTcpClient;

            var tcpClientCtor = m_tcpClientConstructorInfo;
            // The (string, int) constructor is looked up once and cached. GetConstructor with a
            // type array only finds public instance constructors, so TTcpClient must declare a
            // public constructor with exactly these parameter types.
            if (tcpClientCtor == null)
            {
                var clientType = typeof(TTcpClient);
                tcpClientCtor = clientType.GetConstructor(new Type[] { typeof(string), typeof(int) });
                m_tcpClientConstructorInfo = tcpClientCtor;
            }
            // ipAddress and port are passed in that order, matching the constructor signature
            // looked up above.
            tTcpClient = tcpClientCtor.Invoke(new object[] { ipAddress, port }) as TTcpClient;

            return tTcpClient;
        }

        /// <summary>
        /// 执行连接方法
        /// </summary>
        /// <param name="tcpServerComHandler"></param>
        private void PerformConnectAction(TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler)
        {
            if (tcpServerComHandler != null)
            {
                Action<TcpServerComHandler<TMessageBagHead, TMessageBag>> connectAction;
                // The handler's client is cast back to TTcpClient to find the action stored under
                // it. A handler whose client is of another type runs nothing.
                TTcpClient ttcpClient = tcpServerComHandler.TcpClient as TTcpClient;
                if (ttcpClient != null)
                {
                    // Exceptions from the user action are logged and swallowed, so they do not
                    // escape the Opened or Closed event handler that called this method.
                    try
                    {
                        if (m_connectedActionDic.TryGetValue(ttcpClient, out connectAction))
                        {
                            connectAction(tcpServerComHandler);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.WriteLog(string.Format("执行Tcp客户端连接动作失败1, 原因: {0}, 堆栈: {1}", e.Message, e.StackTrace), LogLevel.Debug);
                    }
                }
            }
        }

        /// <summary>
        /// 执行连接方法
        /// </summary>
        /// <param name="tcpClient"></param>
        private void PerformLowLevelConnectAction(TTcpClient tcpClient)
        {
            if (tcpClient != null)
            {
                // As with the connected action, a throwing callback is only logged.
                try
                {
                    Action<TTcpClient> lowLevelAction;
                    if (m_lowLevelconnectedActionDic.TryGetValue(tcpClient, out lowLevelAction))
                    {
                        lowLevelAction(tcpClient);
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog(string.Format("执行Tcp客户端连接动作失败2, 原因: {0}, 堆栈: {1}", e.Message, e.StackTrace), LogLevel.Debug);
                }
            }
        }

        /// <summary>
        /// 移除动作
        /// </summary>
        /// <param name="tTcpClient"></param>
        private void RemoveConnectAction(TTcpClient tTcpClient)
        {
            if (tTcpClient != null)
            {
                // Takes the same lock ConnectToCore uses when adding an action.
                lock (this.m_connectedActionLock)
                {
                    Action<TcpServerComHandler<TMessageBagHead, TMessageBag>> connectAction;
                    m_connectedActionDic.TryRemove(tTcpClient, out connectAction);
                }
            }
        }

        /// <summary>
        /// tcp客户端关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcpClient_Closed(object sender, EventArgs e)
        {
            TTcpClient tcpClient = sender as TTcpClient;
            if (tcpClient != null)
            {
#region 由于客户端断开, 那么就判断是否存在连接动作
                // Both branches below run under this lock, so two clients closing at once are
                // handled in turn.
                lock (this.m_closedHandleLock)
                {
                    TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler;
                    //如果初始化过
                    if (m_tcpServerHandlerDic.TryGetValue(tcpClient, out tcpServerComHandler))
                    {
                        // The client had opened earlier, so its connected action runs again with
                        // the existing handler, and the low-level action, no longer needed, is
                        // dropped.
                        PerformConnectAction(tcpServerComHandler);

                        //移除低一级连接动作
                        Action<TTcpClient> lowLevelAction;
                        m_lowLevelconnectedActionDic.TryRemove(tcpClient, out lowLevelAction);
                    }
                    else
                    {
                        // No handler means the client never opened, so the low-level action
                        // receives the failed client. Its entry is not removed on this path.
                        PerformLowLevelConnectAction(tcpClient);
                    }

                    //如果被手动关闭
                    if (tcpClient.IsManualClosed)
                    {
                        // Only a manual close detaches the manager. After any other close the
                        // subscriptions, handler and actions stay in place, so a later Opened
                        // reuses the same handler.
                        tcpClient.Opened -= tcpClient_Opened;
                        tcpClient.Closed -= tcpClient_Closed;

                        //移除对应的处理对象
                        lock (this.m_tcpServerHandlerLock)
                        {
                            m_tcpServerHandlerDic.TryRemove(tcpClient, out tcpServerComHandler);
                        }

                        if (this.MainTcpServerComHandler != null &&
                            tcpClient == this.MainTcpServerComHandler.TcpClient)
                        {
                            this.MainTcpServerComHandler = null;
                        }

                        // Clearing this also ends the wait loop in ConnectTo, which lets a pending
                        // main connection start.
                        if (tcpClient == m_mainTcpClient)
                        {
                            m_mainTcpClient = null;
                        }

                        this.RemoveConnectAction(tcpClient);
                    }
                }

#endregion
            }
        }

        /// <summary>
        /// 服务端重新连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcpClient_Opened(object sender, EventArgs e)
        {
            TTcpClient tcpClient = sender as TTcpClient;
            if (tcpClient != null)
            {
                //如果被中断了, 则不处理
                if (tcpClient.IsManualClosed)
                {
                    // A client that was closed manually but still raises Opened gets no handler,
                    // and no action runs.
                    return;
                }

                TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler;
#region 找到连接对应的tcpServerCommunicationHandle
                // A handler is created only on the first open. Reopening after a non-manual close
                // finds the existing handler.
                if (!m_tcpServerHandlerDic.TryGetValue(tcpClient, out tcpServerComHandler))
                {
                    // Goes through the virtual NewTcpServerComHandler, so a derived class can
                    // supply its own handler type.
                    tcpServerComHandler = NewTcpServerComHandler(tcpClient);
                    if (tcpServerComHandler != null)
                    {
                        if (tcpClient == m_mainTcpClient)
                        {
                            MainTcpServerComHandler = tcpServerComHandler;
                        }

                        lock (this.m_tcpServerHandlerLock)
                        {
                            m_tcpServerHandlerDic.TryAdd(tcpClient, tcpServerComHandler);
                        }
                    }
                }
#endregion
                if (tcpServerComHandler != null)
                {
#region 执行连接动作
                    // The stored connected action runs on every open, whether first or repeated.
                    PerformConnectAction(tcpServerComHandler);
#endregion
                }

                //将对应的动作移除
                Action<TTcpClient> lowLevelAction;
                // Once the client has opened the low-level action is no longer needed, so it is
                // dropped even if no handler could be created.
                m_lowLevelconnectedActionDic.TryRemove(tcpClient, out lowLevelAction);
            }
        }

        /// <summary>
        /// 新建一个TcpServerComHandler, 继承类可以使用具体的TcpServerComHandler处理器
        /// </summary>
        /// <param name="tcpClient">tcp客户端</param>
        /// <returns></returns>
        protected virtual TcpServerComHandler<TMessageBagHead, TMessageBag> NewTcpServerComHandler(TTcpClient tcpClient)
        {
            TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler = null;
            // Returns null for a null client. tcpClient_Opened then stores nothing and runs no
            // connected action.
            if (tcpClient != null)
            {
                tcpServerComHandler = new TcpServerComHandler<TMessageBagHead, TMessageBag>(tcpClient);
            }

            return tcpServerComHandler;
        }

        /// <summary>
        /// 关闭主连接 - 客户端
        /// </summary>
        public void CloseMainConnection()
        {
            if (m_mainTcpClient != null)
            {
                // Copied to a local so every step below acts on the same client.
                var mainTcpClient = m_mainTcpClient;
                // Close is called while this manager is still subscribed, so a Closed event raised
                // during Close still reaches tcpClient_Closed.
                mainTcpClient.Close();

                TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler;
                lock (this.m_tcpServerHandlerLock)
                {
                    m_tcpServerHandlerDic.TryRemove(mainTcpClient, out tcpServerComHandler);
                }

                mainTcpClient.Opened -= tcpClient_Opened;
                mainTcpClient.Closed -= tcpClient_Closed;

                m_mainTcpClient = null;
            }
        }

        #region private funtions
        /// <summary>
        /// 移除TcpClient对应行为-由于非连接时调用此方法, 所以不调用TcpClient关闭事件
        /// </summary>
        /// <param name="tTcpClient"></param>
        public void RemoveTcpClientAction(TTcpClient tTcpClient)
        {
            if (tTcpClient != null)
            {
                lock (this.m_connectedActionLock)
                {
                    TcpServerComHandler<TMessageBagHead, TMessageBag> tcpServerComHandler;
                    // The handler entry is removed before closing. If Close raises Closed,
                    // tcpClient_Closed then finds no handler and takes the low-level action path.
                    m_tcpServerHandlerDic.TryRemove(tTcpClient, out tcpServerComHandler);

                    //当tcp连接打开时将其关闭
                    if (tTcpClient.IsOpen)
                    {
                        tTcpClient.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 执行心跳包操作
        /// </summary>
        private void DoKeepAlive()
        {
            // This runs only from the constructor, so the timer starts at construction when
            // ShouldDoKeepAlive is true and is never started otherwise.
            if (this.ShouldDoKeepAlive)
            {
                Log.WriteLog("开始执行心跳包操作", LogLevel.Debug);
                this.StartKeepAliveTimer();
            }
        }

        private void StartKeepAliveTimer()
        {
            // Any previous timer is stopped and disposed first, so only the newest timer is kept
            // in the field.
            this.StopKeepAliveTimer();

            int keepAliveInterval = this.KeepAliveInterval;
            if (keepAliveInterval <= 0)
            {
                keepAliveInterval = KEEP_ALIVE_INTERVAL;
            }

            lock (this.m_keepAliveLock)
            {
                // A fresh timer is made on each start. System.Timers.Timer raises Elapsed on a
                // thread-pool thread and repeats by default, but the Elapsed handler stops it
                // first thing.
                this.m_keepAliveTimer = new System.Timers.Timer();
                this.m_keepAliveTimer.Interval = keepAliveInterval;
                this.m_keepAliveTimer.Elapsed += m_keepAliveTimer_Elapsed;
                this.m_keepAliveTimer.Start();
            }
        }

        private void m_keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped at the start of the tick and restarted in finally, so the next
            // tick comes one interval after this round of KeepAlive calls finishes.
            this.StopKeepAliveTimer();

            try
            {
                //获取所有的tcpClientComHandler
                List<TcpServerComHandler<TMessageBagHead, TMessageBag>> allTcpClientComHandler = this.SelectTcpServerComHandler<TcpServerComHandler<TMessageBagHead, TMessageBag>>(tcpClientComHandler =>
                {
                    // Accepts every handler, which gives a snapshot of all of them.
                    return true;
                });
                if (allTcpClientComHandler != null && allTcpClientComHandler.Count > 0)
                {
                    foreach (TcpServerComHandler<TMessageBagHead, TMessageBag> tcpClientComHandler in allTcpClientComHandler)
                    {
                        // An exception from one handler's KeepAlive ends this round, and the
                        // remaining handlers wait for the next tick.
                        tcpClientComHandler.KeepAlive();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("心跳包失败, 原因: {0}", ex.Message), LogLevel.Debug);
            }
            finally
            {
                this.StartKeepAliveTimer();
            }
        }

        private void StopKeepAliveTimer()
        {
            lock (this.m_keepAliveLock)
            {
                // The field is cleared before the old timer is unhooked and disposed, so code
                // under this lock never reaches a disposed timer through the field.
                var keepAliveTimer = this.m_keepAliveTimer;
                if (keepAliveTimer != null)
                {
                    this.m_keepAliveTimer = null;

                    keepAliveTimer.Elapsed -= m_keepAliveTimer_Elapsed;
                    keepAliveTimer.Stop();
                    keepAliveTimer.Dispose();
                }
            }
        }
        #endregion
    }
}
