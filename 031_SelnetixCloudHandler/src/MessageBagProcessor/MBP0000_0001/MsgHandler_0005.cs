/*
 * Handles message 5, which modifies an existing object for a logged-in client. The object from
 * payload index 0 is stamped with the communicator's ServiceID and passed to ModifyObject, whose
 * callback supplies the result code and the new and old objects. On OK, the reply under
 * Cloud_0x00010005 carries the new object; otherwise it carries only the result code.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Cloud.DBManager;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 5;
            }
        }

        public override string Descript
        {
            get
            {
                return "修改对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010005;
                // When the client is not logged in, the method returns without sending any reply.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                BaseObject updateObject = (BaseObject)messageBag.MessageData[0];

                // The ServiceID comes from the connection rather than the payload, so whatever the
                // client put there is overwritten.
                updateObject.ServiceID = communicator.ServiceID;
                
                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1} 名称：{2}",
                        updateObject.ObjectType, updateObject.ID, updateObject.Name);

                // oldObject is not sent back; only newObject goes into a successful reply.
                yktClientHandler.ModifyObject(updateObject, (resultCode, newObject, oldObject) =>
                {
                    if (CloudResultCodeHelper.IsOK(resultCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                            new List<Object> { newObject});
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog);
                    }

                });
            }
        }
    }
}
