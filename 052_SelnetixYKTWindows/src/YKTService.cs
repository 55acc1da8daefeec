/*
 * Login and logout for one server connection, exposed to the UI as events. Login builds a
 * YKTCommunication, hooks its events and starts connecting. When the connection opens, the Opened
 * handler sends the login request with the stored credentials. The reply fills in the operator,
 * database type and login time before LoginCompleted fires, and a failed login closes the
 * connection after its handlers run. Every close raises OfflineNotify, and the constructor routes
 * the communication layer's asynchronous callbacks onto the WPF dispatcher so they reach the UI
 * thread.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.CustomControl;
    using Selnetix.MelnoNex.Protocol;
    using Selnetix.DataBase;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;
    using System.Windows.Threading;

    /// <summary>
    /// Base event data carrying the communicator an event is about.
    /// </summary>
    public class CommunicationEventArgs : EventArgs
    {
        public CommunicationEventArgs(YKTCommunication communicator)
        {
            this.Communicator = communicator;
        }

        public YKTCommunication Communicator { get; private set; }
    }

    public class LoginEventArgs : CommunicationEventArgs
    {
        /// <summary>
        /// The communicator is stored in the base as Communicator. CurrentOperator and DBType are
        /// left unset here and are filled in by LoginCore only when the login succeeds.
        /// </summary>
        public LoginEventArgs(string serverName, Operator currentOperator, YKTResultCode maxResultCode, YKTCommunication maxCommunicator) : base(maxCommunicator)
        {
            this.ServerName = serverName;
            this.CurrentOperator = currentOperator;
            this.ResultCode = maxResultCode;
        }

        public DataBaseType DBType { get; set; }

        public Operator CurrentOperator { get; set; }

        public string ServerName { get; private set; }

        public YKTResultCode ResultCode { get; set; }
    }

    public class LogoutEventArgs : CommunicationEventArgs
    {
        public LogoutEventArgs(string serverName, string userName, YKTResultCode maxResultCode, YKTCommunication maxCommunicator) : base(maxCommunicator)
        {
            this.ServerName = serverName;
            this.UserName = userName;
            this.ResultCode = maxResultCode;
        }

        public string ServerName { get; private set; }

        public YKTResultCode ResultCode { get; set; }

        public string UserName { get; private set; }
    }

    /// <summary>
    /// Same shape as CommunicationEventArgs but for a DHCommunication, and not derived from it.
    /// </summary>
    public class CommunicationEventArgsV2 : EventArgs
    {
        public CommunicationEventArgsV2(DHCommunication communicator)
        {
            this.Communicator = communicator;
        }

        public DHCommunication Communicator { get; private set; }
    }

    public class YKTServiceManager
    {
        /// <summary>
        /// Holds at most one timer, because StartKeepAliveTimer stops the previous one before
        /// creating the next.
        /// </summary>
        private System.Timers.Timer m_keepAliveTimer;

        public YKTServiceManager()
        {
            // These hooks are static on YKTCommunication, so every manager shares them and the
            // last one constructed sets them. Callbacks are queued with BeginInvoke at Background
            // priority, which runs after input and rendering work. With no current Application, as
            // during shutdown, the call is dropped.
            YKTCommunication.AsyncProcessCommMethod = delegate (Delegate method, object[] args) {
                var app = System.Windows.Application.Current;
                if (app != null)
                {
                    app.Dispatcher.BeginInvoke(method, DispatcherPriority.Background, args);
                }
            };
            YKTCommunication.DoEventsCallback = new Action(BaseWindow.DoEvents);
        }

        /// <summary>
        /// Each Login call replaces it and logout does not clear it, so after LogoutCore it still
        /// points to the last communicator.
        /// </summary>
        public YKTCommunication Communication { get; private set; }
        
        protected void AttachCommunicatorEvent(YKTCommunication yktCommunicator)
        {
            // Detaching first keeps a repeated attach from subscribing each handler twice.
            // Removing a handler that was never added has no effect.
            this.DetachCommunicatorEvent(yktCommunicator);
            if (yktCommunicator != null)
            {
                yktCommunicator.Opened += new EventHandler<EventArgs>(this.yktCommunicator_Opened);
                yktCommunicator.Errored += new EventHandler<Selnetix.YKT.Protocol.CommunicationErrorEventArgs>(this.yktCommunicator_Errored);
                yktCommunicator.Closed += new EventHandler<EventArgs>(this.yktCommunicator_Closed);
                yktCommunicator.BeginConnectHandler += new EventHandler(this.yktCommunicator_BeginConnectHandler);
            }
        }

        private void yktCommunicator_Closed(object sender, EventArgs e)
        {
            YKTCommunication yKTCommunication = sender as YKTCommunication;
            // Handlers are detached only on a manual close. After any other close they stay
            // attached, so a later Opened from this communicator would send the login again.
            if ((yKTCommunication != null) && yKTCommunication.IsManualClose)
            {
                this.DetachCommunicatorEvent(this.Communication);
            }
            // OfflineNotify is raised on every close, manual or not.
            this.OnOfflineNotify();
        }

        private void yktCommunicator_Errored(object sender, Selnetix.YKT.Protocol.CommunicationErrorEventArgs e)
        {
        }

        private void yktCommunicator_Opened(object sender, EventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            if ((comm != null) && (comm.ServerInfo != null))
            {
                // The credentials come from the communicator itself, set in Login before
                // BeginConnect. A null ServerInfo means no login is sent.
                this.LoginCore(comm.ServerInfo.ServerName, comm.UserName, comm.Password, comm.LoginType);
            }
        }

        private void yktCommunicator_BeginConnectHandler(object sender, EventArgs e)
        {
            if ((sender != null) && (sender is YKTCommunication))
            {
                // The communicator, not this manager, becomes the sender of the forwarded event.
                this.OnBeginConnectHandler(sender as YKTCommunication);
            }
        }

        protected void DetachCommunicatorEvent(YKTCommunication yktCommunicator)
        {
            if (yktCommunicator != null)
            {
                yktCommunicator.Opened -= new EventHandler<EventArgs>(this.yktCommunicator_Opened);
                yktCommunicator.Errored -= new EventHandler<Selnetix.YKT.Protocol.CommunicationErrorEventArgs>(this.yktCommunicator_Errored);
                yktCommunicator.Closed -= new EventHandler<EventArgs>(this.yktCommunicator_Closed);
                yktCommunicator.BeginConnectHandler -= new EventHandler(this.yktCommunicator_BeginConnectHandler);
            }
        }

        /// <summary>
        /// Creates the communicator without attaching any handlers; Login does that afterwards.
        /// </summary>
        protected YKTCommunication NewCommunicator(Selnetix.Communication.ServerInfo serverInfo)
        {
            YKTCommunication yktCommunicator = new YKTCommunication(serverInfo);
            return yktCommunicator;
        }

        public void KeepAlive(YKTCommunication yktCommunicator)
        {
        }

        public void Login(string serverIPAddr, int port, string userName, string serviceName, string password, YKTLoginType loginType)
        {
            // ServerInfo takes the service name first, then the address and port. UserName,
            // Password and LoginType must be set before BeginConnect, because the Opened handler
            // reads them from the communicator.
            YKTCommunication yktCommunicator = this.NewCommunicator(new Selnetix.Communication.ServerInfo(serviceName, serverIPAddr, port));
            yktCommunicator.UserName = userName;
            yktCommunicator.Password = password;
            yktCommunicator.LoginType = loginType;
            // Communication is assigned before connecting because LoginCore sends through this
            // property, not through the event's sender. CommunicatorCreated fires before
            // BeginConnect so subscribers can hook the new communicator first.
            this.Communication = yktCommunicator;
            this.AttachCommunicatorEvent(yktCommunicator);
            this.OnCommunicatorCreated(new CommunicationEventArgs(yktCommunicator));
            yktCommunicator.BeginConnect(null);
        }

        protected void LoginCore(string serverName, string userName, string password, YKTLoginType loginType)
        {
            YKTMessageBag bag = new YKTMessageBag(1);
            bag.MessageData.Add(userName);
            bag.MessageData.Add(password);
            bag.MessageData.Add(loginType);
            // Message 1 carries userName, password and loginType in that order. In the reply the
            // callback reads, MessageData holds the operator at index 1, the database type as an
            // int at index 2 and, optionally, the login time at index 3.
            this.Communication.SendMessageBag(1, new List<object> { userName, password, loginType }, delegate (YKTCommunication comm, YKTMessageBag msgRnd, YKTMessageBag msgRst) {
                LoginEventArgs e = null;
                e = new LoginEventArgs(comm.ServerInfo.ServerName, null, msgRnd.Head.ResultCode, comm);
                if (YKTResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                {
                    this.Communication.State = Selnetix.YKT.Protocol.CommunicationState.Logined;
                    this.Communication.CurrentOperator = (Operator)msgRnd.MessageData[1];
                    e.CurrentOperator = this.Communication.CurrentOperator;
                    e.DBType = (DataBaseType)((int)msgRnd.MessageData[2]);
                    // Example: a reply with 3 items has no index 3, so LoginTime falls back to the
                    // local DateTime.Now. With 4 items, the time at index 3 is used.
                    if (msgRnd.MessageData.Count > 3)
                    {
                        this.Communication.LoginTime = (DateTime)msgRnd.MessageData[3];
                    }
                    else
                    {
                        this.Communication.LoginTime = DateTime.Now;
                    }
                }
                // LoginCompleted fires for success and failure alike. On failure e.CurrentOperator
                // stays null and DBType keeps its default, and the connection is closed only after
                // the handlers have seen the result.
                this.OnLoginCompleted(e);
                if (!YKTResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                {
                    comm.Close();
                }
            });
        }
        
        private void m_keepAliveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. Stopping first keeps a
            // slow KeepAlive from overlapping the next tick, and the finally block starts a fresh
            // timer even after a failure, so ticks keep coming.
            this.StopKeepAliveTimer();
            try
            {
                try
                {
                    if (System.Windows.Application.Current != null)
                    {
                        this.KeepAlive(this.Communication);
                    }
                }
                catch (Exception exception)
                {
                    // The failure is logged at Error level with the exception message, and the
                    // timer still restarts.
                    Selnetix.Comm.Log.WriteLog(string.Format("心跳包失败, 原因: {0}", exception.Message), Selnetix.Comm.LogLevel.Error);
                }
            }
            finally
            {
                this.StartKeepAliveTimer();
            }
        }

        public void Logout(string serverName, string userName, string password)
        {
            this.LogoutCore(serverName, userName, password);
        }

        protected void LogoutCore(string serverName, string userName, string password)
        {
            if (this.Communication != null)
            {
                // An open connection is closed first; the logout event is then raised and the
                // handlers are detached.
                if (this.Communication.IsOpen)
                {
                    this.Communication.Close();
                }
                // The reported result code is OK whether or not a connection was open.
                LogoutEventArgs e = new LogoutEventArgs(this.Communication.ServerInfo.ServerName, this.Communication.UserName, YKTResultCode.OK, this.Communication);
                this.OnLogoutCompleted(e);
                // If the Closed handler already detached during this close, detaching again
                // changes nothing.
                this.DetachCommunicatorEvent(this.Communication);
            }
        }

        private void StartKeepAliveTimer()
        {
            this.StopKeepAliveTimer();
            this.m_keepAliveTimer = new System.Timers.Timer();
            // 120000 ms puts two minutes between ticks.
            this.m_keepAliveTimer.Interval = 120000;
            this.m_keepAliveTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_keepAliveTimer_Elapsed);
            this.m_keepAliveTimer.Start();
        }

        private void StopKeepAliveTimer()
        {
            // The field is copied to a local and cleared before the old timer is unhooked and
            // stopped, so a second call finds null and does nothing.
            System.Timers.Timer m_keepAliveTimer = this.m_keepAliveTimer;
            if (m_keepAliveTimer != null)
            {
                this.m_keepAliveTimer = null;
                m_keepAliveTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.m_keepAliveTimer_Elapsed);
                m_keepAliveTimer.Stop();
            }
        }

        public event EventHandler<LoginEventArgs> LoginCompleted;

        public event EventHandler<LogoutEventArgs> LogoutCompleted;
        
        public event EventHandler OfflineNotify;

        public event EventHandler BeginConnectHandler;

        /// <summary>
        /// Raisers call subscribers synchronously on the calling thread; with no subscribers they
        /// do nothing.
        /// </summary>
        protected void OnLoginCompleted(LoginEventArgs e)
        {
            if (this.LoginCompleted != null)
            {
                this.LoginCompleted(this, e);
            }
        }

        protected void OnOfflineNotify()
        {
            if (this.OfflineNotify != null)
            {
                this.OfflineNotify(this, new EventArgs());
            }
        }

        protected void OnLogoutCompleted(LogoutEventArgs e)
        {
            if (this.LogoutCompleted != null)
            {
                this.LogoutCompleted(this, e);
            }
        }

        public event EventHandler<CommunicationEventArgs> CommunicatorCreated;

        private void OnCommunicatorCreated(CommunicationEventArgs e)
        {
            if (this.CommunicatorCreated != null)
            {
                this.CommunicatorCreated(this, e);
            }
        }
        
        private void OnBeginConnectHandler(YKTCommunication comm)
        {
            if (this.BeginConnectHandler != null)
            {
                // The event args are null here, so subscribers must not read them.
                this.BeginConnectHandler(comm, null);
            }
        }
    }
}
