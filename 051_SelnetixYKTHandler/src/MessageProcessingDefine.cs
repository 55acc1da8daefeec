using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 公共按钮功能定义
    /// </summary>
    public enum PublicCmdKey
    {
        /// <summary>
        /// 添加授权
        /// </summary>
        AddAuthorize = 1,

        /// <summary>
        /// 移除授权
        /// </summary>
        RemoveAuthorize = 2,

        /// <summary>
        /// 删除人员
        /// </summary>
        RemovePersonnel = 3
    }

    /// <summary>
    /// 报文处理委托
    /// </summary>
    /// <param name="communicator"></param>
    /// <param name="messageBag"></param>
    public delegate void CommonMessageBagHandler(YKTCommunication communicator, YKTMessageBag messageBag);

    /// <summary>
    /// 操作请求的来源
    /// </summary>
    public enum OperationRequestSource
    {
        /// <summary>
        /// 来源未知
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// 内部请求
        /// </summary>
        YKT = 1
    }

}
