/*
 * Creates a new operator object from the BaseObject in the first data item. An empty name is
 * rejected with NameIsNull. Otherwise the name is looked up with Operator.GetOperatorByFullName:
 * an existing operator yields OperatorNameExist, while a free name leads to a fresh ID from
 * ObjectIDManager, a database insert and, on success, adding the object to its type's instance
 * cache. Replies are sent from inside these callbacks.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 16-IDManage（ID管理）添加对象。
    /// </summary>
    public class MsgHandler_0010 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0010;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2078);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null)
            {
                return;
            }

            int rndMsgID = 0x00010010;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            var operatorObj = messageBag.MessageData[0] as BaseObject;
            // IsNullOrEmpty treats both a null name and "" as missing.
            if (string.IsNullOrEmpty(operatorObj.Name))
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NameIsNull,
                    messageBag.Head.OrderID, operatorLog);
                return;
            }

            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2245), operatorObj.Name);
            // The callback receives a success flag and the operator found under that full name, if
            // any. When the flag is false, this handler sends no reply.
            Operator.GetOperatorByFullName(operatorObj.Name, (result, getObject) =>
            {
                if (result)
                {
                    // A null operator with a successful lookup means the name is not taken, so
                    // creation can proceed.
                    if (getObject == null)
                    {
                        // Both conditions must hold: an instance manager must exist for the
                        // object's type, and a new ID must be issued for it. If either fails,
                        // nothing is inserted and no reply is sent.
                        if (BaseObjectManager.TryGetInstanceManager(operatorObj.ObjectType, out var instanceManager)
                            && ObjectIDManager.Single.TryGetObjectID(operatorObj.ObjectType, out var newObjectID))
                        {
                            // The new ID is set before Insert, so the stored record, the cache key
                            // and the echoed object all carry the same ID.
                            operatorObj.ID = newObjectID;
                            operatorObj.Insert((isInsert, errorStr) =>
                            {
                                if (isInsert)
                                {
                                    // The cache is updated only after the insert reports success,
                                    // so a rejected insert never reaches the cache.
                                    instanceManager.AddCacheItem(operatorObj.ObjectType, operatorObj.ID,
                                        operatorObj);
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        YKTResultCode.OK, messageBag.Head.OrderID,
                                        operatorLog, new List<object>() { operatorObj });
                                    return;
                                }
                                // A failed insert returns DBError with no data; errorStr is not
                                // forwarded to the client.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                    YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                            });
                        }
                    }
                    else
                    {
                        // On a name clash, the submitted object is echoed back along with
                        // OperatorNameExist.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                            YKTResultCode.OperatorNameExist, messageBag.Head.OrderID, operatorLog,
                            new List<object>() { operatorObj });
                    }
                }
            });
        }
    }
}
