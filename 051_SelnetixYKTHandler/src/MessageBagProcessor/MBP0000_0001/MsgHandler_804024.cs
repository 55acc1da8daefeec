/*
 * Answers request 0x804024 by giving the request's door to the BH804 server handler for the
 * device's IP. It replies with 0x904024 under the request's order ID. The request data carries the
 * device at index 0 and the door at index 1. Nothing is sent if the communicator or the message is
 * null, or if the client has not logged in.
 */
using System;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using System.Windows.Controls;
using Selnetix.Language;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_804024 : BaseMessageBagProcessor
	{ 
		public override int MsgID
		{
			get { return 0x804024; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2021); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 0x904024;
				var device = messageBag.MessageData[0] as
					Selnetix.DataStructure.MJNetDevice;
				var irDoor=messageBag.MessageData[1] as  Selnetix.DataStructure.BHCommDoor;

				if (yktClientHandler.HasLogin)
				{
					var serverHander = DeviceServerManager
						.Single.GetServerHander<BH804ServerHandler>(device.IP);
					// The log detail depends only on finding a handler with a device, not on
					// whether that handler is connected.
					if (serverHander != null&&serverHander.Device!=null)
					{
						operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
							serverHander.Device.Name,serverHander.Device.ObjectType,
							serverHander.Device.ID);
					}
					if (serverHander != null && serverHander.IsConnect)
					{

						// Unlike the door handlers, this callback's second argument, resultDic, is
						// forwarded as the single reply item when the result is OK. Failures send
						// just the code.
						serverHander.Msg0xBL804039Handler(irDoor,
							(resultCode,resultDic) =>
							{
								if (YKTResultCodeHelper.IsOK(resultCode))
								{
									yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
										YKTResultCode.OK,
										messageBag.Head.OrderID, operatorLog,new List<Object>() { resultDic });

								}
								else
								{
									yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
										resultCode,
										messageBag.Head.OrderID, operatorLog);
								}

						});
					}
					else
					{
						// DeviceOffline covers both the absence of a handler and a disconnected
						// one.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					YKTResultCode.DeviceOffline,
					messageBag.Head.OrderID, operatorLog);
					}
				}

			}
		}
	}
}
