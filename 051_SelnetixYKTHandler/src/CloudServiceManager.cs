/*
 * A lazily created shared manager logs this program in to a cloud server as a service and falls
 * back to a service record read from the local database. It answers the server's request for table
 * data by uploading every table in turn. Login builds a communicator, hooks its Opened, Errored
 * and Closed events, raises CommunicatorCreated and starts connecting; the login message itself is
 * sent only when Opened fires. On a successful reply it stores the returned service and database
 * type, subscribes to incoming messages and raises LoginCompleted. A timer started in the
 * constructor calls KeepAlive every two minutes while a WPF Application exists.
 */
namespace Selnetix.YKT.Handler
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Timers;
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.Cloud.Comm;
    using Selnetix.Cloud.Protocol;
    using Selnetix.DataBase;
    using Selnetix.DataStructure;
    using Newtonsoft.Json;
    using Selnetix.YKT.DBManager;

    public class CloudServiceManager
    {
        private static CloudServiceManager m_Single;

        /// <summary>
        /// Created on first read; since the constructor starts the keep-alive timer, the first
        /// access to Single also starts the heartbeat cycle.
        /// </summary>
        public static CloudServiceManager Single
        {
            get
            {
                if(m_Single == null) {
                    m_Single = new CloudServiceManager();
                }

                return m_Single;
            }
        }

        /// <summary>
        /// Null until Login runs; each Login call replaces it with a new communicator.
        /// </summary>
        public CloudCommunication Communication { get; private set; }

        public YKTService m_LocalService;

        /// <summary>
        /// Prefers the service returned by a successful login and falls back to the record loaded
        /// by GetLocalYKTServiceInfo; null when neither exists.
        /// </summary>
        public YKTService Service
        {
            get
            {
                if(Communication != null && Communication.CurrentService != null) {
                    return Communication.CurrentService;
                }

                return m_LocalService;
            }
        }

        private string ServiceGuid = string.Empty;

        /// <summary>
        /// 心跳包定时器
        /// </summary>
        private Timer m_keepAliveTimer;

        /// <summary>
        /// 登录完成事件
        /// </summary>
        public event EventHandler<LoginEventArgs> LoginCompleted;

        /// <summary>
        /// 注销完成事件
        /// </summary>
        public event EventHandler<LogoutEventArgs> LogoutCompleted;

        public event EventHandler OfflineNotify;

        public event EventHandler<CommunicationEventArgs> CommunicatorCreated;

        public CloudServiceManager()
        {
            StartKeepAliveTimer();
        }

        /// <summary>
        /// Loads the first row of the YKTService table, choosing LIMIT for MySql and TOP for other
        /// databases. The callback runs in both branches, but an empty table leaves m_LocalService
        /// as it was.
        /// </summary>
        public void GetLocalYKTServiceInfo(Action callback)
        {
            string sql = string.Empty;

            if(DBServiceHelper.CurrentDBType == DataBaseType.MySql)
                sql = "select * from YKTService limit 1";
            else
                sql = "select top 1 * from YKTService";

            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) => {
                if(dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0) {
                    var yktObj = new YKTService();
                    yktObj.FillObject(dataTable.Rows[0], (isOK, errorStr) => {
                        m_LocalService = yktObj;
                        callback();
                    });
                } else {
                    callback();
                }
            }, false);           
        }

        /// <summary>
        /// Deletes every row of YKTService; the callback runs only when no exception is reported,
        /// so on failure the caller is never called back.
        /// </summary>
        public void ClearLocalYKTServiceInfo(Action callback)
        {
            DBHandler.Single.DBService.ExcuteSqlNonQuery("delete from YKTService", (isOK, exception) => {
                if(exception == null) {
                    callback();
                }
            }, false);           
        }
 
        /// <summary>
        /// 登录服务器
        /// </summary>
        /// <param name="serverIPAddr">服务器地址</param>
        /// <param name="port">端口</param>
        /// <param name="serviceGuid">服务标识</param>
        /// <param name="loginType">登录类型</param>
        public void Login(string serverIPAddr, int port, string serviceGuid, CloudLoginType loginType)
        {
            // The service identifier is used both as the ServerInfo's first argument and as the
            // user name; maxCommunicator_Opened later passes ServerInfo.ServerName to LoginCore as
            // the identifier to send.
            ServiceGuid = serviceGuid;

            CloudCommunication communicator = NewCommunicator(new ServerInfo(serviceGuid, serverIPAddr, port));

            communicator.UserName = serviceGuid;
            communicator.LoginType = loginType;

            // Assigned before the connection starts, so LoginCore, which works through
            // Communication, talks to this communicator once it opens.
            this.Communication = communicator;

            AttachCommunicatorEvent(communicator);
            // Raised before BeginConnect so subscribers can use the communicator before any
            // connection traffic.
            OnCommunicatorCreated(new CommunicationEventArgs(communicator));

            communicator.BeginConnect(null);
        }

        /// <summary>
        /// Sends message 0x00000001 carrying only the identifier. The reply handler raises
        /// LoginCompleted on failure as well, with CurrentService left null, so subscribers must
        /// check ResultCode. On success the reply carries the service at MessageData[0] and the
        /// database type at MessageData[1].
        /// </summary>
        protected void LoginCore(string serviceGuid, CloudLoginType loginType)
        {         
            var msgSend = new CloudMessageBag(CloudMessageID.Cloud_0x00000001);

            msgSend.MessageData.Add(serviceGuid);

            Communication.SendMessageBag(msgSend, 
                (maxCommunicator, msgRnd, msgRst) => {
                    LoginEventArgs eventArgs = null;
                    eventArgs = new LoginEventArgs(serviceGuid, null, msgRnd.Head.ResultCode, maxCommunicator);

                    if(msgRnd.Head.ResultCode.IsOK()) {
                        Communication.State = CommunicationState.UnInitDataLoad;

                        Communication.CurrentService = (YKTService)msgRnd.MessageData[0];

                        // Removing before adding keeps exactly one subscription when the same
                        // communicator logs in again after reconnecting.
                        Communication.MessageBagReceived -= Communication_MessageBagReceived;
                        Communication.MessageBagReceived += Communication_MessageBagReceived;

                        eventArgs.CurrentService = Communication.CurrentService;
                        // The boxed value is unboxed as int before the enum conversion, so the
                        // reply must carry an int in this slot.
                        eventArgs.DBType = (DataBaseType)(int)msgRnd.MessageData[1];
                    }

                    OnLoginCompleted(eventArgs);
                }, 100000);
        }

        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="serverName">服务器名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        public void Logout(string serverName, string userName, string password)
        {
            LogoutCore(serverName, userName, password);
        }

        /// <summary>
        /// 处理注销登录的请求
        /// </summary>
        /// <param name="serverName">服务器名</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        protected void LogoutCore(string serverName, string userName, string password)
        {
            // Does nothing while the connection is still open or when no communicator exists; only
            // a closed communicator gets an OK LogoutCompleted, raised before its events are
            // detached.
            if(Communication != null) {
                if(Communication.IsOpen) {
                    return;
                } else {
                    LogoutEventArgs eventArgs = new LogoutEventArgs(Communication.ServerInfo.ServerName, Communication.UserName, CloudResultCode.OK, Communication);
                    OnLogoutCompleted(eventArgs);
                    DetachCommunicatorEvent(Communication);
                }            
            }
        }        

        /// <summary>
        /// 绑到底层通讯对象的事件
        /// </summary>
        /// <param name="maxCommunicator">底层通讯对象</param>
        protected void AttachCommunicatorEvent(CloudCommunication maxCommunicator)
        {
            // Detaching first means calling this twice on the same communicator still leaves a
            // single handler of each kind.
            DetachCommunicatorEvent(maxCommunicator);

            if(maxCommunicator != null) {
                maxCommunicator.Opened += maxCommunicator_Opened;
                maxCommunicator.Errored += maxCommunicator_Errored;
                maxCommunicator.Closed += maxCommunicator_Closed;              
            }
        }

        /// <summary>
        /// Only a manual close detaches the handlers; otherwise they stay attached, so a later
        /// Opened from the same communicator runs LoginCore again. OfflineNotify is raised in both
        /// cases.
        /// </summary>
        private void maxCommunicator_Closed(object sender, EventArgs e)
        {
            var maxCommunicator = sender as CloudCommunication;
            if(maxCommunicator != null && maxCommunicator.IsManualClose) {
                DetachCommunicatorEvent(Communication);
            }

            OnOfflineNotify();
        }

        private void maxCommunicator_Errored(object sender, CommunicationErrorEventArgs e)
        {
        }

        /// <summary>
        /// Opening the connection is what triggers the login request.
        /// </summary>
        private void maxCommunicator_Opened(object sender, EventArgs e)
        {
            var maxCommunicator = sender as CloudCommunication;
            if(maxCommunicator != null && maxCommunicator.ServerInfo != null) {
                LoginCore(maxCommunicator.ServerInfo.ServerName, maxCommunicator.LoginType);
            }
        }

        /// <summary>
        /// 解除底层通讯对象的事件
        /// </summary>
        /// <param name="maxCommunicator">底层通讯对象</param>
        protected void DetachCommunicatorEvent(CloudCommunication maxCommunicator)
        {
            // Removing a handler that was never added has no effect in C#, so this is safe to call
            // on a fresh communicator.
            if(maxCommunicator != null) {
                maxCommunicator.Opened -= maxCommunicator_Opened;
                maxCommunicator.Errored -= maxCommunicator_Errored;
                maxCommunicator.Closed -= maxCommunicator_Closed;
            }
        }

        /// <summary>
        /// 生成一个新底层通讯对象
        /// </summary>
        /// <param name="serverInfo">服务端信息</param>
        /// <returns>新底层通讯对象</returns>
        protected CloudCommunication NewCommunicator(ServerInfo serverInfo)
        {
            var communicator = new CloudCommunication(serverInfo);

            return communicator;
        }

        
        /// <summary>
        /// 消息数据被接收时的响应函数
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            // Only message 0x00000017 is handled; every other message ID is ignored here. The
            // response 0x00010017 echoes the request's OrderID and starts as OK.
            if(e.MessageBag != null) {
                var msgID = e.MessageBag.Head.MsgID;

                switch(msgID) {
                    case CloudMessageID.Cloud_0x00000017: {
                            var messageBag = new CloudMessageBag(CloudMessageID.Cloud_0x00010017);

                            messageBag.Head.ResultCode = CloudResultCode.OK;
                            messageBag.Head.OrderID = e.MessageBag.Head.OrderID;
                            messageBag.IsResponseMsg = true;

                            var tables = new List<TableType>();

                            // One entry per TableType value, so adding an enum member adds a table
                            // to the upload.
                            foreach(var tableType in Enum.GetValues(typeof(TableType))) {
                                tables.Add((TableType)tableType);
                            }

                            // Tables are processed one at a time, and the next starts only after
                            // nextAction is called. For tables A, B and C: if A succeeds and B
                            // fails, a DBError response is sent and C is never queried. If all
                            // three succeed, the completion action sends OK.
                            CommFunction.AsynForeachList(tables, (tableName, nextAction) => {
                                GetTableByTableName(tableName, resultCode => {
                                    if(resultCode.IsOK()) {
                                        nextAction();

                                    } else {
                                        messageBag.Head.ResultCode = CloudResultCode.DBError;
                                        Communication.SendResponseMessageBag(messageBag, e.MessageBag.Head.OrderID);
                                    }
                                });
                            }, () => {
                                Communication.SendResponseMessageBag(messageBag, e.MessageBag.Head.OrderID);
                            });

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reports DBError when the database is not open or the query yields no table;
        /// otherwise it passes on the result code of the upload reply.
        /// </summary>
        private void GetTableByTableName(TableType tableType, Action<CloudResultCode> resultAction)
        {
            if(DBHandler.Single.DBService != null && DBHandler.Single.DBService.IsOpened) {
                // The table name comes from the enum member's name, so each TableType name must
                // match a real table.
                string sql = string.Format("select * from {0}", tableType.ToString());

                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) => {
                    if(dataTable != null) {
                        // Naming the DataTable tells the upload which table the rows belong to.
                        dataTable.TableName = tableType.ToString();

                        CloudCmdHelper.Excute(22, (resultCode, resultBag) => {
                            if(resultBag != null) {
                                resultAction(resultBag.Head.ResultCode);
                            } else {
                                // A missing reply bag is also reported as DBError.
                                resultAction(CloudResultCode.DBError);
                            }
                        }, dataTable);

                    } else {
                        resultAction(CloudResultCode.DBError);
                    }
                }, false);
            } else {
                resultAction(CloudResultCode.DBError);
            }
        }

        public void KeepAlive(CloudCommunication maxCommunicator)
        {
        }

        /// <summary>
        /// 启动连接服务器确认时钟
        /// </summary>
        private void StartKeepAliveTimer()
        {
            // Stopping first guarantees only one timer is ever armed.
            StopKeepAliveTimer();

            m_keepAliveTimer = new Timer();
            // 120000 ms is two minutes between heartbeats.
            m_keepAliveTimer.Interval = 120000;  // 1000只有1秒 
            m_keepAliveTimer.Elapsed += m_keepAliveTimer_Elapsed;
            m_keepAliveTimer.Start();
        }

        /// <summary>
        /// 定时发送心跳
        /// </summary>       
        private void m_keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the duration of the heartbeat and rebuilt in finally. Ticks
            // therefore never overlap, and an exception is logged as a warning without ending the
            // cycle.
            StopKeepAliveTimer();

            try {
                // Skipped when no WPF Application object exists.
                if(Application.Current != null) {
                    KeepAlive(Communication);
                }

            } catch(Exception exp) {
                Log.WriteLog(string.Format("心跳包失败, 原因: {0}", exp.Message), LogLevel.Warn);

            } finally {
                StartKeepAliveTimer();
            }
        }

        /// <summary>
        /// 停止连接服务器确认时钟
        /// </summary>
        private void StopKeepAliveTimer()
        {
            // The field is cleared and the handler removed before stopping, so the replaced timer
            // no longer calls back into this manager.
            var oldMaxTimer = m_keepAliveTimer;

            if(oldMaxTimer != null) {
                m_keepAliveTimer = null;
                oldMaxTimer.Elapsed -= m_keepAliveTimer_Elapsed;
                oldMaxTimer.Stop();
            }
        }

        /// <summary>
        /// 触发登录完成事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected void OnLoginCompleted(LoginEventArgs e)
        {
            if(LoginCompleted != null) {
                LoginCompleted(this, e);
            }
        }

        /// <summary>
        /// 触发下线通知事件
        /// </summary>
        protected void OnOfflineNotify()
        {
            if(OfflineNotify != null) {
                OfflineNotify(this, new EventArgs());
            }
        }

        /// <summary>
        /// 触发注销完成事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected void OnLogoutCompleted(LogoutEventArgs e)
        {
            if(LogoutCompleted != null) {
                LogoutCompleted(this, e);
            }
        }

        /// <summary>
        /// 底层通讯对话被创建时响应的函数
        /// </summary>
        /// <param name="e">事件参数</param>
        private void OnCommunicatorCreated(CommunicationEventArgs e)
        {
            // Raised synchronously from Login, before BeginConnect.
            if(CommunicatorCreated != null) {
                CommunicatorCreated(this, e);
            }
        }
    }
}
