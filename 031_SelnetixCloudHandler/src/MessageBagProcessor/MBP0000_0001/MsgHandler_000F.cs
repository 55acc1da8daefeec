/*
 * Handles message 0x0000000F by doing nothing: no data is read, nothing changes, and no reply is
 * sent, as the existing comment in the method explains.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_000F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x0000000F; }
        }

        public override string Descript
        {
            get { return ""; }
        }

        /// <summary>
        /// The OrderID of this request is never answered.
        /// </summary>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            //原旧代码以明文传递"原口令"、"新口令"信息，原版客户端
            //已作废，所以此处不予实现。
            return;
        }
    }
}
