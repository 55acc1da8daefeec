/*
 * Handles the request that creates an object in the cloud under a given parent. It reads the
 * object and the parent's identity from the message data, links them, stamps both with the
 * connection's ServiceID and hands them to yktClientHandler.CreateObjectToCloud. The reply goes
 * out under 0x60003 from the create callback: the new entity on success, otherwise the create's
 * result code. A caller that is not logged in gets no reply, and an object without a name is
 * rejected with ParamsError before any cloud call.
 */
using System.Collections.Generic;
using Selnetix.Cloud.Handler;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x50003;
            }
        }

        public override string Descript
        {
            get
            {
                return "创建云对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null)
            {
                // Reply ID is the request ID plus 0x10000 (0x50003 + 0x10000 = 0x60003).
                int rndMsgID = 0x60003;

                operatorLog.Content = string.Format("创建云对象");
                // Returns with no reply at all, so nothing answers this OrderID; only
                // operatorLog.Content has been set.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                IdentityGUID identity = IdentityGUID.Empty;
                // The expected layout is MessageData[0] = BaseObject to create and MessageData[1]
                // = parent IdentityGUID; the direct casts throw if either has another type.
                BaseObject yktObject = (BaseObject)messageBag.MessageData[0];
                identity = (IdentityGUID)messageBag.MessageData[1];
                
                yktObject.Parent = identity;

                // The detail line is written before validation, so rejected requests still log
                // what was asked for.
                operatorLog.DetailContent = string.Format("子类型：{0}，子名称：{1}，父类型：{2}，父ID：{3}",
                                                          yktObject.ObjectType,
                                                          yktObject.Name ?? "",
                                                          identity.TypeID,
                                                          identity.ID);

                // A null or empty name ends the request here with ParamsError and no payload;
                // CreateObjectToCloud is never called.
                if (string.IsNullOrEmpty(yktObject.Name))
                {
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                           rndMsgID,
                                                           CloudResultCode.ParamsError,
                                                           messageBag.Head.OrderID,
                                                           operatorLog);
                    return;
                }
                
                //创建
                yktObject.ServiceID = communicator.ServiceID;
                identity.ServiceID = communicator.ServiceID;
                // The reply is sent only from this callback and echoes the request's OrderID, so
                // the sender can match it to its request.
                yktClientHandler.CreateObjectToCloud(identity, yktObject, (createResultCode, createEntity) => 
                {
                    // On success the created entity is the single payload item; on failure the
                    // create's own result code is forwarded with no payload list.
                    if (CloudResultCodeHelper.IsOK(createResultCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                               rndMsgID,
                                                               CloudResultCode.OK,
                                                               messageBag.Head.OrderID,
                                                               operatorLog,
                                                               new List<object>() { createEntity });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                               rndMsgID,
                                                               createResultCode,
                                                               messageBag.Head.OrderID,
                                                               operatorLog);
                    }
                });
            }

        }
    }
}
