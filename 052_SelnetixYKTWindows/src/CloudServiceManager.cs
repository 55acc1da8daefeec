/*
 * Manages one cloud connection's lifecycle and reports its outcomes as events: Login builds a
 * CloudCommunication, stores it in Communication, hooks its events and starts an asynchronous
 * connect. When the connection opens, the Opened handler sends the login request, and
 * LoginCallBack raises LoginCompleted. A close raises OfflineNotify, and Logout closes the
 * connection and raises LogoutCompleted. The constructor also sets two static hooks on
 * CloudCommunication that route its callbacks to the WPF UI thread, and starts a two-minute timer
 * that keeps re-arming itself.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Communication;
using Selnetix.DataStructure;
using System.Timers;
using Selnetix.Comm;
using System.Windows;


namespace Selnetix.YKT.Windows
{
    public class CloudServiceManager
    {
        private Timer m_keepAliveTimer;

        public CloudCommunication Communication
        {
            get;
            private set;
        }

        public CloudServiceManager()
        {
            // Static hook, so it applies to every CloudCommunication in the process: callbacks are
            // queued on the WPF dispatcher at Background priority. With no running Application
            // they are dropped without being invoked.
            CloudCommunication.AsyncProcessCommMethod = new Selnetix.Cloud.Protocol.AsyncProcessCommCallBack(delegate(Delegate method, object[] args)
            {
                Application currentApp = Application.Current;
                if (currentApp != null)
                {
                    currentApp.Dispatcher.BeginInvoke(method, System.Windows.Threading.DispatcherPriority.Background, args);
                }
            });

            CloudCommunication.DoEventsCallback = new Action(Selnetix.CustomControl.BaseWindow.DoEvents);

            // 2 * 60 * 1000 = 120000 ms, so the first tick comes two minutes after construction.
            this.StartKeepAliveTimer();
        }

        /// <summary>
        /// The communicator is stored and hooked before BeginConnect, so an Opened raised by the
        /// connect finds the credentials set here and this manager subscribed. Each call replaces
        /// Communication without closing or detaching the previous one.
        /// </summary>
        public void Login(string serverIPAddr, int port, string userName, string serviceName, string password, CloudLoginType loginType = CloudLoginType.LK)
        {
            CloudCommunication maxCommunicator = this.NewCommunicator(new ServerInfo(serviceName, serverIPAddr, port));
            maxCommunicator.UserName = userName;
            maxCommunicator.Password = password;
            maxCommunicator.LoginType = loginType;
            this.Communication = maxCommunicator;
            AttachCommunicatorEvent(maxCommunicator);

            OnCommunicatorCreated(new CommunicationEventArgsLK(maxCommunicator));
            maxCommunicator.BeginConnect();
        }

        protected void LoginCore(string serverName, string userName, string password, CloudLoginType loginType)
        {
            // Sends user name, password and login type in that order under message code 327681.
            // The reply is routed to LoginCallBack. The serverName parameter is not used.
            Communication.SendMessageBag(327681, new List<object>() { userName, password, loginType }, LoginCallBack);
        }

        private void LoginCallBack(CloudCommunication comm, CloudMessageBag msgRnd, CloudMessageBag msgRst)
        {
            LoginEventArgsLK ex = null;
            // The event args are built for every outcome, so LoginCompleted fires on failure too,
            // carrying the result code with no operator or database type.
            ex = new LoginEventArgsLK(comm.ServerInfo.ServerName, null, msgRnd.Head.ResultCode, comm);
            if (CloudResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
            {
                Communication.State = CommunicationState.UnInitDataLoad;
                // On success the reply's MessageData is read positionally: index 1 holds the
                // Operator and index 2 an int cast to the database type. The `as` cast leaves the
                // operator null if index 1 holds another type.
                Communication.CurrentOperator = msgRnd.MessageData[1] as Operator;
                ex.CurrentOperator = Communication.CurrentOperator;
                ex.DBType = (DataBase.DataBaseType)(int)msgRnd.MessageData[2];
            }

            this.OnLoginCompleted(ex);
            // The comm is closed only after LoginCompleted subscribers have run, so they can still
            // read it on failure.
            if (!CloudResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
            {
                comm.Close();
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
                // Close runs while the handlers are still attached, so any Closed it raises
                // synchronously still reaches maxCommunicator_Closed. LogoutCompleted always
                // reports OK. Communication keeps pointing at the closed communicator.
                if (this.Communication.IsOpen) this.Communication.Close();
                LogoutEventArgsLK e = new LogoutEventArgsLK(this.Communication.ServerInfo.ServerName, this.Communication.UserName, CloudResultCode.OK, this.Communication);
                this.OnLogoutCompleted(e);
                DetachCommunicatorEvent(this.Communication);
            }
        }

        protected void AttachCommunicatorEvent(CloudCommunication maxCommunicator)
        {
            // Detaching first means repeated calls on the same communicator leave a single
            // subscription to each event, for standard delegate-backed events.
            this.DetachCommunicatorEvent(maxCommunicator);

            if (maxCommunicator != null)
            {
                maxCommunicator.Opened += new EventHandler<EventArgs>(this.maxCommunicator_Opened);
                maxCommunicator.Errored += new EventHandler<CommunicationErrorEventArgs>(this.maxCommunicator_Errored);
                maxCommunicator.Closed += new EventHandler<EventArgs>(this.maxCommunicator_Closed);
            }
        }

        void maxCommunicator_Closed(object sender, EventArgs e)
        {
            CloudCommunication comm = sender as CloudCommunication;
            // Handlers are removed only for a manual close. OfflineNotify is raised on every close
            // either way.
            if (comm != null && comm.IsManualClose)
            {
                this.DetachCommunicatorEvent(comm);
            }
            OnOfflineNotify();
        }

        void maxCommunicator_Errored(object sender, CommunicationErrorEventArgs e)
        {

        }

        void maxCommunicator_Opened(object sender, EventArgs e)
        {
            CloudCommunication comm = sender as CloudCommunication;
            // Opening triggers the login exchange, using the credentials that Login stored on the
            // communicator.
            if (comm != null && comm.ServerInfo != null)
            {
                this.LoginCore(comm.ServerInfo.ServerName, comm.UserName, comm.Password, comm.LoginType);
            }
        }

        protected void DetachCommunicatorEvent(CloudCommunication maxCommunicator)
        {
            if (maxCommunicator != null)
            {
                maxCommunicator.Opened -= new EventHandler<EventArgs>(this.maxCommunicator_Opened);
                maxCommunicator.Errored -= new EventHandler<CommunicationErrorEventArgs>(this.maxCommunicator_Errored);
                maxCommunicator.Closed -= new EventHandler<EventArgs>(this.maxCommunicator_Closed);
            }
        }

        protected CloudCommunication NewCommunicator(ServerInfo serverInfo)
        {
            CloudCommunication maxCommunicator = new CloudCommunication(serverInfo);
            return maxCommunicator;
        }

        public void KeepAlive(CloudCommunication maxCommunicator)
        {

        }

        private void StartKeepAliveTimer()
        {
            // Each start discards the previous timer and creates a new one, so at most one timer
            // is held in m_keepAliveTimer.
            this.StopKeepAliveTimer();
            this.m_keepAliveTimer = new Timer();
            this.m_keepAliveTimer.Interval = 2 * 60 * 1000;
            this.m_keepAliveTimer.Elapsed += new ElapsedEventHandler(m_keepAliveTimer_Elapsed);
            this.m_keepAliveTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped before the work and re-created in
        /// finally, so ticks never overlap and a thrown exception is only logged and does not end
        /// the cycle.
        /// </summary>
        private void m_keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.StopKeepAliveTimer();

            try
            {
                if (Application.Current != null)
                {
                    // Passes whatever Communication currently holds, which is null before the
                    // first Login.
                    KeepAlive(this.Communication);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("心跳包失败, 原因: " + ex.Message, LogLevel.Error);
            }
            finally
            {
                this.StartKeepAliveTimer();
            }
        }

        private void StopKeepAliveTimer()
        {
            // The field is cleared before unhooking and stopping, so a later start always builds a
            // fresh timer.
            Timer timer = this.m_keepAliveTimer;
            if (timer != null)
            {
                this.m_keepAliveTimer = null;
                timer.Elapsed -= new ElapsedEventHandler(m_keepAliveTimer_Elapsed);
                timer.Stop();
            }
        }

        #region event
        public event EventHandler<LoginEventArgsLK> LoginCompleted;
        public event EventHandler<LogoutEventArgsLK> LogoutCompleted;

        public event EventHandler OfflineNotify;

        protected void OnLoginCompleted(LoginEventArgsLK e)
        {
            // Raised on the thread that calls it. For LoginCompleted that is the callback thread
            // chosen by AsyncProcessCommMethod.
            if (LoginCompleted != null)
                LoginCompleted(this, e);
        }

        protected void OnOfflineNotify()
        {
            if (OfflineNotify != null)
                OfflineNotify(this, new EventArgs());
        }
        protected void OnLogoutCompleted(LogoutEventArgsLK e)
        {
            if (LogoutCompleted != null)
                LogoutCompleted(this, e);
        }

        public event EventHandler<CommunicationEventArgsLK> CommunicatorCreated;

        private void OnCommunicatorCreated(CommunicationEventArgsLK e)
        {
            if (CommunicatorCreated != null) CommunicatorCreated(this, e);
        }

        #endregion
    }
}
