/*
 * Handles the heartbeat message 0x00000018 by returning at once. No data is read and no reply is
 * sent, as the existing comment states.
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
    public class MsgHandler_0018 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000018; }
        }

        public override string Descript
        {
            get { return "心跳包"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler,
            CloudCommunication communicator,
            CloudMessageBag messageBag,
            OperatorLog operatorLog)
        {
            return;//这个消息 客户端要求发送无响应，这里不做任何处理，直接return了
        }
    }
}
