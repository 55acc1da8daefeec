/*
 * Updates an object using the BaseObject in the first data item. The existing operator is looked
 * up by the submitted object's Identity. When it is found and an instance manager exists for its
 * type, the submitted object is written with Update and then placed in that manager's cache, and
 * the reply echoes it back with OK. Lookup outcomes without an operator are mapped to
 * ObjectNotFound or DBError.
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
    /// 18-IDManage（ID管理）修改对象。
    /// </summary>
    public class MsgHandler_0012 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0012;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2080);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x00010012;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            var objData = messageBag.MessageData[0] as BaseObject;
            // The log detail records the submitted object's Name and ID before any lookup takes
            // place.
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243), objData.Name,
                objData.ID);
            Operator.GetOperatorByIdentity(objData.Identity, (result, operatorObj) =>
            {
                // The found operatorObj only confirms that the object exists; the submitted
                // objData is what gets written and cached.
                if (operatorObj != null)
                {
                    // As in the delete handler, the unbraced else pairs with
                    // TryGetInstanceManager, so a missing instance manager yields ObjectNotFound.
                    if (BaseObjectManager.TryGetInstanceManager(objData.Identity.TypeID, out var instanceManager))
                        objData.Update(
                            (isUpdate,
                            errorStr) =>
                            {
                                if (isUpdate)
                                {
                                    // The cache is refreshed only after Update reports success,
                                    // keyed by the submitted object's type ID and ID.
                                    instanceManager.UpdateCacheItem(objData.Identity.TypeID,
                                        objData.Identity.ID, objData, true);

                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                        new List<object>() { objData });
                                    return;
                                }
                                // A failed update returns DBError with no data, and the cache is
                                // left unchanged.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                    YKTResultCode.DBError, messageBag.Head.OrderID,
                                    operatorLog);
                            });
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                            YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog);
                    return;
                }
                // No operator with result true gives ObjectNotFound, and result false gives
                // DBError.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    result ? YKTResultCode.ObjectNotFound : YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
            });
        }
    }
}
