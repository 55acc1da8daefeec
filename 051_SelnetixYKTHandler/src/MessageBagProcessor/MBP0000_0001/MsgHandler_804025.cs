/*
 * Answers request 0x804025 by forwarding the request's door to the BH804 server handler registered
 * for the device's IP. It then replies with 0x904025 under the same order ID. The device must sit
 * at index 0 of the request data and the door at index 1. Clients that have not logged in, and
 * null inputs, get no reply.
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
	public class MsgHandler_804025 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 0x804025; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2022); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// The reply ID is derived from the request ID: 0x804025 + 0x100000 = 0x904025.
				int rndMsgID = 0x904025;
				var device = messageBag.MessageData[0] as
					Selnetix.DataStructure.MJNetDevice;
				var irDoor=messageBag.MessageData[1] as  Selnetix.DataStructure.BHCommDoor;

				if (yktClientHandler.HasLogin)
				{
					var serverHander = DeviceServerManager
						.Single.GetServerHander<BH804ServerHandler>(device.IP);
					if (serverHander != null&&serverHander.Device!=null)
					{
						// The log detail records the device's name, object type and ID as soon as
						// a handler with a device is found.
						operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
							serverHander.Device.Name,serverHander.Device.ObjectType,
							serverHander.Device.ID);
					}
					if (serverHander != null && serverHander.IsConnect)
					{

						// On an OK code the resultDoor value from the handler becomes the only
						// reply item. Other codes go back with no data attached.
						serverHander.Msg0xBL804040Handler(irDoor,
							(resultCode,resultDoor) =>
							{
								if (YKTResultCodeHelper.IsOK(resultCode))
								{
									yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
										YKTResultCode.OK,
										messageBag.Head.OrderID, operatorLog,new List<Object>() { resultDoor});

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
						// Sent when no handler exists for the IP or it is not connected, so the
						// client always learns the outcome once it is logged in.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					YKTResultCode.DeviceOffline,
					messageBag.Head.OrderID, operatorLog);
					}
				}

			}
		}
	}
}
