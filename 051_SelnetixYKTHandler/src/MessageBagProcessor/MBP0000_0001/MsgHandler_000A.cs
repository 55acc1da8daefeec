/*
 * Registers message ID 0x000A with its localized description. Processing only checks the
 * communicator for null and then returns, so no data is read and no reply is sent for any input.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 10-IDManage（ID管理）s获取对象属性。
    /// </summary>
    public class MsgHandler_000A : BaseMessageBagProcessor
    {
        public override int MsgID => 0x000A;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2072);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag,
            OperatorLog operatorLog)
        {
            if (communicator == null)
            {
                return;
            }
        }
    }
}
