/*
 * A per-connection handle that ServerManagerFC8864 creates for each FC8864 TCP client. It forwards
 * sends to that client and carries the device IP that the manager uses to find it again. IsTcpOpen
 * checks TcpClient for null, but both send methods dereference TcpClient directly.
 */
using Selnetix.Communication;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// 一条FC8864 TCP连接的通讯助手: 异步发送与同步发送
    /// </summary>
    public class ServerComHandlerFC8864 : TcpServerComHandler<MessageHeadFC8864, MessageBagFC8864>
    {
        public ServerComHandlerFC8864(TcpClientFC8864 tcpClient)
            : base(tcpClient)
        {
        }

        /// <summary>
        /// TCP连接是否打开
        /// </summary>
        public bool IsTcpOpen
        {
            get { return TcpClient != null && TcpClient.IsOpen; }
        }

        /// <summary>
        /// 设备IP, 由ServerManagerFC8864在连接成功后记下
        /// </summary>
        public string IP { get; internal set; }

        /// <summary>
        /// 发送异步消息
        /// </summary>
        /// <param name="messageBag">请求消息包</param>
        /// <param name="responseCallback">应答回调(超时也回调)</param>
        /// <param name="timeOutInterval">超时(毫秒)</param>
        /// <param name="userData">回调时带回的数据</param>
        public int SendMessageBag(MessageBagFC8864 messageBag,
            MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864> responseCallback = null, int timeOutInterval = (4 * 3000),
            object userData = null)
        {
            // The default timeout is 12000 ms (4 × 3000); the client's return value is passed back
            // unchanged.
            return TcpClient.SendMessageBag(messageBag, responseCallback, timeOutInterval, userData);
        }

        /// <summary>
        /// 发送同步消息, 等待应答
        /// </summary>
        public MessageBagFC8864 SendMessageBagWait(MessageBagFC8864 messageBag,
            int timeOutInterval = 5000, bool isIgnoreException = true)
        {
            // The calling thread blocks until the client returns; the timeout, 5000 ms by default,
            // and isIgnoreException are passed through unchanged.
            return TcpClient.SendMessageBagWait(messageBag, timeOutInterval, isIgnoreException);
        }
    }
}
