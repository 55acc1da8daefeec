namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 云梯命令的状态 定义
    /// </summary>
    public enum CmdStatus
    {
        /// <summary>
        /// 未处理
        /// </summary>
        Untreated = 0,

        /// <summary>
        /// 已处理
        /// </summary>
        Processed = 1
    }
}
