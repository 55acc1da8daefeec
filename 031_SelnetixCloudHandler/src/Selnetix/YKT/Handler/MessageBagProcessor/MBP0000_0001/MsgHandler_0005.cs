/*
 * Two user-management processors. Request 0x5000A adds an operator: it checks that the name is set
 * and unique, assigns a new object ID, inserts the operator, caches it and rewrites its
 * BindingService rows. Request 0x5000B deletes an operator, removes it from the cache and deletes
 * its BindingService rows. Each step starts inside the callback of the previous one, and replies
 * go out as 0x6000A or 0x6000B with the request's OrderID.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 新增用户
    /// </summary>
    public class MsgHandler_500A : Selnetix.Cloud.Handler.MessageBagProcessor.BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5000A; }
        }

        public override string Descript
        {
            get { return "新增用户"; }
        }

        /// <summary>
        /// Only communicator is null-checked here; a connection that is not logged in gets no
        /// reply.
        /// </summary>
        public override void ProcessMessageBag(Selnetix.Cloud.Handler.YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            //用户客户端发过来的消息
            if (communicator != null)
            {
                int rndMsgID = 0x6000A;
                if (yktClientHandler.HasLogin)
                {
                    // The first message data item is the operator to add. The second is the set of
                    // identities to bind it to, which may be null or empty.
                    var operatorObj = (BaseObject)messageBag.MessageData[0];
                    var identityHash = (HashSet<IdentityGUID>)messageBag.MessageData[1];

                    // An empty name is rejected with NameIsNull before any database access.
                    if (string.IsNullOrEmpty(operatorObj.Name))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.NameIsNull, messageBag.Head.OrderID, operatorLog);
                        return;
                    }

                    string sql = string.Empty;

                    operatorLog.DetailContent = string.Format("用户名：{0}", operatorObj.Name);

                    // A false result is treated as a query failure and answered with DBError. An
                    // existing operator with the same name is answered with OperatorNameExist,
                    // echoing the submitted object. Only a name that is not yet taken goes on to
                    // insertion.
                    Operator.GetOperatorByFullName(operatorObj.Name, (bool result, Operator getObject) =>
                        {
                            if (result)
                            {
                                if (getObject == null)
                                {
                                    int operatorID;
                                    BaseObjectManagerCloud instanceManager;
                                    // A manager for the type and a new object ID are both
                                    // required. Because of short-circuit evaluation, no ID is
                                    // requested when the manager lookup fails, and either failure
                                    // replies ObjectNotFound.
                                    if (BaseObjectManagerCloud.TryGetInstanceManager(operatorObj.ObjectType, out instanceManager)
                                        && ObjectIDManagerCloud.Single.TryGetObjectID(operatorObj.ObjectType, out operatorID))
                                    {
                                        string sql2 = string.Empty;
                                        // The ID is assigned before the insert, so the row, the
                                        // cache entry and the binding rows all use the same value.
                                        operatorObj.ID = operatorID;
                                        operatorObj.Insert((bool isInsert, string errorStr) =>
                                            {
                                                if (isInsert)
                                                {
                                                    // The operator is cached only after the insert
                                                    // succeeds.
                                                    instanceManager.AddCacheItem(operatorObj.ObjectType, operatorObj.ID, operatorObj);
                                                    // Existing binding rows for this identity are
                                                    // deleted first, so the batch leaves exactly the
                                                    // submitted bindings. For example, two bound
                                                    // identities give one delete followed by two insert
                                                    // statements.
                                                    sql = string.Format("delete from BindingService where TypeID = {0} and ID = {1} ;", (int)operatorObj.Identity.TypeID, operatorObj.Identity.ID);
                                                    if (identityHash != null && identityHash.Count > 0)
                                                    {
                                                        var identityList = identityHash.ToList();
                                                        identityList.ForEach(c =>
                                                        {
                                                            // Identity values are formatted directly into the
                                                            // SQL text as numbers.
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
                                                               ,{3});", (int)operatorObj.Identity.TypeID, operatorObj.Identity.ID, (int)c.TypeID, c.ID);
                                                        });
                                                    }
                                                    // The delete and the inserts run as one batch. With
                                                    // no bound identities, only the delete runs.
                                                    DataStructure.DBServiceHelper.DBService.ExcuteSqlNonQuery(sql + sql2, (int erc, Exception exception) =>
                                                    {
                                                        if (exception == null)
                                                        {
                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { operatorObj });
                                                        }
                                                        else
                                                        {
                                                            // DBError here means the operator is already
                                                            // inserted and cached but the binding update failed.
                                                            // The reply still carries the operator.
                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>() { operatorObj });
                                                        }
                                                    }, false);


                                                }
                                                else
                                                {
                                                    // A failed insert replies DBError with no data, and
                                                    // nothing is cached.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                                }
                                            });
                                    }
                                    else
                                    {
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog);
                                    }
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OperatorNameExist, messageBag.Head.OrderID, operatorLog, new List<object>() { operatorObj });
                                }
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                            }
                        });

                }
            }
        }
    }

    /// <summary>
    /// Processor for request 0x5000B; it deletes an operator identified by an IdentityGUID along
    /// with its bindings.
    /// </summary>
    public class MsgHandler_500B : Selnetix.Cloud.Handler.MessageBagProcessor.BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5000B; }
        }

        public override string Descript
        {
            get { return "删除用户"; }
        }

        public override void ProcessMessageBag(Selnetix.Cloud.Handler.YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            //用户客户端发过来的消息
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x6000B;
                string sql = string.Empty;
                if (yktClientHandler.HasLogin)
                {
                    // The first message data item must be the operator's IdentityGUID; it is cast
                    // directly.
                    var identityGuid = (IdentityGUID)messageBag.MessageData[0];
                    operatorLog.DetailContent = string.Format("用户类型：{0}，ID：{1}", identityGuid.TypeID, identityGuid.ID);

                    // Once an operator is returned, the lookup result flag is not consulted again.
                    Operator.GetOperatorByIdentity(identityGuid, (bool result, Operator operatorObj) =>
                        {
                            if (operatorObj != null)
                            {
                                BaseObjectManagerCloud instanceManager;
                                // The instance manager is found by the requested type; a type with
                                // no manager replies ObjectNotFound and nothing is deleted.
                                if (BaseObjectManagerCloud.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
                                {
                                    operatorObj.Delete((bool isDelete, string errorStr) =>
                                    {
                                        if (isDelete)
                                        {
                                            // The cache entry is removed only after the database
                                            // delete succeeds.
                                            instanceManager.DeleteCacheItem(identityGuid.TypeID, identityGuid.ID, operatorObj);
                                            // The binding cleanup uses the loaded operator's
                                            // Identity rather than the requested IdentityGUID.
                                            sql = string.Format("delete from BindingService where TypeID = {0} and ID = {1} ;", (int)operatorObj.Identity.TypeID, operatorObj.Identity.ID);
                                            DataStructure.DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (int erc, Exception exception) =>
                                            {
                                                if (exception == null)
                                                {
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { operatorObj });
                                                }
                                                else
                                                {
                                                    // DBError here means the operator is already deleted
                                                    // and uncached but its binding rows remain.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>() { operatorObj });
                                                }
                                            },false);

                                        }
                                        else
                                        {
                                            // A failed delete replies DBError and leaves the cache
                                            // unchanged.
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        }
                                    });
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog);
                                }
                            }
                            else
                            {
                                // With no operator returned, a true result means the query ran but
                                // matched nothing, so ObjectNotFound is sent. A false result means
                                // the query failed, so DBError is sent.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result ? CloudResultCode.ObjectNotFound : CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                            }
                        });


                }
            }
        }
    }
}
