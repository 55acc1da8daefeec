/*
 * Handles a request to modify one object: it takes the object from the first message data slot,
 * stamps it with the connection's service ID and passes it to the handler's cloud modify call.
 * When that call reports back, the handler replies under reply ID 0x060005 with the request's
 * order ID.
 */
using System.Collections.Generic;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 327685; }
        }

        public override string Descript
        {
            get { return "修改云对象"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, Protocol.CloudCommunication communicator,
            Protocol.CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x060005;
                // A caller that is not logged in gets no reply at all; the method just returns.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                var newObject = (DataStructure.BaseObject)messageBag.MessageData[0];
                // Any client-supplied ServiceID is overwritten, so the change is attributed to
                // this connection's own service.
                newObject.ServiceID = communicator.ServiceID;

                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1} 名称：{2}",
                    newObject.ObjectType, newObject.ID, newObject.Name);

                yktClientHandler.ModifyObjectToCloud(newObject, (resultCode, newObj, oldObj) =>
                {
                    // On success the reply carries the object handed back by the modify call, not
                    // the request copy; on failure it carries the returned result code and no
                    // data.
                    if (Comm.CloudResultCodeHelper.IsOK(resultCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, Comm.CloudResultCode.OK,
                        messageBag.Head.OrderID, operatorLog, new List<object>() { newObj });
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
