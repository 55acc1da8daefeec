/*
 * Wraps one TcpClientDK401 connection as a server-side handler for MessageHead401/MessageBag401
 * traffic. The constructor keeps a typed reference to the client and subscribes to its
 * message-received event. ServerManagerDK401 creates these handlers and fills in IP and Port after
 * a successful connect. Sending and replying are passed straight to the base class's TcpClient.
 */
using Selnetix.Communication;
using Selnetix.Mellatro.Protocol;
using System.Collections.Generic;

namespace Selnetix.Mellatro.Logic
{
    /// <summary>
    /// 扫描通道的连接对象
    /// </summary>
    public class ServerComHandlerDK401 : TcpServerComHandler<MessageHead401, MessageBag401>
    {
        /// <summary>
        /// 动作互斥体
        /// </summary>
        private object ActionLock = new object();

        /// <summary>
        /// 类的构造函数
        /// </summary>
        /// <param name="tcpClient"></param>
        public ServerComHandlerDK401(Protocol.TcpClientDK401 tcpClient)
            : base(tcpClient)
        {
            // Client hides the base member with `new` so callers get the DK401-specific client
            // type.
            Client = tcpClient;
            // A null client is accepted and simply leaves the event unsubscribed.
            if (Client != null)
            {
                Client.MessageBagReceived += Client_MessageBagReceived;
            }
        }

        public new Protocol.TcpClientDK401 Client { get; private set; }

        /// <summary>
        /// Tcp打开状态
        /// </summary>
        public bool IsTcpOpen
        {
            get
            {
                // Gives false instead of throwing when no client is attached, so callers can test
                // openness without a separate null check.
                return (TcpClient != null) && TcpClient.IsOpen;
            }
        }

        /// <summary>
        /// Tcp-IP
        /// </summary>
        public string IP { get; internal set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int Port { get; internal set; }

        /// <summary>
        /// 绑定消息应答
        /// </summary>
        protected override void RegisterMessageBagHandler()
        {
        }

        /// <summary>
        /// 检查接收到的请求消息的合规性
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="rndMsgID"></param>
        /// <returns></returns>
        public bool CheckIsUnvalidRequestMsg(MessageBag401 messageBag, int rndMsgID = 0)
        {
            // Returns true for every message and every rndMsgID.
            return true;
        }

        /// <summary>
        /// 发送消息应答
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        public void SendResponseMessageBag(int msgID, int orderID, List<object> messageData = null)
        {
            MessageBag401 messageBag = new MessageBag401(msgID, (byte)32);
            if (messageData != null)
            {
                // When no data is given, the bag keeps whatever MessageData its constructor set.
                messageBag.MessageData = messageData;
            }
            // orderID is handed through unchanged to the client's response send.
            this.TcpClient.SendResponseMessageBag(messageBag, orderID);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="responseCallback"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        public int SendMessageBag(MessageBag401 messageBag, MessageBagResponseCallback<MessageHead401, MessageBag401> responseCallback = null, int timeOutInterval = 1000, object userData = null)
        {
            // Returns the client's result as is; the defaults for callback, timeout and user data
            // are forwarded unchanged.
            return this.TcpClient.SendMessageBag(messageBag, responseCallback, timeOutInterval, userData);
        }

        private void Client_MessageBagReceived(object sender, MessageBagEventArgs<MessageHead401, MessageBag401> e)
        {

        }
    }
}
