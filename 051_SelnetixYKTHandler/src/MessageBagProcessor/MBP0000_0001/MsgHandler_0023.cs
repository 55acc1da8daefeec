/*
 * Replies to request 0x23 from a logged-in client with the shared YKTServiceConfig instance as the
 * only payload item. The reply carries result OK and the request's OrderID.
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
    /// <summary>
    /// 获取第三方访客服务的配置信息
    /// </summary>
    public class MsgHandler_0023 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x23; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2097); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // If the communicator or the message bag is null, the call does nothing and sends no
            // reply.
            if (communicator != null && messageBag != null)
            {                
                int rndMsgID = YKTMessageID.YKT_0x00010023;
                // The login check comes after the null checks, so an unauthenticated client also
                // gets silence rather than an error code.
                if (!yktClientHandler.HasLogin) { return; }
                // The result is always OK here, because no lookup runs that could fail before the
                // send.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { YKTServiceConfig.Single });
            }
        }       
    }
}
