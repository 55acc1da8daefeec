/*
 * Wraps one client connection, logs its open, close and error events, and dispatches each received
 * message bag to the processor registered for its message ID, filling an operator log entry along
 * the way. Derived classes register processors in RegisterMsgHandler, which runs through Init from
 * the private constructor, before the connection is stored or its events are hooked. Dispose
 * unhooks handlers, closes the connection and clears the reference.
 */
using System;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Handler.MessageBagProcessor;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;

namespace Selnetix.YKT.Handler
{
    public class CommunicationHandler
    {
        /// <summary>
        /// 通讯对象
        /// </summary>
        public YKTCommunication Communicator { get; private set; }

        /// <summary>
        /// 消息包处理器
        /// </summary>
        private Dictionary<int, BaseMessageBagProcessor> m_messageBagProcessorWithLogList =
                new Dictionary<int, BaseMessageBagProcessor>();

        /// <summary>
        /// The chained private constructor runs first, so registration ends before any bag can be
        /// dispatched; a null connection is accepted and hooks no events.
        /// </summary>
        protected CommunicationHandler(YKTCommunication comm)
            : this()
        {
            Communicator = comm;
            if (Communicator != null)
            {
                Communicator.MessageBagReceived += new EventHandler<Selnetix.Communication.MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communicator_MessageBagReceived);
                Communicator.Opened += new EventHandler<EventArgs>(Communicator_Opened);
                Communicator.Closed += new EventHandler<EventArgs>(Communicator_Closed);
                Communicator.Errored += new EventHandler<CommunicationErrorEventArgs>(Communicator_Errored);
            }
        }

        #region 事件
        /// <summary>
        /// 通讯出错
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Communicator_Errored(object sender, CommunicationErrorEventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            // The event handlers only write log lines and change no state; connections without
            // ServerInfo are not logged.
            if (comm.ServerInfo != null)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("V1连接(IP:{0})发生了错误, ErrorSrc: {1}, ErrorCode: {2}",
                    comm.ServerInfo.ServerAddress, e.ErrorSrc, e.ErrorCode), LogLevel.Info);
            }
        }

        /// <summary>
        /// 连接关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Communicator_Closed(object sender, EventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            // A close marked as manual is not logged, so only disconnects not made by
            // IsManualClose calls reach the log.
            if (comm.ServerInfo != null && comm.IsManualClose == false)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("V1连接(IP:{0})己断开", comm.ServerInfo.ServerAddress), LogLevel.Info);
            }
        }

        /// <summary>
        /// 连接打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Communicator_Opened(object sender, EventArgs e)
        {
            YKTCommunication comm = sender as YKTCommunication;
            if (comm.ServerInfo != null)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("V1连接(IP:{0})己打开", comm.ServerInfo.ServerAddress), LogLevel.Info);
            }
        }
        #endregion

        #region 构造函数
        private CommunicationHandler() 
        {
            Init();
        }

        protected virtual void Init()
        {
            RegisterMsgHandler();
        }
        #endregion

        #region 资源释放
        public void Dispose()
        {
            DisopeCore();
        }

        protected virtual void DisopeCore()
        {
            if (Communicator != null)
            {
                // Handlers are detached before Close, so this close is not reported through
                // Communicator_Closed.
                Communicator.MessageBagReceived -= new EventHandler<Selnetix.Communication.MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communicator_MessageBagReceived);
                Communicator.Opened -= new EventHandler<EventArgs>(Communicator_Opened);
                Communicator.Closed -= new EventHandler<EventArgs>(Communicator_Closed);
                Communicator.Close();
                // Clearing the reference makes a second Dispose do nothing.
                Communicator = null;
            }
        }
        #endregion

        #region 消息处理

        /// <summary>
        /// 处理来着客户端的请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Communicator_MessageBagReceived(object sender, Selnetix.Communication.MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            ProcessMessageBag(sender as YKTCommunication, e.MessageBag);
        }

        /// <summary>
        /// 处理消息包
        /// </summary>
        /// <param name="message"></param>
        private void ProcessMessageBag(YKTCommunication communication, YKTMessageBag messagBag)
        {
            BaseMessageBagProcessor messageBagProcessorWithLog = null;  // 由消息处理类派生的消息处理器(包含LOG记录)

            // A new entry is built for every bag: CMD takes the message ID, and operator ID and
            // name are filled only when the connection has a current operator.
            OperatorLog operatorLog = null;
            operatorLog = new OperatorLog();

            operatorLog.CMD = messagBag.Head.MsgID;
            if (communication.CurrentOperator != null)
            {
                operatorLog.OperatorID = communication.CurrentOperator.ID;
                operatorLog.OperatorName = communication.CurrentOperator.Name;
            }

            if (m_messageBagProcessorWithLogList.TryGetValue(messagBag.Head.MsgID, out messageBagProcessorWithLog))
            {
                // Content takes the processor's description, and the processor receives the entry
                // along with the bag.
                operatorLog.Content = messageBagProcessorWithLog.Descript;
                // The handler is passed with an as cast, so the processor gets null when this
                // object is not a YKTClientHandler.
                messageBagProcessorWithLog.ProcessMessageBag(this as YKTClientHandler, communication, messagBag, operatorLog);
            }
            else
            {
                // An unknown ID is logged with its number, and the prepared entry is discarded.
                Selnetix.Comm.Log.WriteLog(string.Format("未找到命令 命令号：{0}", messagBag.Head.MsgID));
            }
        }
        #endregion

        #region 支持向子类的扩充
        /// <summary>
        /// 注册消息消息处理
        /// </summary>
        protected virtual void RegisterMsgHandler() 
        {
        }

        /// <summary>
        /// 增加自定义的消息处理器
        /// </summary>
        /// <param name="cmdID"></param>
        /// <param name="baseMessageBagProcessor"></param>
        protected void RegisterMessageBagProcessor(int cmdID, BaseMessageBagProcessor baseMessageBagProcessor)
        {
            if (baseMessageBagProcessor != null)
            {
                // Remove then Add replaces an existing processor for the ID; a null processor is
                // ignored and keeps the current one.
                m_messageBagProcessorWithLogList.Remove(cmdID);
                m_messageBagProcessorWithLogList.Add(cmdID, baseMessageBagProcessor);
            }
        }
        #endregion
    }
}
