/*
 * Base class for processors that CommunicationHandler looks up by message ID. Each subclass
 * supplies its ID, a description, and the processing step, which receives the owning handler, the
 * sending connection, the bag and the operator log prepared for that bag.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor
{
    public abstract class BaseMessageBagProcessor
    {
        /// <summary>
        /// 表示一个不能被外部创建的类，必须从这个类继承
        /// </summary>
        protected BaseMessageBagProcessor()
        { }

        /// <summary>
        /// 进行具体处理的方法
        /// </summary>
        /// <param name="communicator">当前操作方的通讯对象</param>
        /// <param name="messageBag">消息包</param>
        public abstract void ProcessMessageBag(YKTServiceHandler yktClientHandler, Selnetix.Cloud.Protocol.CloudCommunication communicator, CloudMessageBag messageBag,Selnetix.Comm.OperatorLog operatorLog);

        /// <summary>
        /// 返回处理的消息ID
        /// </summary>
        public abstract int MsgID { get; }

        /// <summary>
        /// Copied into the operator log's Content before ProcessMessageBag is called.
        /// </summary>
        public abstract string Descript { get; }
    }
}
