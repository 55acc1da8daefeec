/*
 * Wraps one TcpClient_U20C for the server manager, records the IP and port it was connected with,
 * and forwards sends to the client. Sends come in three forms: a response carrying a
 * caller-supplied order number, a send with an optional callback and timeout, and a send that
 * blocks until the reply arrives or the timeout passes.
 */
using System.Collections.Generic;
using Selnetix.Communication;

namespace Selnetix.U20C.Protocol
{
    public class ServerComHandlerU20C : TcpServerComHandler<MessageHeadU20C, MessageBagU20C>
    {
        private object ActionLock = new object();

        public ServerComHandlerU20C(TcpClient_U20C tcpClient)
            : base(tcpClient)
        {
            // Client keeps the TcpClient_U20C type, while IsTcpOpen and the send methods go
            // through the base TcpClient property.
            this.Client = tcpClient;
            if (this.Client != null)
                this.Client.MessageBagReceived += new System.EventHandler<MessageBagEventArgs<MessageHeadU20C, MessageBagU20C>>(Client_MessageBagReceived);
        }
        /// <summary>
        /// 401的Tcp客户端通讯类
        /// </summary>
        public TcpClient_U20C Client { get; private set; }

        /// <summary>
        /// 检查Tcp连接是否处于打开状态
        /// </summary>
        /// <returns></returns>
        public bool IsTcpOpen
        {
            get
            {
                return (TcpClient != null) && (TcpClient.IsOpen);
            }
        }
        /// <summary>
        /// TCP链接的IP地址
        /// </summary>
        public string IP { get; internal set; }

        /// <summary>
        /// TCP链接的端口号
        /// </summary>
        public int Port { get; internal set; }

        protected override void RegisterMessageBagHandler()
        {
        }

        /// <summary>
        /// 检查是否是无效的请求消息(超出时间以后可发起设置请求)
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="rndMsgID"> 查询请求消息ID的随机数</param>
        /// <returns></returns>
        public bool CheckIsUnvalidRequestMsg(MessageBagU20C messageBag, int rndMsgID = 0)
        {
            return true;
        }

        /// <summary>
        /// 发送回应报文消息除了Tcp/UDP连接的服务部分发送消息返回的内容
        /// </summary>
        /// <param name="msgID">消息ID</param>
        /// <param name="orderID">序列号</param>
        /// <param name="messageData">要发送的数据内容(有顺序的发送)</param>
        public void SendResponseMessageBag(int msgID, int orderID, List<object> messageData = null)
        {
            // A bag built from the ID starts with an empty list. A non-null messageData replaces
            // that list with its order kept, and orderID is handed unchanged to the client's
            // SendResponseMessageBag.
            MessageBagU20C sendMessageBag = new MessageBagU20C(msgID);
            if (messageData != null)
            {
                sendMessageBag.MessageData = messageData;
            }
            this.TcpClient.SendResponseMessageBag(sendMessageBag, orderID);
        }


        /// <summary>
        /// Uses a 1000 ms timeout by default and returns whatever the client's SendMessageBag
        /// returns.
        /// </summary>
        public int SendMessageBag(MessageBagU20C messageBag, MessageBagResponseCallback<MessageHeadU20C, MessageBagU20C> responseCallback = null, int timeOutInterval = 1000, object userData = null)
        {
            return TcpClient.SendMessageBag(messageBag, responseCallback, timeOutInterval, userData);
        }

        private void Client_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadU20C, MessageBagU20C> e)
        {
        }

        /// <summary>
        /// U20C的发送数据等待U20C的响应
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="isIgnoreException"></param>
        /// <returns></returns>
        public MessageBagU20C SendMessageBagWait(MessageBagU20C messageBag, int timeOutInterval = 5000, bool isIgnoreException = true)
        {
            // The blocking form defaults to a 5000 ms timeout and passes isIgnoreException through
            // unchanged.
            return TcpClient.SendMessageBagWait(messageBag, timeOutInterval, isIgnoreException);
        }
    }
}
