/*
 * Returns the card authorizations of one person to an SDK client. The numeric person ID comes from
 * the first payload item and must match a node in the shared PersonnelTree. The authorizations are
 * then loaded by ID, each is converted to CardAuthorize_SDK, and they are sent from the load
 * callback as one list inside the reply payload. A failed load gives DBError, an unknown ID gives
 * PersonnelNoExist, and an empty payload or an exception gives MsgError. With the SDK setting off
 * nothing is sent.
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
    /// 读取人员卡号 0x0000000F
    /// 与 SDK 集成
    /// </summary>
    public class MsgHandler_100F : BaseMessageBagProcessor
    {
        public const int MAX_COUNT = 50;

        /// <summary>
        /// 4111 in decimal is 0x100F.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 4111; //0x0000000F
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2411);
            }
        }

        /// <summary>
        /// Nothing is sent when communicator or messageBag is null.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // SDK off: the request is only logged, with no reply.
                if (!Config.SystemSettingConfig.Single.UseSDK)//未开启SDK功能
                {
                    Log.WriteLog("未开启SDK功能",LogLevel.Error);
                }
                else
                {
                    int commMsgID = YKTMessageID.SDK_0x0001000F;//发送命令

                    try
                    {
                        if (messageBag.MessageData.Count>0)
	                    {
                            // A direct cast: a non-int payload throws InvalidCastException, which
                            // the catch turns into MsgError.
                            int personnelID = (int)messageBag.MessageData[0];

                            var personnelNode = PersonnelTree.Single.GetNode(personnelID);
                            if (personnelNode != null)
                            {
                                var personnel = personnelNode.ObjectInfo as Personnel;
                                // The detail text is set before the load, so it is present for
                                // both replies sent from the callback.
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243), ObjectType.Personnel, personnelID);

                                // Authorizations are loaded by person ID; the tree node only
                                // proves the person exists.
                                CardAuthorize.GetCardAuthorize(personnelID, (isOK, authorizeList)=>
                                {
                                    if (isOK)
                                    {
                                        List<CardAuthorize_SDK> tmpList = new List<CardAuthorize_SDK>();

                                        // A null or empty list still counts as success and is sent
                                        // as an empty list.
                                        if (authorizeList!=null && authorizeList.Count>0)
                                        {
                                            authorizeList.ForEach(c=>
                                            {
                                                tmpList.Add(CardAuthorize.ConvertToSDK(c));
                                            });
                                        }

                                        // The payload holds one element, the whole list, not one
                                        // element per authorization.
                                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { tmpList });//卡权限
                                    }
                                    else
                                    {
                                        // A failed load is reported as DBError with an empty
                                        // payload.
                                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>());//获取失败
                                    }
                                });
                            }
                            else
                            {
                                // The ID has no node in the tree, so no load is made.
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
                        Log.WriteLog(string.Format("处理 SDK_0x0000000F 命令异常 原因：{0}", ex.Message),LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
                    }
                } 
            }
        }
    }
}
