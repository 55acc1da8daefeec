/*
 * Provides the abstract WPF Application base for a service host, holding its configuration,
 * database, server and client managers. Subclasses supply the listen port, the service type and
 * optional hooks such as BeginLogin and GetClientManager. StateStr carries a status text with
 * change notification, so UI bindings refresh whenever it is assigned. ResponseMessageBag marks an
 * outgoing bag as a response before sending it over a given communicator. Restart relaunches the
 * service's own executable once the current application raises Exit during shutdown.
 */
using System.ComponentModel;

using System.Windows;
using System.Threading;

using System.Diagnostics;

using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.Communication;
using Selnetix.YKT.Protocol;

namespace Selnetix.Service
{
    /// <summary>
    /// Subclasses must supply ListenPort and ServiceType; the other hooks have empty or default
    /// bodies.
    /// </summary>
    public abstract class BaseService : Application, INotifyPropertyChanged
    {
        public abstract int ListenPort { get; }

        public abstract ServiceType ServiceType { get; }

        public BaseService()
        {
        }        
        private void BaseService_Startup(object sender, StartupEventArgs e)
        {
            var clientManager = this.ClientManager;            
        }
        #region 1.服务对象属性
        public Semaphore CurSemaphore { get; private set; }

        public static BaseService SingleInstance { get; private set; }

        public YKTServiceConfig Config { get; set; }

 

        public DataBaseManager DataBaseManager { get; private set; }
        

        public ServerManager ServerManager { get; private set; }

        /// <summary>
        /// 客户端管理器
        /// </summary>
        public ClientManager ClientManager { get; private set; }

        /// <summary>
        /// Defaults to true; a subclass overrides it to report that it runs without a database.
        /// </summary>
        public virtual bool UseDataBase { get { return true; } }

        #endregion

        #region 2.服务状态
        private string m_StateStr;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new text equals the
        /// old one.
        /// </summary>
        public string StateStr
        {
            get { return m_StateStr; }
            set 
            { 
                m_StateStr = value;
                this.OnPropertyChanged("StateStr");
            }
        }

        #endregion

        #region 3.登录相关方法

        /// <summary>
        /// 后台客户端
        /// </summary>
        protected virtual void BeginLogin()
        { }

        /// <summary>
        /// The base returns null, so callers get a manager only from a subclass override.
        /// </summary>
        protected virtual IClientStateRecordManager GetClientManager()
        {
            return null;
        }

        #endregion

        #region 4.应用程序事件处理方法
        //应用程序执行语句
        private void ServiceApp_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            // Closes the database manager when this handler runs, before the client manager is
            // read.
            DataBaseManager.Close();
            var clientManager = this.ClientManager;
        }
        #endregion

        private void StartKeepAliveThread()
        {
        }

        #region 4应用程序线程处理方法

        private void ClientManager_ClientMessageReceived(object sender, MessageBagEventArgs<MessageBagHead, MessageBag<MessageBagHead>> e)
        {
        }

        #endregion

        #region 5.公共方法

        //传送消息包
        public void TransferMessageBag(YKTCommunication communicator, YKTMessageBag uiMessageBag, SendBagCallback sendBagCallback = null)
        {
        }
        /// <summary>
        /// Does nothing if either argument is null; otherwise it sets the head's IsResponseMsg flag
        /// first, so the peer receives the bag as a reply, and then sends it with the optional
        /// callback.
        /// </summary>
        public void ResponseMessageBag(YKTCommunication communicator, YKTMessageBag uiMessageBag, SendBagCallback sendBagCallback)
        {
            if (communicator != null && uiMessageBag != null)
            {
                uiMessageBag.Head.IsResponseMsg = true;
                communicator.SendMessageBag(uiMessageBag, sendBagCallback);
            }
        }

        #endregion

        #region 7.其他
        /// <summary>
        /// 重启服务
        /// </summary>
        public void Restart()
        {
            // Builds a start request for the executable of the assembly that defines the running
            // subclass.
            Process dnspro = new Process();

            ProcessStartInfo dnsi = new ProcessStartInfo();
            dnsi.FileName = this.GetType().Assembly.Location;
 
            dnspro.StartInfo = dnsi;
            // The new process is started from the Exit event, which Shutdown raises, so the
            // relaunch happens as this instance exits.
            this.Exit += delegate { dnspro.Start(); };

            this.Shutdown();
        }

        #endregion

        #region 8.INotifyPropertyChanged接口定义区

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this application as sender, and does nothing when no one has
        /// subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
