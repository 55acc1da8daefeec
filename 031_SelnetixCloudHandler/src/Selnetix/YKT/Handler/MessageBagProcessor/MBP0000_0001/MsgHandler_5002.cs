/*
 * Answers a status query with the set of service IDs that currently have an open connection. It
 * builds the set by scanning every communicator and handler pair held by YKTServiceManager. A
 * caller that is not logged in gets HasNotLogin with an empty data list.
 */
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5002 : Cloud.Handler.MessageBagProcessor.BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 327682; }
        }

        public override string Descript
        {
            get { return "获取一卡通服务状态"; }
        }

        public override void ProcessMessageBag(Cloud.Handler.YKTServiceHandler lkClientHandler, Cloud.Protocol.CloudCommunication communicator, 
            Cloud.Protocol.CloudMessageBag messageBag, Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x060002;
                HashSet<int> servicIDHashSet = new HashSet<int>();
                object requestData = messageBag.MessageData[0];

                if (lkClientHandler.HasLogin)
                {
                    foreach (KeyValuePair<Cloud.Protocol.CloudCommunication, Cloud.Handler.YKTServiceHandler> item in Cloud.Handler.YKTServiceManager.Single.m_yktClientHandlerDic)
                    {
                        // Connections that have no assigned service or are no longer open are
                        // skipped; the HashSet keeps each service ID once, even when several open
                        // connections share it.
                        if (item.Key != null && item.Key.CurrentService != null && item.Key.IsOpen)
                        {
                            servicIDHashSet.Add(item.Key.CurrentService.ID);
                        }
                    }
                    lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.OK,
                        messageBag.Head.OrderID, operatorLog, new List<object>() { servicIDHashSet });
                }
                else
                {
                    lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.HasNotLogin,
                        messageBag.Head.OrderID, operatorLog, new List<object>() { });
                }
            }
        }
    }
}
