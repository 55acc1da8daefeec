/*
 * Handles the request that deletes a cloud object. It takes the object from MessageData[0], stamps
 * it with the connection's ServiceID, logs its type and ID, and passes it to
 * yktClientHandler.DeleteObjectToCloud together with the header's MsgID. Whatever code the delete
 * reports is returned under 0x60004 with an empty payload list.
 */
using System.Collections.Generic;
using Selnetix.Cloud.Handler;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x50004;
            }
        }

        public override string Descript
        {
            get
            {
                return "删除云对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            // Either argument being null ends the call silently, as does a caller that is not
            // logged in.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x60004;

                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                BaseObject yktObject = (BaseObject)messageBag.MessageData[0];
                // The ServiceID is set before the delete call, so the delete sees the connection's
                // service rather than the one sent in the message.
                yktObject.ServiceID = communicator.ServiceID;

                operatorLog.DetailContent = string.Format("类型：{0}，ID：{1}",
                                                          yktObject.TypeID,
                                                          yktObject.ID,
                                                          communicator.ServiceID);

                // Every delete outcome is answered, success or not, with the code passed straight
                // through and an empty list.
                yktClientHandler.DeleteObjectToCloud(yktObject, (deleteResultCode) => 
                {
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                           rndMsgID,
                                                           deleteResultCode,
                                                           messageBag.Head.OrderID,
                                                           operatorLog,
                                                           new List<object>());
                }, messageBag.Head.MsgID);
            }
        }
    }

}
