/*
 * Handles message 0x0005, which saves changes to an existing object through
 * YKTClientHandler.ModifyObject; its callback replies with the new object on success. For
 * personnel with a non-blank code, it first scans every personnel node in PersonnelTree for a
 * different ID holding that code. If none does, it looks up the cached record, and when the sent
 * head portrait is missing or short it loads the stored one before modifying. The modify call is
 * held in a delegate, so each branch either runs it or sends its own rejection.
 */
using System;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x0005; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1166); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00010005;
            if (!yktClientHandler.HasLogin) return;
            BaseObject modifyObj = messageBag.MessageData[0] as BaseObject;
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2244), modifyObj.ObjectType, modifyObj.ID, modifyObj.Name);

            // The callback chooses the reply. On OK it sets the log summary from the sent object
            // and replies with newObject; otherwise it forwards resultCode.
            Action excuteAction = () =>
            {
                yktClientHandler.ModifyObject(yktClientHandler.LoginOperator, modifyObj,
                    (resultCode, newObject, oldObject) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2251), LanguageManager.GetString(modifyObj.ObjectType), modifyObj.Name);
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { newObject });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
            };

            // Only personnel go through the code and head-portrait steps; any other type, or a
            // null object, is modified at once.
            if (modifyObj != null && modifyObj.ObjectType == ObjectType.Personnel)
            {
                Dictionary<int, BaseViewNode> personnelDic;
                // With no node map or no personnel entry, every check is skipped and the modify
                // runs directly.
                if (PersonnelTree.Single.AllNodeDic != null && PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic))
                {
                    bool isExists = false;
                    string newPCode = (modifyObj as Personnel).PCode;
                    // A blank code skips both the duplicate scan and the head-portrait step.
                    if (!string.IsNullOrWhiteSpace(newPCode))
                    {
                        foreach (var item in personnelDic)
                        {
                            Personnel tmpPersonnel = item.Value.ObjectInfo as Personnel;
                            // The object's own ID is excluded, so keeping an unchanged code is not
                            // a duplicate. For example, saving ID 7 with code A01 passes when only
                            // node 7 holds A01, but fails when node 9 holds it.
                            if (tmpPersonnel.PCode == newPCode && tmpPersonnel.ID != modifyObj.ID)
                            {
                                isExists = true;
                            }
                        }
                        Log.WriteLog("修改人员 是否存在 " + isExists.ToString(), LogLevel.Info);
                        if (!isExists)
                        {
                            Personnel tmpPersonnel = modifyObj as Personnel;
                            BaseObjectManager objMgr;
                            // The cache lookup by type and ID confirms the object still exists; a
                            // missing entry replies ObjectNotFound.
                            if (BaseObjectManager.TryGetInstanceManager(tmpPersonnel.ObjectType, out objMgr))
                            {
                                objMgr.TryGetCacheItem<ObjectType, int, BaseObject>(tmpPersonnel.ObjectType, tmpPersonnel.ID,
                                    delegate (bool result, BaseObject oldObject)
                                    {
                                        if (oldObject != null)
                                        {
                                            // A buffer that is null or shorter than 100 bytes is
                                            // treated as no image, and the stored portrait is
                                            // fetched by ID before modifying. For example, a
                                            // 40-byte buffer is replaced, while a 5000-byte buffer
                                            // is kept as sent.
                                            if (tmpPersonnel.HeadPortraitBuff == null || tmpPersonnel.HeadPortraitBuff.Length < 100)
                                            {
                                                List<int> idLst = new List<int>() { tmpPersonnel.ID };
                                                Personnel.GetPersonnelHeadByID(idLst, (resultDic) =>
                                                        {
                                                            if (resultDic != null && resultDic.ContainsKey(tmpPersonnel.ID))
                                                            {
                                                                // If the fetch returns nothing for this ID, the sent
                                                                // buffer stays as it is and the modify still runs.
                                                                tmpPersonnel.HeadPortraitBuff = (resultDic[tmpPersonnel.ID]);
                                                            }
                                                            excuteAction.Invoke();
                                                        });
                                            }
                                            else
                                            {
                                                excuteAction.Invoke();
                                            }
                                        }
                                        else
                                        {
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog);
                                        }
                                    });
                            }

                        }
                        else
                        {
                            // Another personnel already holds this code, so nothing is modified.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.PersonnelCodeIsExist, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        excuteAction.Invoke();
                    }
                }
                else
                {
                    excuteAction.Invoke();
                }
            }
            else
            {
                excuteAction.Invoke();
            }
        }

    }
}
