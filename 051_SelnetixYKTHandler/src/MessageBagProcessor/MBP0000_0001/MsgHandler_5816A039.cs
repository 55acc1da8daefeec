/*
 * Registers a message processor under its message ID and provides a localized description through
 * LanguageManager, in the same shape as the neighbouring processors.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 区域访问设置
    /// </summary>
    public class MsgHandler_5816A039 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x5816A039;
            }
        }
        public override string Descript
        {
            get
            {
                // The description is looked up on every read, so it follows the current language.
                return LanguageManager.GetString(CommKey.Comm_Key2039);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null)
            {
            }
        }
    }
}
