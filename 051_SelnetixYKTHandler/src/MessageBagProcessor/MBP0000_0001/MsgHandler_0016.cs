/*
 * Moves an object under a new parent when a client drags it. It first confirms that the source's
 * current parent can be loaded from its manager's cache. It then runs a chain of asynchronous
 * steps: detach from the old parent, remove the old relation, attach to the target, and add the
 * new relation. Each step starts only from the previous step's success callback, and any failed
 * step ends the chain with its own error result code. Full success replies OK, then saves the
 * source object and broadcasts a move notification. Personnel whose head portrait is missing get
 * it loaded before the chain starts.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 拖动对象
    /// </summary>
    public class MsgHandler_0016 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00000016; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2084); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                const int rndMsgID = YKTMessageID.YKT_0x00010016;
                if (!yktClientHandler.HasLogin)
                    return;
                // Payload layout: item 0 is the dragged object, item 1 is the drop target, and
                // item 2 is the source's ObjectType. The third item is unboxed with a direct cast,
                // which throws if it holds an incompatible type.
                BaseObject sourceObject = messageBag.MessageData[0] as BaseObject;
                BaseObject targetObject = messageBag.MessageData[1] as BaseObject;
                ObjectType sourceType = (ObjectType)messageBag.MessageData[2];

                // The log detail is built from a localized template, with the source name and the
                // target name passed as the first and second format arguments.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2246),
                  sourceObject.Name, targetObject.Name);

                // When the parent is Empty, nothing below runs and the request receives no
                // response.
                if (sourceObject.Parent != IdentityGUID.Empty)//验证父级是否为空，第一层set 被断开的
                {
                    var v = sourceObject.Parent;
                    BaseObjectManager manager;
                    // The parent's TypeID selects the manager. If no manager is registered for
                    // that type, the request fails with DBError.
                    if (BaseObjectManager.TryGetInstanceManager(v.TypeID, out manager))
                    {
                        // The cache lookup confirms the parent exists before any relation changes.
                        // A failed lookup replies DBError and leaves everything untouched.
                        manager.TryGetCacheItem(v.TypeID, v.ID, (result, getObject) =>
                        {
                            if (result)
                            {
                                // excuteAction only builds the chain here. It runs later, either
                                // at once or after the head portrait load, so both paths perform
                                // the same move.
                                Action excuteAction = () => yktClientHandler.RemoveChildIdentity(sourceObject, (isDelete, newSourceObj) =>
                                {
                                    // When isDelete is false, the source could not be detached
                                    // from its old parent. This is reported as RemoveChildIdentity
                                    // and no further steps run.
                                    if (isDelete)
                                    {
                                        //增加了新的同时，解除旧的关系
                                        yktClientHandler.RemoveRelation(sourceObject.Parent, sourceObject.Identity, isDeleteRelation =>
                                        {
                                            if (isDeleteRelation)
                                            {
                                                // Attaching to the target starts only after the old
                                                // relation has been removed. The newTargetObj
                                                // returned by this callback is the value later
                                                // passed to the move notification.
                                                yktClientHandler.AddChildIdentity(targetObject.Identity, sourceObject, (isAdd, newTargetObj) =>
                                                {
                                                    if (isAdd)
                                                    {
                                                        yktClientHandler.AddRelation(targetObject.Identity, sourceObject.Identity, (isAddRelation) =>
                                                        {
                                                            if (isAddRelation)
                                                            {
                                                                // The OK reply goes out before ModifyObject runs.
                                                                // The move notification is sent from ModifyObject's
                                                                // callback whatever resultCode2 holds, and it uses
                                                                // the sourceType taken from the request.
                                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                                                         messageBag.Head.OrderID, operatorLog, new List<object>());
                                                                yktClientHandler.ModifyObject(yktClientHandler.LoginOperator, sourceObject, (resultCode2, newObj, oldObj) =>
                                                                {
                                                                    YKTNotificationManager.SingleInstance.NotifyMoveObject(sourceObject, newTargetObj, sourceType);
                                                                });
                                                            }
                                                            else
                                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.AddRelationError,
                                                                messageBag.Head.OrderID, operatorLog, new List<object>());
                                                        });
                                                    }
                                                    else
                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.AddChildIdentityError,
                                                      messageBag.Head.OrderID, operatorLog, new List<object>());
                                                });
                                            }
                                            else
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.RemoveRelationError,
                                                messageBag.Head.OrderID, operatorLog, new List<object>());
                                        });


                                    }
                                    else
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.RemoveChildIdentity,
                                        messageBag.Head.OrderID, operatorLog, new List<object>());
                                });
                                // For personnel, a HeadPortraitBuff that is null or shorter than
                                // 100 bytes counts as not loaded. A 40-byte buffer, for example,
                                // triggers a fetch by ID before the move.
                                if (sourceObject != null && sourceObject.ObjectType == ObjectType.Personnel)
                                {
                                    var tmpPersonnel = sourceObject as Personnel;
                                    if (tmpPersonnel.HeadPortraitBuff == null || tmpPersonnel.HeadPortraitBuff.Length < 100)
                                    {
                                        Personnel.GetPersonnelHeadByID(new List<int> { tmpPersonnel.ID }, (resultDic) =>
                                        {
                                            // If the fetch returns no entry for this ID, the
                                            // buffer keeps its old value and the move still
                                            // proceeds.
                                            if (resultDic != null && resultDic.ContainsKey(tmpPersonnel.ID))
                                            {
                                                tmpPersonnel.HeadPortraitBuff = resultDic[tmpPersonnel.ID];//拿到头像数据
                                            }

                                            excuteAction();
                                        });
                                    }
                                    else
                                        excuteAction();
                                }
                                else
                                {
                                    // Objects that are not personnel move straight away.
                                    excuteAction();

                                }
                            }
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                            messageBag.Head.OrderID, operatorLog, new List<object>());

                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                          messageBag.Head.OrderID, operatorLog, new List<object>());
                }
            }
        }
    }
}
