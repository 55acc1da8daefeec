/*
 * Deletes one operator account named by an identity in the request. The operator is looked up
 * first, then the cache manager for its type, then the database delete runs. The cache entry is
 * removed only after the delete succeeds, and every outcome other than not being logged in gets a
 * reply with a matching result code.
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
    public class MsgHandler_0011 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000011; }
        }

        public override string Descript
        {
            get { return "删除用户"; }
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
                int rndMsgID = CloudMessageID.Cloud_0x00010011;

                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // Index 0 of MessageData is the identity of the operator to delete. It is also
                // written into the log detail before any lookup, so failed attempts are recorded
                // too.
                IdentityGUID identityGuid = (IdentityGUID)messageBag.MessageData[0];

                operatorLog.DetailContent = string.Format("用户类型：{0}，ID：{1}", identityGuid.TypeID, identityGuid.ID);

                Operator.GetOperatorByIdentity(identityGuid, (result, operatorObj) =>
                {
                    if (operatorObj != null)
                    {
                        BaseObjectManagerCloud instanceManager;
                        // If no cache manager exists for this type, nothing is deleted and the
                        // reply is ObjectNotFound.
                        if (BaseObjectManagerCloud.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
                        {
                            operatorObj.Delete((isDelete, errorStr) =>
                            {
                                if (isDelete)
                                {
                                    // The cache is updated only after the database delete reports
                                    // success, so a failed delete leaves the cache entry in place.
                                    instanceManager.DeleteCacheItem(identityGuid.TypeID, identityGuid.ID, operatorObj);

                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID,
                                        operatorLog, new List<object>(), 0);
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
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.ObjectNotFound, messageBag.Head.OrderID,
                                operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // A null operator leads to two codes: result true means the lookup ran but
                        // found nothing (ObjectNotFound), and false means the lookup itself failed
                        // (DBError).
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result ? CloudResultCode.ObjectNotFound : CloudResultCode.DBError, messageBag.Head.OrderID,
                            operatorLog, null, 0);
                    }
                });
                #endregion
            }
        }
    }
}
