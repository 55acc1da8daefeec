/*
 * Answers a logged-in client's request for the server clock. It reads the current Beijing time
 * through NetHelper and sends it back as the only payload item, under the paired response ID,
 * echoing the request's OrderID so the client can match the reply to its request.
 */
using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public class MsgHandler_0013 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00000013; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2081); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                const int rndMsgID = YKTMessageID.YKT_0x00010013;
                // A session that has not logged in gets no reply of any kind; the request is
                // simply dropped.
                if (!yktClientHandler.HasLogin)
                    return;
                //改为服务器北京时间
                DateTime dt = NetHelper.GetBeijingTime();
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                      messageBag.Head.OrderID, operatorLog, new List<object> { dt }, 0);
            }
        }
    }
}
