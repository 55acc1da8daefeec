/*
 * Asks the static OS_S7ServerHandler.CheckConnect whether a controller described by
 * BaseControllerParams and an IP is reachable, without looking up a registered server handler. It
 * then sends the connection flag and state back to a logged-in client.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_0024 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 393764;
            }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2388); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (null == communicator || null == messageBag)
            {
                return;
            }

            int rndMsgID = 459300;
            // MessageData holds the parameters at index 0 and the IP string at index 1. The IP
            // uses a direct cast, so a non-string value throws InvalidCastException, while the
            // parameters become null through as.
            BaseControllerParams paramInfo = messageBag.MessageData[0] as BaseControllerParams;
            string ip = (string)messageBag.MessageData[1];

            if (yktClientHandler.HasLogin)
            {
                OS_S7ServerHandler.CheckConnect(paramInfo, ip, (isConnect, state) =>
                {
                    // The reply is always OK; the real outcome is in the data list as
                    // connection flag then state.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { isConnect, state });
                });
            }
        }
    }
}
