/*
 * Handles message 3, which creates an object under a parent for a logged-in client and answers
 * with reply ID Cloud_0x00010003. The payload carries the new object at index 0 and the parent
 * identity at index 1. Both are stamped with the communicator's ServiceID before
 * YKTServiceHandler.CreateObject runs. The reply is sent from the creation callback: it carries
 * the created entity when the result code is OK, and only the code otherwise.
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
    public class MsgHandler_0003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 3;
            }
        }

        public override string Descript
        {
            get
            {
                return "创建对象";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null)
            {
                int rndMsgID = CloudMessageID.Cloud_0x00010003;
                operatorLog.Content = string.Format("创建对象");
                // A client that has not logged in gets no reply at all; the method simply ends.
                if (yktClientHandler.HasLogin)
                {
                    BaseObject createObject = (BaseObject)messageBag.MessageData[0];
                    IdentityGUID parentIdentity = IdentityGUID.Empty;
                    parentIdentity = (IdentityGUID)messageBag.MessageData[1];
                    createObject.Parent = parentIdentity;

                    // The detail is filled before validation, so a rejected request is still
                    // logged with both types, the parent ID and a blank name.
                    operatorLog.DetailContent = string.Format("子类型：{0}，子名称：{1}，父类型：{2}，父ID：{3}",
                        createObject.ObjectType, createObject.Name ?? "", parentIdentity.TypeID, parentIdentity.ID);
                    // A null or empty name is answered with NameIsNull, and CreateObject is never
                    // called.
                    if (string.IsNullOrEmpty(createObject.Name))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.NameIsNull, messageBag.Head.OrderID, operatorLog);
                        return;
                    }

                    // The ServiceID comes from the connection, overwriting whatever the client
                    // sent.
                    createObject.ServiceID = communicator.ServiceID;
                    parentIdentity.ServiceID = communicator.ServiceID;

                    yktClientHandler.CreateObject(parentIdentity, createObject,
                        delegate (CloudResultCode createResultCode, BaseObject createEntity)
                            {
                                if (CloudResultCodeHelper.IsOK(createResultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, 
                                        messageBag.Head.OrderID, operatorLog, new List<Object>{createEntity});
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, createResultCode,
                                            messageBag.Head.OrderID, operatorLog);
                                }
                            });
                }
            }
        }
    }
}
