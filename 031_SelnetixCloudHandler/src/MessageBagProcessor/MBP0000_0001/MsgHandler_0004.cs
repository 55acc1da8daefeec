/*
 * Handles message 4, which deletes the object sent at payload index 0 for a logged-in client. The
 * object is stamped with the communicator's ServiceID and passed to DeleteObject together with the
 * incoming message ID. The callback answers with reply ID Cloud_0x00010004, the result code
 * deletion produced, and an empty data list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 4;
            }
        }

        public override string Descript
        {
            get
            {
                return "删除对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010004;
                // When the client is not logged in, the method returns without sending any reply.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                object obj = messageBag.MessageData[0];
                // The payload must hold a BaseObject at index 0; any other type makes this cast
                // throw.
                var deletObject = (BaseObject)obj ;

                deletObject.ServiceID = communicator.ServiceID;

                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1}",
                        deletObject.TypeID, deletObject.ID, communicator.ServiceID);

                // The reply is sent for every result code, success or failure, always with an
                // empty list as data.
                yktClientHandler.DeleteObject(deletObject, (deleteResultCode) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, deleteResultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>());

                }, messageBag.Head.MsgID);
            }
        }
    }
}
