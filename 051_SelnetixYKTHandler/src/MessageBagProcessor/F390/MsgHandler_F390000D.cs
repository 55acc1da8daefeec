/*
 * Registers a processor for request message 3735565 with a description from Comm_Key2166.
 * ProcessMessageBag casts a device code, a person code and a byte array out of MessageData and
 * checks login, but then calls no device and sends no reply.
 */
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F390000D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735565; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2166); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {

                // These casts still run, so a message with fewer than three entries or with wrong
                // types throws here.
                string devCode = (string)messageBag.MessageData[0];
                int personCode = (int)messageBag.MessageData[1];
                byte[] faceBuffer = (byte[])messageBag.MessageData[2];

                if (yktClientHandler.HasLogin)
                {
                  





                }




            }


        }
    }
}
