/*
 * Deletes an operator identified by the IdentityGUID in the first data item. The operator is
 * resolved with Operator.GetOperatorByIdentity. If it is found and an instance manager exists for
 * its type, it is deleted from the database and then removed from that manager's cache, and an OK
 * reply with an empty list follows. Lookup outcomes without an operator are mapped to
 * ObjectNotFound or DBError according to the lookup's success flag.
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
    /// 17-IDManage（ID管理）删除对象。
    /// </summary>
    public class MsgHandler_0011 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0011;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2079);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x00010011;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            var objIdentity = (IdentityGUID)messageBag.MessageData[0];
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243),
                objIdentity.TypeID, objIdentity.ID);
            // The callback receives the lookup's success flag and the operator found, if any;
            // every reply in this handler comes from inside it.
            Operator.GetOperatorByIdentity(objIdentity, (result, operatorObj) =>
            {
                if (operatorObj != null)
                {
                    // The unbraced if/else pairs the else with TryGetInstanceManager, so a found
                    // operator whose type has no instance manager yields ObjectNotFound.
                    if (BaseObjectManager.TryGetInstanceManager(objIdentity.TypeID,
                        out var instanceManager))
                        operatorObj.Delete(
                            (isDelete, errorStr) =>
                            {
                                if (isDelete)
                                {
                                    // The cache entry is removed only after the database delete
                                    // succeeds, so a failed delete leaves the cached operator in
                                    // place.
                                    instanceManager.DeleteCacheItem(objIdentity.TypeID, objIdentity.ID,
                                        operatorObj);

                                    // Success is signalled by OK together with an empty, non-null
                                    // data list.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                        new List<object>());
                                    return;
                                }
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                    YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                            });
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                            YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog);
                    // This return covers both branches above and keeps the no-operator reply below
                    // from also being sent.
                    return;
                }
                // No operator found with result true gives ObjectNotFound, and result false gives
                // DBError; for example, a lookup that succeeds but matches nothing gives
                // ObjectNotFound.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    result ? YKTResultCode.ObjectNotFound : YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
            });
        }
    }
}
