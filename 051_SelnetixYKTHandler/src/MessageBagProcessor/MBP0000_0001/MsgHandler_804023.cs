/*
 * Answers request 0x804023 by sending the request's door to the BH804 server handler looked up by
 * the device's IP. The result comes back to the client as 0x904023 with the request's order ID.
 * The device is expected at index 0 of the request data and the door at index 1. Logged-out
 * clients and null inputs get no reply.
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
	public class MsgHandler_804023 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 0x804023; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2020); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// 0x904023 is the request ID with 0x100000 added, the same pairing that every
				// handler in this group uses.
				int rndMsgID = 0x904023;
				var device = messageBag.MessageData[0] as
					Selnetix.DataStructure.MJNetDevice;
				var irDoor=messageBag.MessageData[1] as  Selnetix.DataStructure.BHCommDoor;

				if (yktClientHandler.HasLogin)
				{
					var serverHander = DeviceServerManager
						.Single.GetServerHander<BH804ServerHandler>(device.IP);
					if (serverHander != null&&serverHander.Device!=null)
					{
						// The format arguments are the device name, the object type and the ID, in
						// that order.
						operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
							serverHander.Device.Name,serverHander.Device.ObjectType,
							serverHander.Device.ID);
					}
					if (serverHander != null && serverHander.IsConnect)
					{

						// An OK result returns the door object handed back by the handler as the
						// only reply item. Any other code is sent back with no data.
						serverHander.Msg0xBL804038Handler(irDoor,
							(resultCode,resultDoorObj) =>
							{
								if (YKTResultCodeHelper.IsOK(resultCode))
								{
									yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
										YKTResultCode.OK,
										messageBag.Head.OrderID, operatorLog,new List<Object>() { resultDoorObj});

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
						// Reached when no handler is registered for the IP or the handler reports
						// it is not connected.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					YKTResultCode.DeviceOffline,
					messageBag.Head.OrderID, operatorLog);
					}
				}

			}
		}
	}
}
