/*
 * Handles an incoming cloud message carrying one object to update, and answers with a response bag
 * under a reply ID paired with this request. It does nothing when the communicator or message bag
 * is null, or when the client has not logged in. Otherwise it logs the object's name and ID, looks
 * up the operator by the object's identity, finds the cache manager for the identity's type, saves
 * the object and then refreshes the cache. Each outcome after the login check is sent back through
 * the client handler with the request's order ID.
 */
using System.Collections.Generic;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0012 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000012; }
        }

        public override string Descript
        {
            get { return "修改用户"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                #region 处理逻辑
                //构造响应消息包
                int rndMsgID = CloudMessageID.Cloud_0x00010012;

                // An unauthenticated client gets no reply at all.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // Only the first data item is used; the cast throws at run time if it is not a
                // BaseObject.
                BaseObject obj = (BaseObject)messageBag.MessageData[0];

                operatorLog.DetailContent = string.Format("用户名称：{0}，ID：{1}", obj.Name, obj.ID);

                Operator.GetOperatorByIdentity(obj.Identity, (result, operatorObj) =>
                {
                    if (operatorObj != null)
                    {
                        BaseObjectManagerCloud instanceManager;

                        if (BaseObjectManagerCloud.TryGetInstanceManager(obj.Identity.TypeID, out instanceManager))
                        {
                            obj.Update((isUpdate, errorStr) =>
                            {
                                if (isUpdate)
                                {
                                    // The cache is refreshed only after the save reports success,
                                    // so a failed save leaves the cached copy unchanged.
                                    instanceManager.UpdateCacheItem(obj.Identity.TypeID, obj.Identity.ID, obj, true);

                                    // The success reply carries the updated object back to the
                                    // client.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID,
                                        operatorLog, new List<object>() { obj }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID,
                                        operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            // A type ID with no registered cache manager is reported as
                            // ObjectNotFound.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.ObjectNotFound, messageBag.Head.OrderID,
                                operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // A null operator is reported as ObjectNotFound when result is true and as
                        // DBError when it is false.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result ? CloudResultCode.ObjectNotFound : CloudResultCode.DBError, messageBag.Head.OrderID,
                            operatorLog, null, 0);
                    }
                });
                #endregion
            }
        }
    }
}
