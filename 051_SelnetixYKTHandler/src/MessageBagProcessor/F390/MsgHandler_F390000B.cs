/*
 * Registers a processor for request message 3735563 with a description from Comm_Key2164.
 * ProcessMessageBag checks only that communicator is non-null and then does nothing, so no message
 * data is read and no reply is sent.
 */
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F390000B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735563; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2164); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null)
            {

            




            }
        }
    }
}
