/*
 * Handles one F396 TCP client; ServerManagerF396 creates one of these for each connection. It
 * keeps the typed client, reports whether its socket is open and records the peer IP and port that
 * ServerManagerF396 sets after an outbound connect. It forwards sends to the base TcpClient,
 * either with an optional callback or by waiting for the reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using System.Net.Sockets;


namespace Selnetix.F396.Protocol
{
    public class ServerComHandlerF396 : TcpServerComHandler<MessageHeadF396, MessageBagF396>
    {
        object ActionLock = new object();

        /// <summary>
        /// The same client goes to the base class and into Client, so both refer to one object; a
        /// null client skips the event subscription.
        /// </summary>
        public ServerComHandlerF396(TcpClientF396 tcpClient)
            : base(tcpClient)
        {
            Client = tcpClient;
            if (Client != null)
            {
                Client.MessageBagReceived += new EventHandler<MessageBagEventArgs<MessageHeadF396, MessageBagF396>>(Client_MessageBagReceived);
            }
        }

        public TcpClientF396 Client
        {
            get;
            private set;
        }

        /// <summary>
        /// False both when there is no client and when its socket is closed; ServerManagerF396 uses
        /// this to decide whether a found handler can be reused.
        /// </summary>
        public bool IsTcpOpen
        {
            get
            {
                return TcpClient != null && TcpClient.IsOpen;
            }
        }

        /// <summary>
        /// 连接的对方IP
        /// </summary>
        public string IP { get; internal set; }

        /// <summary>
        /// 连接的对方端口
        /// </summary>
        public int Port { get; internal set; }

        protected override void RegisterMessageBagHandler()
        {

        }

        public bool CheckIsUnvalidRequestMsg(MessageBagF396 messageBag, int rndMsgID = 0)
        {
            return true;
        }

        /// <summary>
        /// 发送响应消息包
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        public void SendResponseMessageBag(int msgID, int orderID, List<object> messageData = null)
        {
            
        }

        /// <summary>
        /// 发送消息包
        /// </summary>
        /// <param name="messageBag">消息包</param>
        /// <param name="responseCallback">异步响应</param>
        /// <param name="timeOutInterval">超时,默认为1000毫秒</param>
        /// <param name="userData">自定义数据,用作响应返回方法值</param>
        /// <returns>消息包方法码</returns>
        public int SendMessageBag(MessageBagF396 messageBag, MessageBagResponseCallback<MessageHeadF396, MessageBagF396> responseCallback = null, int timeOutInterval = 1000, object userData = null)
        {
            // The defaults, a 1000 ms timeout and no callback, pass straight through to the
            // client; the returned int is whatever TcpClient.SendMessageBag returns.
            return this.TcpClient.SendMessageBag(messageBag, responseCallback, timeOutInterval, userData);
        }

        /// <summary>
        /// 发送消息包等待响应
        /// </summary>
        /// <param name="messageBag">消息包</param>
        /// <param name="timeOutInterval">超时,默认为5000毫秒</param>
        /// <param name="isIgnoreException">是否忽略异常,默认为True</param>
        /// <returns>响应的消息包</returns>
        public MessageBagF396 SendMessageBagWait(MessageBagF396 messageBag, int timeOutInterval = 5000, bool isIgnoreException = true)
        {
            // Blocks for up to the timeout, 5000 ms by default, and returns the reply bag that the
            // client yields.
            return this.TcpClient.SendMessageBagWait(messageBag, timeOutInterval, isIgnoreException);
        }

        void Client_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadF396, MessageBagF396> e)
        {
        }
    }
}
