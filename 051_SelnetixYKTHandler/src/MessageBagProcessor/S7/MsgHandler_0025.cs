/*
 * Writes one card authorization to the S7 controller at a given IP and, when the controller
 * accepts it, stores it through CardAuthorize.AddCardAuthorize. The card's AuthorizeType picks the
 * device call: Main uses Msg0x00000020Handler, User uses Msg0x00000021Handler and NumOfTime uses
 * Msg0x00000022Handler. The client reply carries the device's result code. A missing or
 * disconnected handler gives DeviceOffline, and a client without login is not answered.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
	public class MsgHandler_0025 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			 get{ return 393765;}
		}
		public override string Descript
		{
            get { return LanguageManager.GetString(CommKey.Comm_Key2201); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (null == communicator || null == messageBag)
			{
				return;
			}

            int rndMsgID = 459301;
			// Index 0 is the controller IP and index 1 the CardAuthorize; AuthorizeParams is read
			// as S7AuthorizeParamsInfo below, so any other params type gives null there.
			string ip = (string)messageBag.MessageData[0];
            CardAuthorize cardAuthorize = messageBag.MessageData[1] as CardAuthorize;

            if (yktClientHandler.HasLogin)
            {
                OS_S7ServerHandler devServerHander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                if (devServerHander != null && devServerHander.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devServerHander.Device.Name, devServerHander.Device.ObjectType, devServerHander.Device.ID);
                }

                if (devServerHander != null && devServerHander.IsConnect)
                {
                    // The numeric AuthorizeType is cast to UserCardTypeS7; a value other than
                    // Main, User or NumOfTime falls to default, which returns without sending any
                    // reply.
                    UserCardTypeS7 cardType = (UserCardTypeS7)(cardAuthorize.AuthorizeParams as S7AuthorizeParamsInfo).AuthorizeType;
                    switch (cardType)
                    {
                        case UserCardTypeS7.Main:
                            devServerHander.Msg0x00000020Handler(cardAuthorize, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Storage is only attempted after the controller returns an OK
                                    // code, so a device failure never calls AddCardAuthorize.
                                    CardAuthorize.AddCardAuthorize(cardAuthorize, (dbOK) =>
                                    {
                                        if (!dbOK)
                                        {
                                            Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", cardAuthorize.PersonnelName, cardAuthorize.CardNo));
                                        }
                                    });
                                }
                                // Sent outside the AddCardAuthorize callback, so the reply code is
                                // the device's code even when storage fails; that failure only
                                // reaches the log.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
							});
                            break;
						case UserCardTypeS7.User:
							// User and NumOfTime cards follow the same device-then-store flow
							// through their own handler, and the reply carries an empty data list
							// whether or not the device succeeded.
							devServerHander.Msg0x00000021Handler(cardAuthorize, (resultCode) =>
							{
								if(YKTResultCodeHelper.IsOK(resultCode))
								{
									CardAuthorize.AddCardAuthorize(cardAuthorize, (dbOK) =>
									{
										if (!dbOK)
										{
											Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", cardAuthorize.PersonnelName, cardAuthorize.CardNo));
										}
									});
								}
								yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
							});
							break;
						case UserCardTypeS7.NumOfTime:
							devServerHander.Msg0x00000022Handler(cardAuthorize, (resultCode) =>
							{
								if(YKTResultCodeHelper.IsOK(resultCode))
								{
									CardAuthorize.AddCardAuthorize(cardAuthorize, (dbOK) =>
									{
										if (!dbOK)
										{
											Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", cardAuthorize.PersonnelName, cardAuthorize.CardNo));
										}
									});
								}
								yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
							});
							break;
                        default:
                            return;
                    }
                }
                else
                {
                    // Unlike the other S7 handlers here, the DeviceOffline reply includes an empty
                    // data list.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                }
			}
		}
	}
}
