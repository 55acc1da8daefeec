/*
 * Answers request 0x22 from a logged-in client by sending back the single shared
 * SystemSettingConfig instance as the only payload item, with result OK and the request's OrderID.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.YKT;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;

using YKTProtocol = Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0022 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // This is the request ID this processor is keyed by. The reply goes out under
            // YKTMessageID.YKT_0x00010022.
            get { return 0x22; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2096); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00010022;
                // If the client has not logged in, the method returns without sending anything, so
                // the request gets no reply at all, not even an error code.
                if (!yktClientHandler.HasLogin) { return; }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { SystemSettingConfig.Single });
            }
        }
    }
}
