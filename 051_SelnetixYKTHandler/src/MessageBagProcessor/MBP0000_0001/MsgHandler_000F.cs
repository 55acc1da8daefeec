/*
 * Registers message ID 0x000F with its localized description. ProcessMessageBag has an empty body,
 * so requests with this ID read no data and get no reply.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 15-IDManage（ID管理）删除对象子对象。
    /// </summary>
    public class MsgHandler_000F : BaseMessageBagProcessor
    {
        public override int MsgID => 0x000F;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2077);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
        }
    }
}
