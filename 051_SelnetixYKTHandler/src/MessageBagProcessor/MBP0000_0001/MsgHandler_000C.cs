/*
 * Registers message ID 0x000C with its localized description. ProcessMessageBag has an empty body,
 * so a request with this ID is accepted without reading any data or sending any reply.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 12-IDManage（ID管理）获取可以添加的对象。
    /// </summary>
    public class MsgHandler_000C : BaseMessageBagProcessor
    {
        public override int MsgID => 0x000C;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2074);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
        }
    }
}
