/*
 * Deletes one person on an SDK client's request. The person's numeric ID comes from the first
 * payload item and must match a node in the shared PersonnelTree. The delete then goes through the
 * client handler under the logged-in operator, and the reply is sent from its callback with the
 * delete's own result code. An unknown ID gives PersonnelNoExist, and an empty payload or an
 * exception gives MsgError. With the SDK setting off nothing is sent.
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

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 删除人员－－通信协议编号 0x0000000E
    /// 与 SDK 集成
    /// </summary>
    public class MsgHandler_100E : BaseMessageBagProcessor
    {
        /// <summary>
        /// 4110 in decimal is 0x100E.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 4110; //0x0000000E
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2410);
            }
        }

        /// <summary>
        /// No reply is sent when communicator or messageBag is null.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // SDK off: the request is logged, not answered.
                if (!Config.SystemSettingConfig.Single.UseSDK)//未开启SDK功能
                {
                    Log.WriteLog("未开启SDK功能",LogLevel.Error);
                }
                else
                {
                    int commMsgID = YKTMessageID.SDK_0x0001000E;//发送命令

                    try
                    {
                        if (messageBag.MessageData.Count>0)
	                    {
                            // A non-int first element throws here and is answered as
                            // MsgError by the catch.
                            int personnelID = (int)messageBag.MessageData[0];

                            var personnelNode = PersonnelTree.Single.GetNode(personnelID);
                            if (personnelNode != null)
                            {
                                var personnel = personnelNode.ObjectInfo as Personnel;
                                // The detail text is filled before the delete, so it is set
                                // whatever the outcome.
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243), ObjectType.Personnel, personnelID);

                                // The object to delete is named by type and ID rather than by the
                                // node found above; the request's message ID is passed along as
                                // the last argument.
                                yktClientHandler.DeleteObject(yktClientHandler.LoginOperator, new IdentityGUID(ObjectType.Personnel, personnelID), (deleteResultCode, deleteObj) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(deleteResultCode))
                                    {
                                        // The reply is sent before operatorLog.Content is set, so
                                        // the content line is written after the reply call has
                                        // taken the same log object.
                                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, deleteResultCode, messageBag.Head.OrderID, operatorLog);
                                        // A null deleted object leaves Content unchanged.
                                        if (deleteObj!=null)
                                        {
                                            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2250), LanguageManager.GetString(deleteObj.ObjectType), deleteObj.Name);
                                        }
                                    }
                                    else
                                    {
                                        // A failed delete passes its result code to the client as
                                        // is.
                                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, deleteResultCode, messageBag.Head.OrderID, operatorLog);
                                    }
                                }, messageBag.Head.MsgID);
                            }
                            else
                            {
                                // The ID has no node in the tree, so no delete is attempted.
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
                        // Exceptions, such as a non-int payload, are logged and answered with
                        // MsgError.
                        Log.WriteLog(string.Format("处理 SDK_0x0000000E 命令异常 原因：{0}", ex.Message),LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
                    }
                } 
            }
        }
    }
}
