/*
 * Registers a processor for request message 3735561 with a localized description from
 * Comm_Key2162. Its ProcessMessageBag reads nothing from the message, contacts no device and sends
 * no reply, whatever the login state.
 */
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900009 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735561; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2162); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null)
            {





            }
        }
    }
}
