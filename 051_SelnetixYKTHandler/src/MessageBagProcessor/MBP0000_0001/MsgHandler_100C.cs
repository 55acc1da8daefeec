/*
 * Answers an SDK request for one person looked up by numeric ID, the first payload item. It
 * follows the same path as the code-based lookup of message 4107. The tree node becomes a
 * Personnel_SDK carrying its parent node's name as department and the numbers of its bound cards,
 * and it is sent back as the only item of an OK reply. An unknown ID gives PersonnelNoExist, and
 * an empty payload or an exception gives MsgError. With the SDK setting off nothing is sent.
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
    /// 读取人员信息－－通信协议编号 0x0000000C
    /// 与 SDK 集成
    /// </summary>
    public class MsgHandler_100C : BaseMessageBagProcessor
    {
        /// <summary>
        /// 4108 in decimal is 0x100C.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 4108; //0x0000000C
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2408);
            }
        }

        /// <summary>
        /// Nothing is sent when communicator or messageBag is null.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // SDK off: the request is only logged and left unanswered.
                if (!Config.SystemSettingConfig.Single.UseSDK)//未开启SDK功能
                {
                    Log.WriteLog("未开启SDK功能",LogLevel.Error);
                }
                else
                {
                    int commMsgID = YKTMessageID.SDK_0x0001000C;//发送命令

                    try
                    {
                        if (messageBag.MessageData.Count>0)
	                    {
                            // A non-int first element throws and is answered as
                            // MsgError.
                            int personnelID = (int)messageBag.MessageData[0];

                            // GetNode is called with an int here, unlike the string-code lookup of
                            // message 4107.
                            var personnelNode = PersonnelTree.Single.GetNode(personnelID);
                            if (personnelNode != null)
                            {
                                var personnel = Personnel_SDK.Create(personnelNode.ObjectInfo as Personnel);
                                //获取卡号信息
                                List<string> cardList = new List<string>();
                                // A null card result is treated as no cards; the reply still goes
                                // out with OK and an empty list.
                                var tmpCards = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                if (tmpCards !=null)
                                {
                                    tmpCards.ForEach(c=>
                                    {
                                        cardList.Add(c.CardNo);
                                    });
                                }
                                // Department comes from the parent node's name, not from the
                                // Personnel object.
                                personnel.Department = personnelNode.Parent.NodeName;
                                personnel.CardNoList = cardList;

                                // The payload of the reply is a list holding exactly one
                                // Personnel_SDK.
                                yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { personnel });
                            }
                            else
                            {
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
                        // Exceptions are logged with their message and answered with MsgError.
                        Log.WriteLog(string.Format("处理 SDK_0x0000000C 命令异常 原因：{0}", ex.Message),LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, commMsgID, YKTResultCode.MsgError, messageBag.Head.OrderID, operatorLog, new List<object>());//通信接收包错误
                    }
                } 
            }
        }
    }
}
