namespace Selnetix.Communication.Sockets
{
    /// <summary>
    /// Socket模式列表
    /// </summary>
    public enum SocketImpMode
    {
        /// <summary>
        /// 异步回调模式
        /// </summary>
        APM = 1,

        /// <summary>
        /// 异步开始结束模式
        /// </summary>
        SAEA = 2
    }
}
