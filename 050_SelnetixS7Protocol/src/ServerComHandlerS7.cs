/*
 * Wraps one TcpClient_S7 connection and offers asynchronous requests, blocking requests and
 * responses on it, each passed straight to the base class's TcpClient. ServerManagerS7 creates one
 * handler per client through its factory. It sets IP and Port once a connection it started is
 * open, and its lookups by IP match on that IP property.
 */
using Selnetix.Communication;
using Selnetix.Communication.Sockets;
using Selnetix.Comm;
using System.Collections.Generic;
using System.Net.Sockets;


namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// 主动请求函数通讯
    /// </summary>
	public class ServerComHandlerS7 : TcpServerComHandler<MessageHead_S7, MessageBag_S7>
	{
        public ServerComHandlerS7(TcpClient_S7 tcpClient)
            :base(tcpClient)
		{
            // Client keeps the typed S7 client for the received-bag subscription, while IsTcpOpen
            // and the send methods go through the base TcpClient property.
            Client = tcpClient;
            if (Client != null)
            {
                Client.MessageBagReceived += this.Client_MessageBagReceived;
            }
		}

        private object ActionLock = new object();
        /// <summary>
        /// tcpclient
        /// </summary>
        public TcpClient_S7 Client { get; private set; }
        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsTcpOpen
        {
            get
            {
                // False when there is no client at all as well as when it is closed.
                return (TcpClient != null && TcpClient.IsOpen);
            }
        }
        /// <summary>
        /// ip
        /// </summary>
        public string IP { get; internal set; }
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; internal set; }
	
	    /// <summary>
	    ///  注册包处理
	    /// </summary>
	    protected override void RegisterMessageBagHandler()
	    {   
	    }

        #region 接受决策处理
        /// <summary>
        /// 收到消息包检查检查 
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="rndMsgID"></param>
        /// <returns></returns>
        public bool CheckIsUnvalidRequestMsg(MessageBag_S7 messageBag, int rndMsgID = 0)
        {
            // Returns true for every bag and every ID.
            return true;
        }
        #endregion

        #region 主动发送
        /// <summary>
        /// 发送响应包
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        public void SendResponseMessageBag(int msgID, int orderID, List<object> messageData = null)
        {
            // The bag gets the default did and pwd of MessageBag_S7. When messageData is null, the
            // bag keeps the empty list its constructor made, so the body is encoded from an empty
            // list.
            var messageBag = new MessageBag_S7(msgID);
            if (messageData != null)
            {
                messageBag.MessageData = messageData;
            }
            TcpClient.SendResponseMessageBag(messageBag, orderID);
        }
        /// <summary>
        /// 发送消息包 异步
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="responseCallback"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        public int SendMessageBag(MessageBag_S7 messageBag, MessageBagResponseCallback<MessageHead_S7, MessageBag_S7> responseCallback = null, int timeOutInterval = 1000, object userData = null)
        {
            // Passes the callback, the timeout (1000 by default) and userData through unchanged;
            // the int returned comes from the client's SendMessageBag.
            return TcpClient.SendMessageBag(messageBag, responseCallback, timeOutInterval, userData);
        }
        /// <summary>
        /// 发送消息包 同步
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="isIgnoreException"></param>
        public MessageBag_S7 SendMessageBagWait(MessageBag_S7 messageBag, int timeOutInterval = 5000, bool isIgnoreException = true)
        {
            // Waits inside the client's SendMessageBagWait with a 5000 default timeout;
            // isIgnoreException, true by default, is handed through as given.
            return TcpClient.SendMessageBagWait(messageBag, timeOutInterval, isIgnoreException);
        }

        /// <summary>
        /// tcpClient回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_MessageBagReceived(object sender, MessageBagEventArgs<MessageHead_S7, MessageBag_S7> e)
        {
           
        }      

        #endregion


    }
}
