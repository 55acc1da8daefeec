using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor
{
    /// <summary>
    /// Each subclass handles one message ID; MsgID must be unique among processors.
    /// </summary>
    public abstract class BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public abstract int MsgID { get;}
        /// <summary>
        /// 消息描述
        /// </summary>
        public abstract string Descript { get; }
        /// <summary>
        /// 处理消息包的方法
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public abstract void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog);
    }
}
