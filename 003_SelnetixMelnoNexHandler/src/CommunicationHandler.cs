/*
 * Wraps one connection and hands each message bag it receives to a processor object registered for
 * the bag's message ID, logging IDs that have none. The protected constructor chains to the
 * private one, which runs the virtual Init and so RegisterMsgHandler. Only then is the connection
 * stored and its received, opened, closed and error events subscribed. The lifecycle events are
 * only logged, using the server address. Dispose detaches the message, open and close handlers,
 * closes the connection and clears Communicator.
 */
using Selnetix.MelnoNex.Handler.MessageBagProcessor;
using Selnetix.MelnoNex.Protocol;
using Selnetix.Communication;
using System;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Handler
{
    /// <summary>
    /// 通讯控制对象
    /// </summary>
    public class CommunicationHandler
    {
        /// <summary>
        /// 通讯对接
        /// </summary>
        public DHCommunication Communicator { get; private set; }

        /// <summary>
        /// Maps message IDs to processors. It is filled during construction through
        /// RegisterMessageBagProcessor and read for every received bag.
        /// </summary>
        private Dictionary<int, BaseMessageBagProcessor> m_messageBagProcessorWithLogList = new Dictionary<int, BaseMessageBagProcessor>();
        /// <summary>
        /// 基础通讯管理控制对象
        /// </summary>
        protected CommunicationHandler(DHCommunication comm)
            : this()
        {
            // this() has already run Init, so processors are registered before any event is
            // subscribed, and no bag can be dispatched to an empty table.
            this.Communicator = comm;
            // A null connection is accepted, and the handler then never receives anything.
            if (this.Communicator != null)
            {
                this.Communicator.MessageBagReceived += new EventHandler<MessageBagEventArgs<DHMessageHead, DHMessageBag>>(Communicator_MessageBagReceived);
                this.Communicator.Opened += new EventHandler<EventArgs>(Communicator_Opened);
                this.Communicator.Closed += Communicator_Closed;
                this.Communicator.Errored += Communicator_Errored;
            }
        }

        /// <summary>
        /// 通讯错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communicator_Errored(object sender, CommunicationErrorEventArgs e)
        {
            DHCommunication communicationV2 = sender as DHCommunication;
            // The error is logged only when ServerInfo is set, because the printed address comes
            // from it.
            if (communicationV2.ServerInfo != null)
            {
                Log.WriteLog(string.Format("V1连接(IP:{0})发生了错误, ErrorSrc: {1}, ErrorCode: {2}", communicationV2.ServerInfo.ServerAddress, e.ErrorSrc, e.ErrorCode), LogLevel.Info);
            }
        }

        /// <summary>
        /// 通讯对象被关闭了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communicator_Closed(object sender, EventArgs e)
        {
            DHCommunication communicationV2 = sender as DHCommunication;
            // Closings with IsManualClose set are not logged.
            if (communicationV2.ServerInfo != null && !communicationV2.IsManualClose)
            {
                Log.WriteLog(string.Format("V1连接(IP:{0})己断开", communicationV2.ServerInfo.ServerAddress), LogLevel.Info);
            }
        }
        /// <summary>
        /// 通讯打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communicator_Opened(object sender, EventArgs e)
        {
            DHCommunication communicationV2 = sender as DHCommunication;
            if (communicationV2.ServerInfo != null)
            {
                Log.WriteLog(string.Format("V1连接(IP:{0})己打开", communicationV2.ServerInfo.ServerAddress), LogLevel.Info);
            }
        }
        #region 初始化
        /// <summary>
        /// 基础通讯管理控制对象
        /// </summary>
        private CommunicationHandler()
        {
            // Init is virtual and called from this base constructor, so an override runs before
            // any derived constructor body.
            Init();
        }

        protected virtual void Init()
        {
            RegisterMsgHandler();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            DisopeCore();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        protected virtual void DisopeCore()
        {
            // A second Dispose does nothing, because Communicator is null after the first one.
            if (this.Communicator != null)
            {
                this.Communicator.MessageBagReceived -= new EventHandler<MessageBagEventArgs<DHMessageHead, DHMessageBag>>(Communicator_MessageBagReceived);
                this.Communicator.Opened -= new EventHandler<EventArgs>(Communicator_Opened);
                this.Communicator.Closed -= Communicator_Closed;
                // The Closed handler is detached just before this call, so this close is not
                // logged by Communicator_Closed.
                this.Communicator.Close();
                this.Communicator = null;
            }
        }

        #endregion
        #region 消息交互

        /// <summary>
        /// 通讯对象收到消息包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communicator_MessageBagReceived(object sender, MessageBagEventArgs<DHMessageHead, DHMessageBag> e)
        {
            this.ProcessMessageBag(sender as DHCommunication, e.MessageBag);
        }

        /// <summary>
        /// 处理消息包
        /// </summary>
        /// <param name="iUiComm">通讯对象</param>
        /// <param name="uiMessagBag">消息包</param>
        private void ProcessMessageBag(DHCommunication iUiComm, DHMessageBag uiMessagBag)
        {
            BaseMessageBagProcessor messageBagProcessor;
            if (m_messageBagProcessorWithLogList.TryGetValue(uiMessagBag.Head.MsgID, out messageBagProcessor))
            {
                // The handler passes itself cast to DHClientHandler. For an instance of any other
                // type, the cast yields null.
                messageBagProcessor.ProcessMessageBag(this as DHClientHandler, iUiComm, uiMessagBag);
            }
            else
            {
                Log.WriteLog(string.Format("未找到命令处理方法 命令：{0}", uiMessagBag.Head.MsgID), LogLevel.Info);
            }
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        protected virtual void RegisterMsgHandler()
        {
        }
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="baseMessageBagProcessor"></param>
        protected void RegisterMessageBagProcessor(int cmdID, BaseMessageBagProcessor baseMessageBagProcessor)
        {
            if (baseMessageBagProcessor != null)
            {
                //判断是否重复注册
                m_messageBagProcessorWithLogList.Remove(cmdID);
                // The key is cmdID, not the processor's own MsgID. A null processor is ignored,
                // and registering the same ID again replaces the earlier processor instead of
                // making Add throw.
                m_messageBagProcessorWithLogList.Add(cmdID, baseMessageBagProcessor);
            }
        }
        #endregion
    }
}
