namespace Selnetix.F396.Protocol
{
    /// <summary>
    /// Sign of the value matters: negatives are failures, zero is success, positives are collector
    /// states.
    /// </summary>
    public enum ResultCodeF396
    {
        OK = 0,
        Error = -1,         // 指令执行失败
        ParamsError = -2,   // 参数错误
        Timeout = -3,       // 指令和包超时
        CommunicationError = -4,    // 包通讯错误
        CapacityFull = -5,  // 容量已满

        /// <summary>
        /// Positive values report collector state rather than an error.
        /// </summary>
        Busy = 1,        // 采集器忙碌
        Working = 2,        // 采集器工作中
        WorkFinished = 3    // 采集器工作已完成
    }
}
