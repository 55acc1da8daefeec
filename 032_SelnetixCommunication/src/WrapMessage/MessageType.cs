namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// 包装消息包的类型, 值即消息ID(见WrapMessageID)
    /// </summary>
    internal enum MessageType
    {
        /// <summary>
        /// 包装消息请求
        /// </summary>
        Wrap = WrapMessageID.WM_0x00000001,
        /// <summary>
        /// 心跳请求
        /// </summary>
        Alive = WrapMessageID.WM_0x00000002
    }
}
