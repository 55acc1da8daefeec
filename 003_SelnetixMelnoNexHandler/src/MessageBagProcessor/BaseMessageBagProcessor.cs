using Selnetix.MelnoNex.Protocol;

namespace Selnetix.MelnoNex.Handler.MessageBagProcessor
{
    /// <summary>
    /// 定义处理信息的基础类
    /// </summary>
    public abstract class BaseMessageBagProcessor
    {
        /// <summary>
        /// 命令
        /// </summary>
        public abstract int MsgID { get; }

        /// <summary>
        /// 处理消息包
        /// </summary>
        /// <param name="DHClientHandler">中间处理</param>
        /// <param name="communicator">客户端</param>
        /// <param name="messageBag">消息包</param>
        public abstract void ProcessMessageBag(DHClientHandler DHClientHandler, DHCommunication communicator, DHMessageBag messageBag);
    }
}
