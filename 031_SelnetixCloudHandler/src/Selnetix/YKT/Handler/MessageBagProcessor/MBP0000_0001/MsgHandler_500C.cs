/*
 * Handles a request that updates a user record and replaces that user's service bindings,
 * answering with the reply message ID in every outcome except when the caller is not logged in.
 * Control runs through nested callbacks in a fixed order: look up the operator by the entity's
 * identity, find the cache manager for its type, save the entity, refresh the cache, then run one
 * SQL batch. Each failure point sends its own result code and stops the chain. The request's
 * OrderID is echoed in every reply so the client can match it.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Cloud.Handler;
using Selnetix.Cloud.Handler.MessageBagProcessor;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Message bag processor chosen by MsgID; the base class presumably calls ProcessMessageBag
    /// when a matching bag arrives.
    /// </summary>
    public class MsgHandler_500C : BaseMessageBagProcessor
    {
        /// <summary>
        /// Incoming message ID this processor answers; its replies use 0x6000C, which differs from
        /// this value only in the 0x10000 place.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x5000C;
            }
        }

        public override string Descript
        {
            get
            {
                return "修改用户";
            }
        }

        /// <summary>
        /// Returns without any reply when the communicator or bag is null. The result arrives later
        /// through callbacks rather than by the time this method returns.
        /// </summary>
        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x6000C;

                // A caller that is not logged in gets no reply at all, not an error code.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }
                // The bag must carry the updated entity at index 0 and the set of bound identities
                // at index 1; a different type at either index makes the cast throw.
                BaseObject updateEntity = (BaseObject)messageBag.MessageData[0];
                HashSet<IdentityGUID> identityHash = (HashSet<IdentityGUID>)messageBag.MessageData[1];
                // The log detail is filled in before any lookup, so failure replies also record
                // which user was targeted.
                operatorLog.DetailContent = string.Format("用户名称：{0}，ID：{1}", updateEntity.Name, updateEntity.ID);
                string sql = string.Empty;
                string sql2 = string.Empty;

                
                
                // A null operator with result true is reported as ObjectNotFound, while result
                // false is reported as DBError.
                Operator.GetOperatorByIdentity(updateEntity.Identity, (result, operatorObj)=>
                {
                    if (operatorObj != null)
                    {
                        BaseObjectManagerCloud instanceManager;

                        // The cache manager is looked up by the entity's type ID; an unregistered
                        // type ends with ObjectNotFound before anything is saved.
                        if (BaseObjectManagerCloud.TryGetInstanceManager(updateEntity.Identity.TypeID, out instanceManager))
                        {
                            updateEntity.Update((isUpdate, errorStr) =>
                            {
                                if (isUpdate)
                                {
                                    // The cache is refreshed as soon as the entity saves, so if
                                    // the binding SQL below fails, the cache and entity already
                                    // hold the new values.
                                    instanceManager.UpdateCacheItem(updateEntity.Identity.TypeID, updateEntity.Identity.ID, updateEntity, true);

                                    //删除该用户对应的绑定关系
                                    sql = string.Format("delete from BindingService where TypeID = {0} and ID = {1} ;",
                                          (int)operatorObj.Identity.TypeID
                                        , operatorObj.Identity.ID);

                                    // A null or empty set leaves sql2 empty, so the batch only
                                    // deletes, clearing every binding for the user.
                                    if (identityHash != null && identityHash.Count > 0)
                                    {
                                        //更新用户对应的绑定关系
                                        identityHash.ToList().ForEach(c =>
                                        {
                                            // One insert is appended per bound identity. For
                                            // example, two identities give one delete followed by
                                            // two inserts, all keyed by the operator's type and
                                            // ID.
                                            sql2 += string.Format(@"
                                                    insert into [BindingService]
                                                               ([TypeID]
                                                               ,[ID]
                                                               ,[BindTypeID]
                                                               ,[BindID])
                                                         VALUES
                                                               ({0}
                                                               ,{1}
                                                               ,{2}
                                                               ,{3});", (int)operatorObj.Identity.TypeID
                                                                                , operatorObj.Identity.ID
                                                                                , (int)c.TypeID
                                                                                , c.ID);
                                        });
                                    }


                                    // The delete is placed ahead of the inserts in a single batch,
                                    // so the old bindings are replaced rather than added to.
                                    DBServiceHelper.DBService.ExcuteSqlNonQuery(sql+sql2, (erc, exception) => 
                                    {
                                        if (exception == null)
                                        {
                                            // A successful reply returns the updated entity to the
                                            // client.
                                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                        CloudResultCode.OK,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog,
                                                                        new List<object>() { updateEntity });
                                        }
                                        else
                                        {
                                            // On a SQL failure the reply carries the operator
                                            // object found by the lookup, not the updated entity.
                                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                             rndMsgID,
                                                                             CloudResultCode.DBError,
                                                                             messageBag.Head.OrderID,
                                                                             operatorLog,
                                                                             new List<object>() { operatorObj });
                                        }
                                    }, false);


                                }
                                else
                                {
                                    // A failed entity save sends DBError with no payload, and
                                    // neither the cache nor the bindings are touched.
                                    yktClientHandler.SendRespondMessageBag(communicator,
                                                                           rndMsgID,
                                                                           CloudResultCode.DBError,
                                                                           messageBag.Head.OrderID,
                                                                           operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                   rndMsgID,
                                                                   CloudResultCode.ObjectNotFound,
                                                                   messageBag.Head.OrderID,
                                                                   operatorLog);
                        }
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                               rndMsgID,
                                                               result ? CloudResultCode.ObjectNotFound : CloudResultCode.DBError,
                                                               messageBag.Head.OrderID,
                                                               operatorLog);
                    }
                });
            }
        }
    }

}
