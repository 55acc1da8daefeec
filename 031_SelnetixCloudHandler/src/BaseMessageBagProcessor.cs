using Selnetix.Cloud.Protocol;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 系统消息处理接口
    /// </summary>
    public interface IMessageBagProcessor
    {
        /// <summary>
        /// 系统消息序号，需要保证和客户端的一致
        /// </summary>
        int MsgID { get; }

        /// <summary>
        /// 对消息的描述
        /// </summary>
        string Descript { get; }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        void ProcessMessageBag(YKTServiceHandler yktClientHandler,CloudCommunication  communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null);
    }

    /// <summary>
    /// 消息处理类的基类,用于内存缓存消息处理器
    /// </summary>
    public abstract class BaseMessageBagProcessorMemCache : IMessageBagProcessor
    {
        /// <summary>
        /// 消息序号
        /// </summary>
        public abstract int MsgID { get; }

        /// <summary>
        /// 对消息的描述
        /// </summary>
        public abstract string Descript { get; }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public abstract void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null);
    }

    /// <summary>
    /// 消息处理类的基类,用于数据库缓存消息处理器
    /// </summary>
    public abstract class BaseMessageBagProcessor : IMessageBagProcessor
    {
        /// <summary>
        /// 消息序号
        /// </summary>
        public abstract int MsgID { get; }

        /// <summary>
        /// 对消息的描述
        /// </summary>
        public abstract string Descript { get; }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public abstract void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog = null);
    }
}
