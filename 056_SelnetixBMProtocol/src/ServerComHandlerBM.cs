/*
 * Wraps one TcpClientBM for the application, exposing its open state and pass-through send calls
 * for responses, asynchronous requests and blocking requests. The constructor stores the client in
 * Client and subscribes to its MessageBagReceived event. Both that handler and
 * RegisterMessageBagHandler are empty, so incoming messages are not acted on here. The send
 * methods and IsTcpOpen go through the inherited TcpClient property, not Client.
 */
using System.Collections.Generic;
using Selnetix.Communication;

namespace Selnetix.BM.Protocol
{
    public class ServerComHandlerBM:TcpServerComHandler<MessageHeadBM,MessageBagBM>
    {
        #region 构造函数和属性

        public ServerComHandlerBM(TcpClientBM tcpClient)
            : base(tcpClient)
        {
            Client = tcpClient;
            // With a null client the constructor still completes; only the event subscription is
            // skipped.
            if (Client !=null)
            {
                Client.MessageBagReceived += Client_MessageBagReceived;
            }
        }

        public TcpClientBM Client { get; private set; } //服务器的客户端
     
        /// <summary>
        /// Checks the inherited TcpClient, not Client, and is false when it is null.
        /// </summary>
        public bool IsTcpOpen
        {
            get
            {
                return TcpClient != null && TcpClient.IsOpen;
            }
        }

        /// <summary>
        /// Only code in the same assembly can set IP and Port; nothing in this class assigns them.
        /// </summary>
        public string IP
        {
            get;
            internal set;
        }

        public int Port
        {
            get;
            internal set;
        }

        protected override void RegisterMessageBagHandler()
        {
        }
        #endregion

        #region BM通讯核心步骤

        private object ActionLock = new object();

        /// <summary>
        /// Returns true for every message; neither argument is read.
        /// </summary>
        public bool CheckIsUnvalidRequestMsg(MessageBagBM messageBag, int rndMsgID = 0)
        {
            return true;
        }

        /// <summary>
        /// 发送应答消息包给CCU
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        public void SendResponseMessageBag(int msgID, int orderID, List<object> messageData = null)
        {

            // Every response is built with an empty second argument and the string "FFFFFFFF" as
            // the third, whatever msgID is.
            MessageBagBM responseBag = new MessageBagBM(msgID, "", "FFFFFFFF");

            if (messageData != null)
            {
                // When messageData is null, the bag keeps whatever MessageData its constructor
                // set.
                responseBag.MessageData = messageData;
            }

            TcpClient.SendResponseMessageBag(responseBag, orderID);
        }

        /// <summary>
        /// CCU发送异步消息
        /// </summary>
        /// <param name="messageBag"></param>
        /// <param name="responseCallback"></param>
        /// <param name="timeOutInterval"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        public int SendMessageBag(MessageBagBM messageBag,
            MessageBagResponseCallback<MessageHeadBM, MessageBagBM> responseCallback = null, int timeOutInterval = (4*3000),
            object userData = null)
        {
            // The default timeout is 4 * 3000 = 12000; the result is whatever the client's
            // SendMessageBag returns.
            return TcpClient.SendMessageBag(messageBag, 
                responseCallback, timeOutInterval, userData);
        }

        /// <summary>
        /// CCU发送同步消息
        /// </summary>
        /// <param name="messageBag"></param>
        /// <returns></returns>
        public MessageBagBM SendMessageBagWait(MessageBagBM messageBag,
            int timeOutInterval = 5000, bool isIgnoreException = true)
        {
           // The default wait is 5000, and isIgnoreException is passed straight to the client.
           return TcpClient.SendMessageBagWait(messageBag,
                timeOutInterval, isIgnoreException);
        }

        #endregion

        #region 事件处理函数

        private void Client_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadBM, MessageBagBM> e)
        {
        }

        #endregion

    }
}
