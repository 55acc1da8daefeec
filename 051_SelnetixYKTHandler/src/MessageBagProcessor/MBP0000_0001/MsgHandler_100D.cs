/*
 * Applies an SDK client's edit to one existing person. The incoming Personnel_SDK is found in the
 * shared PersonnelTree by its ID, and its fields are written onto the cached Personnel. A snapshot
 * taken first lets every rejection put the old values back. Before saving, the new staff code is
 * checked against all other people in the tree and the person is confirmed in the object manager's
 * cache. The save runs through the client handler, and the reply is sent from its callback with
 * either the saved object or the save's result code. With the SDK setting off nothing is sent.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Http;
using Selnetix.YKT.DBManager;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 修改人员信息－－通信协议编号 0x0000000D
    /// 与 SDK 集成
    /// </summary>
    public class MsgHandler_100D : BaseMessageBagProcessor
    {
        /// <summary>
        /// 4109 in decimal is 0x100D.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 4109; //0x0000000D
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2409);
            }
        }

        /// <summary>
        /// Returns without a reply when communicator or messageBag is null.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // SDK off: only an error is logged, and no reply is sent.
                if (!Config.SystemSettingConfig.Single.UseSDK)//未开启SDK功能
                {
                    Log.WriteLog("未开启SDK功能",LogLevel.Error);
                }
                else
                {
                    // All replies from this handler, including those sent later from callbacks,
                    // use this ID and the request's OrderID.
                    int commMsgID = YKTMessageID.SDK_0x0001000D;//发送命令

                    try
                    {
                        if (messageBag.MessageData.Count>0)
	                    {
                            // An "as" cast gives null for a wrong payload type, and the next line
                            // then throws NullReferenceException, which ends in the catch as
                            // MsgError.
                            Personnel_SDK sdkPersonnel = messageBag.MessageData[0] as Personnel_SDK;

                            //判断人员是否存在
                            var personnelNode = PersonnelTree.Single.GetNode(sdkPersonnel.ID);
                            if (personnelNode != null)
                            {
                                //首先取出要修改的人员对象
                                Personnel getPersonnel = personnelNode.ObjectInfo as Personnel;
                                // Create runs before the Update below, so this snapshot holds the
                                // values as they were in the tree.
                                Personnel_SDK oldPersonnel = Personnel_SDK.Create(getPersonnel);

                                // Copies the incoming fields onto the cached Personnel object
                                // itself, before the duplicate-number check. If a later check
                                // rejects the request or the save fails, the values kept in
                                // oldPersonnel are copied back.
                                sdkPersonnel.Update(getPersonnel);

                                //转换完后再次修改
                                Action excuteAction = (()=>
                                {
                                    //如果头像空了,从数据库中去查询
                                    if (getPersonnel.HeadPortraitBuff == null || getPersonnel.HeadPortraitBuff.Length < 100)
                                    {
                                        // excuteAction starts here. If the portrait buffer is null
                                        // or under 100 bytes, the stored portrait for this ID is
                                        // requested and, when the result has an entry for the ID,
                                        // written onto getPersonnel. The save follows.
                                        List<int> personIDList = new List<int>() { getPersonnel.ID };

                                        Personnel.GetPersonnelHeadByID(personIDList, resultDic => 
                                        {
                                            if (resultDic != null && resultDic.ContainsKey (getPersonnel.ID))
                                            {
                                                getPersonnel.HeadPortraitBuff = resultDic[getPersonnel.ID];
                                            }
                                        });
                                    }

                                    // Saves the edited cached object as the logged-in operator;
                                    // the client gets its reply only from this callback.
                                    yktClientHandler.ModifyObject(yktClientHandler.LoginOperator, getPersonnel,
                                        (resultCode, newObject, oldObject) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode))
                                            {
                                                // On success the operator log text names the object
                                                // type and the person, and the reply carries the
                                                // object returned by the save.
                                                operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2251), LanguageManager.GetString(getPersonnel.ObjectType), getPersonnel.Name);
                                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { newObject });
                                            }
                                            else
                                            {
                                                // On failure the snapshot is written back onto the
                                                // cached person, and the save's own result code is
                                                // passed to the client.
                                                oldPersonnel.Update(getPersonnel);
                                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                            }
                                        }, null);
                                });

                                #region 工号重复判断
                                //工号重复判断
                                var tmpDic = new Dictionary<int, CustomControl.BaseViewNode>();
                                // The staff-code check needs the tree's dictionary of Personnel
                                // nodes; when that dictionary is missing, the code is not checked
                                // and the save runs directly.
                                if (PersonnelTree.Single.AllNodeDic !=null && PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel,out tmpDic))
                                {
                                    bool isExist = false;
                                    string editNo = getPersonnel.PCode;
                                    // A blank or whitespace-only code skips both the duplicate
                                    // scan and the cache check below and goes straight to the
                                    // save.
                                    if (!string.IsNullOrWhiteSpace(editNo))
                                    {
                                        foreach (var tmpItem in tmpDic)
                                        {
                                            var tmpPersonnel = tmpItem.Value.ObjectInfo as Personnel;
                                            // A match only counts as a duplicate when it belongs
                                            // to another ID. Example: editing ID 5 to code A01
                                            // while ID 7 holds A01 sets isExist, but ID 5 keeping
                                            // its own A01 does not.
                                            if (tmpPersonnel.PCode == editNo)//工号已存在
                                            {
                                                if (tmpPersonnel.ID != getPersonnel.ID)
                                                {
                                                    isExist = true;
                                                }
                                            }
                                        }

                                        // Written at Error level whatever the result of the scan.
                                        Log.WriteLog("修改人员 是否存在 "+isExist.ToString(),LogLevel.Error);

                                        if (!isExist)
                                        {
                                            //从缓存中确认人员是否存在
                                            BaseObjectManager objectManager;
                                            if (BaseObjectManager.TryGetInstanceManager(getPersonnel.ObjectType, out objectManager))
                                            {
                                                // Confirms the person in the object manager's cache:
                                                // a found item leads to the save, while no item
                                                // restores the snapshot and answers
                                                // PersonnelNoExist.
                                                objectManager.TryGetCacheItem<ObjectType, int, BaseObject>(getPersonnel.ObjectType, getPersonnel.ID, (result, oldObject) =>
                                                {
                                                    if (oldObject != null)
                                                    {
                                                        excuteAction();
                                                    }
                                                    else
                                                    {
                                                        oldPersonnel.Update(getPersonnel);
                                                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.PersonnelNoExist, messageBag.Head.OrderID, operatorLog);//不存在人员ID
                                                    }
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // Duplicate code: the snapshot is restored and
                                            // PersonnelCodeIsExist is returned without saving.
                                            oldPersonnel.Update(getPersonnel);
                                            yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.PersonnelCodeIsExist, messageBag.Head.OrderID, operatorLog);//工号已存在
                                        }
                                    }
                                    else
                                    {
                                        // With no code to compare, the save runs without the cache
                                        // check.
                                        excuteAction();
                                    }
                                }
                                else
                                {
                                    excuteAction();
                                } 
                                #endregion
                            }
                            else
                            {
                                // The ID in the payload has no node in the tree, so nothing was
                                // changed.
                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.PersonnelNoExist, messageBag.Head.OrderID, operatorLog, new List<object>());//人员 ID 错误
                            }
	                    }
	                    else
	                    {
		                    yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
	                    }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions thrown in this method, such as from a payload that is not a
                        // Personnel_SDK, are logged and answered with MsgError.
                        Log.WriteLog(string.Format("处理 SDK_0x0000000D 命令异常 原因：{0}", ex.Message),LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID,YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
                    }
                } 
            }
        }
    }
}
