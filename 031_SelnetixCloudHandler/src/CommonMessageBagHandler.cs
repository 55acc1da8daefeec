using Selnetix.Cloud.Protocol;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 普通消息处理器
    /// </summary>
    /// <param name="communicator"></param>
    /// <param name="messageBag"></param>
    public delegate void CommonMessageBagHandler(CloudCommunication communicator, CloudMessageBag messageBag);
}
