/*
 * Holds the message ID constants of the wrap protocol. A response ID is its request ID with bit 16
 * (0x00010000) set, so 0x0001 pairs with 0x00010001 and the heartbeat 0x0002 pairs with
 * 0x00010002.
 */
namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// Message type definition
    /// </summary>
    internal class WrapMessageID
    {
        public const int REQUEST_HEAD_COMMON = 0x0000;
        /// <summary>
        /// Setting bit 16 (0x00010000) on a request ID gives the matching response ID.
        /// </summary>
        public const int RESPONSE_HEAD_COMMON = 0x0000 | 0x00010000;

        /// <summary>
        /// 包装消息, 包括请求和返回的请求类型
        /// </summary>
        public const int WM_0x00000001 = REQUEST_HEAD_COMMON | 0x0001;
        /// <summary>
        /// 0x00010001 is 65537, the value TryUnwrapTMessageBag in WrapMessageHandler tests for a
        /// wrap response.
        /// </summary>
        public const int WM_0x00010001 = RESPONSE_HEAD_COMMON | 0x0001;

        /// <summary>
        /// 心跳消息, 客户端到服务器的请求
        /// </summary>
        public const int WM_0x00000002 = REQUEST_HEAD_COMMON | 0x0002;
        /// <summary>
        /// 0x00010002 is 65538, the heartbeat response value tested in TryUnwrapTMessageBag.
        /// </summary>
        public const int WM_0x00010002 = RESPONSE_HEAD_COMMON | 0x0002;
    }
}
