/*
 * Wraps one cloud connection, logs its open, close and error events, and routes each received
 * message bag to a processor registered under the bag's message ID. Before a processor is called,
 * an operator log is filled with the command ID, the logged-in service's ID and name, and the
 * processor's description. Subclasses register processors in RegisterMsgHandler, which runs from
 * Init in the private constructor before Communicator is assigned. Dispose detaches the handlers,
 * closes the connection and clears Communicator.
 */
using System;
using Selnetix.Cloud.Protocol;
using Selnetix.Communication;
using System.Collections.Generic;
using Selnetix.Cloud.Handler.MessageBagProcessor;
using Selnetix.Config;
using Selnetix.Comm;
using System.Windows;
using Selnetix.Language;
using Selnetix.DataStructure;
using System.Net.Sockets;
using Selnetix.Cloud.DBManager;
using Selnetix.Cloud.Comm;
using System.Security.Cryptography;
namespace Selnetix.Cloud.Handler
{
    public class CommunicationHandler
    {
        public CloudCommunication Communicator { get; private set; }
        /// <summary>
        /// Message ID to processor map; registering an existing ID replaces its processor.
        /// </summary>
        private Dictionary<int, BaseMessageBagProcessor> m_messageBagProcessorWithLogList = new Dictionary<int, BaseMessageBagProcessor>();

        #region Constructor
        private CommunicationHandler()
        {
            Init();
        }
        /// <summary>
        /// The chained private constructor runs Init first, so processor registration happens
        /// before Communicator is set or its events are wired, and must not rely on Communicator.
        /// </summary>
        protected CommunicationHandler(CloudCommunication comm)
            :this()
        {
            Communicator = comm;

            if(Communicator!=null)
            {
                Communicator.MessageBagReceived += new EventHandler<MessageBagEventArgs<CloudMessageHead,CloudMessageBag>>(Communicator_MessageBagReceived);
                Communicator.Opened += new EventHandler<EventArgs>(Communicator_Opened);
                Communicator.Closed += new EventHandler<EventArgs>(Communicator_Closed);
                Communicator.Errored += new EventHandler<CommunicationErrorEventArgs>(Communicator_Errored);
            }
            
        }

        private void Communicator_Errored(object sender, CommunicationErrorEventArgs e)
        {
            CloudCommunication comm=sender as CloudCommunication;
            if(comm.ServerInfo!=null)
            {
            	Log.WriteLog(string.Format("V1连接(IP:{0})发生了错误, ErrorSrc: {1}, ErrorCode: {2}",comm.ServerInfo.ServerAddress,e.ErrorSrc,e.ErrorCode),LogLevel.Debug);
            }
        }

        private void Communicator_Closed(object sender, EventArgs e)
        {
        	CloudCommunication comm=sender as CloudCommunication;
            // A close started by the manual close flag is not logged; only other closes are.
            if(comm.ServerInfo!=null&&!comm.IsManualClose)
            {
            	Log.WriteLog(string.Format("V1连接(IP:{0})己断开",comm.ServerInfo.ServerAddress),LogLevel.Debug);
            }
        }

        private void Communicator_Opened(object sender, EventArgs e)
        {
            CloudCommunication comm=sender as CloudCommunication;
            if(comm.ServerInfo!=null)
            {
            	Log.WriteLog(string.Format("V1连接(IP:{0})己打开",comm.ServerInfo.ServerAddress),LogLevel.Debug);
            }
        }


        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Init()
        {
            RegisterMsgHandler();
        }
        public void Dispose()
        {
            DisopeCore();
        }
        /// <summary>
        /// The receive, open and close handlers are detached before Close, so the close handler
        /// does not log this shutdown. Clearing Communicator makes a second call do nothing.
        /// </summary>
        protected virtual void DisopeCore()
        {
            if (Communicator != null)
            {
                Communicator.MessageBagReceived -= new EventHandler<MessageBagEventArgs<CloudMessageHead, CloudMessageBag>>(Communicator_MessageBagReceived);
                Communicator.Opened -= new EventHandler<EventArgs>(Communicator_Opened);
                Communicator.Closed -= new EventHandler<EventArgs>(Communicator_Closed);
                Communicator.Close();
                Communicator = null;
                
            }
        }
        #endregion

        #region Method
        #region Event
        void Communicator_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            ProcessMessageBag(sender as CloudCommunication, e.MessageBag);
        }
        #endregion
        /// <summary>
        /// A new operator log is built for every bag. Operator ID and name are filled only when the
        /// connection has a current service. Content comes from the processor's description.
        /// Processors receive this object cast to YKTServiceHandler, which is null when the
        /// instance is of another type. Bags with an unregistered ID are dropped together with
        /// their log.
        /// </summary>
        private void ProcessMessageBag(CloudCommunication communication, CloudMessageBag messagBag)
        {
            OperatorLog operatorLog = null;
            operatorLog = new OperatorLog();
            operatorLog.CMD = messagBag.Head.MsgID;
            if (communication.CurrentService!=null)
            {
                operatorLog.OperatorID = communication.CurrentService.ID;
                operatorLog.OperatorName = communication.CurrentService.Name;
            }
            BaseMessageBagProcessor messageBagProcessor;
            if (m_messageBagProcessorWithLogList.TryGetValue(messagBag.Head.MsgID, out messageBagProcessor))
            {
                operatorLog.Content = messageBagProcessor.Descript;

                messageBagProcessor.ProcessMessageBag(this as YKTServiceHandler, communication, messagBag, operatorLog);
            }
        }
        #endregion

        protected virtual void RegisterMsgHandler()
        { 
        }

        /// <summary>
        /// A null processor is ignored and leaves any existing entry for that ID unchanged.
        /// </summary>
        protected void RegisterMessageBagProcessor(int cmdID, BaseMessageBagProcessor baseMessageBagProcessor)
        {
            if (baseMessageBagProcessor != null)
            {
                m_messageBagProcessorWithLogList.Remove(cmdID);
                m_messageBagProcessorWithLogList.Add(cmdID, baseMessageBagProcessor);
            }
        }
    }
}
