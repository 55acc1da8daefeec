/*
 * Answers request 0x804026 by passing the request's door to the BH804 server handler looked up by
 * the device's IP. It replies with 0x904026 under the request's order ID. Index 0 of the request
 * data must be the device and index 1 the door. No reply is sent for a null communicator, a null
 * message or a client that has not logged in.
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
	public class MsgHandler_804026 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 0x804026; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2023); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// 0x904026 is the request ID plus 0x100000.
				int rndMsgID = 0x904026;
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
					// Without a connected handler the request is never forwarded; instead a
					// DeviceOffline reply goes out straight away.
					if (serverHander != null && serverHander.IsConnect)
					{

						// The callback gets only a result code. Success replies with an empty
						// list, while failure forwards the code itself to the client.
						serverHander.Msg0xBL804041Handler(irDoor,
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
