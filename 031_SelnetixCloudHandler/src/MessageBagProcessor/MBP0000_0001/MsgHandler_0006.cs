/*
 * Handles message 6, which fetches one object by identity for a logged-in client. The identity at
 * payload index 0 is passed to GetObject without a ServiceID stamp. The callback replies with ID
 * Cloud_0x00010006 and the result code, attaching the entity only when the lookup succeeded.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Cloud.DBManager;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 6;
            }
        }

        public override string Descript
        {
            get
            {
                return "获取对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010006;
                // When the client is not logged in, the method returns without sending any reply.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                
                // The payload must hold an IdentityGUID at index 0; any other type makes this cast
                // throw.
                IdentityGUID identity = (IdentityGUID)messageBag.MessageData[0];

                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1}",
                        identity.TypeID, identity.ID);

                yktClientHandler.GetObject(identity, (getResult, entity) =>
                {
                    // The data stays null unless the result is OK, so a failed lookup is answered
                    // with its code and a null list rather than an empty one.
                    List<Object> resultEntity = null;

                    if (CloudResultCodeHelper.IsOK(getResult))
                    {
                        resultEntity = new List<Object>();
                        resultEntity.Add(entity);
                    }
                    
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, getResult,
                                        messageBag.Head.OrderID, operatorLog, resultEntity);
                });
                
            }
        }
    }
}
