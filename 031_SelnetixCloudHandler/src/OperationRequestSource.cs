namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 操作请求来源
    /// </summary>
    public enum OperationRequestSource : int
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// 易考通客户端
        /// </summary>
        YKT = 1
    }
}
