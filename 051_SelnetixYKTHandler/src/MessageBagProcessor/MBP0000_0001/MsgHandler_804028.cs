/*
 * Answers request 0x804028 by passing the request's door to the BH804 server handler registered
 * for the device's IP. It replies with 0x904028 under the request's order ID. The request data
 * holds the device at index 0 and the door at index 1. No reply goes out when the communicator or
 * the message is null, or when the client has not logged in.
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
	public class MsgHandler_804028 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 0x804028; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2025); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// 0x804028 + 0x100000 = 0x904028, which is the ID of the reply.
				int rndMsgID = 0x904028;
				var device = messageBag.MessageData[0] as
					Selnetix.DataStructure.MJNetDevice;
				var irDoor=messageBag.MessageData[1] as  Selnetix.DataStructure.BHCommDoor;

				if (yktClientHandler.HasLogin)
				{
					var serverHander = DeviceServerManager
						.Single.GetServerHander<BH804ServerHandler>(device.IP);
					if (serverHander != null&&serverHander.Device!=null)
					{
						operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
							serverHander.Device.Name,serverHander.Device.ObjectType,
							serverHander.Device.ID);
					}
					// The handler is used only when it exists and reports a connection; otherwise
					// the client is told DeviceOffline.
					if (serverHander != null && serverHander.IsConnect)
					{

						// The callback carries only a result code. An OK result sends back an
						// empty list, and a failure sends back the handler's code.
						serverHander.Msg0xBL804043Handler(irDoor,
							(resultCode) =>
							{
								if (YKTResultCodeHelper.IsOK(resultCode))
								{
									yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
										YKTResultCode.OK,
										messageBag.Head.OrderID, operatorLog,new List<Object>());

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
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					YKTResultCode.DeviceOffline,
					messageBag.Head.OrderID, operatorLog);
					}
				}

			}
		}
	}
}
