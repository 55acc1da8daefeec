/*
 * Answers an SDK request for one person looked up by a string code taken from the first payload
 * item. The matching node in the shared PersonnelTree is turned into a Personnel_SDK. That object
 * is given the parent node's name as its department and the numbers of the cards bound to the
 * person. It is returned as the single item of an OK reply. An unknown code, an empty payload or
 * an exception each get their own result code, and when the SDK setting is off nothing is sent.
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
    /// 读取人员信息－－通信协议编号 0x0000000B
    /// 与 SDK 集成
    /// </summary>
    public class MsgHandler_100B : BaseMessageBagProcessor
    {
        /// <summary>
        /// Message ID this handler answers to; 4107 in decimal is 0x100B.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 4107; //0x0000000B
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2407);
            }
        }

        /// <summary>
        /// With a null communicator or messageBag the method returns without sending any reply.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // With the SDK setting off only an error line is logged, and the client gets no
                // reply.
                if (!Config.SystemSettingConfig.Single.UseSDK)//未开启SDK功能
                {
                    Log.WriteLog("未开启SDK功能",LogLevel.Error);
                }
                else
                {
                    // Every reply below, success or error, uses this SDK reply ID and echoes the
                    // request's OrderID.
                    int commMsgID = YKTMessageID.SDK_0x0001000B;//发送命令

                    try
                    {
                        if (messageBag.MessageData.Count>0)
	                    {
                            // A direct string cast: a null element passes as null, while any other
                            // non-string type throws and is answered as
                            // MsgError.
                            string personnelCode = (string)messageBag.MessageData[0];

                            var personnelNode = PersonnelTree.Single.GetNode(personnelCode);
                            if (personnelNode != null)
                            {
                                var personnel = Personnel_SDK.Create(personnelNode.ObjectInfo as Personnel);
                                //获取卡号信息
                                List<string> cardList = new List<string>();
                                // A null result leaves cardList empty, so a person with no bound
                                // cards is still answered with OK and an empty CardNoList.
                                var tmpCards = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                if (tmpCards != null)
                                {
                                    tmpCards.ForEach(c =>
                                    {
                                        cardList.Add(c.CardNo);
                                    });
                                }
                                // The department is the name of the node directly above the person
                                // in the tree, not a field of the Personnel object.
                                personnel.Department = personnelNode.Parent.NodeName;
                                personnel.CardNoList = cardList;

                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { personnel });
                            }
                            else
	                        {
                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.PersonnelNoExist, messageBag.Head.OrderID, operatorLog, new List<object>());//人员不存在
	                        }
	                    }
	                    else
	                    {
		                    yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
	                    }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, such as a failed cast, is logged with its message and
                        // answered with MsgError.
                        Log.WriteLog(string.Format("处理 SDK_0x0000000B 命令异常 原因：{0}", ex.Message),LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
                    }
                } 
            }
        }
    }
}
