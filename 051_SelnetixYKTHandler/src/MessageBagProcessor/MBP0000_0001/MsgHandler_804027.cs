/*
 * Answers request 0x804027 by handing the request's door to the BH804 server handler found by the
 * device's IP. It answers with 0x904027 under the same order ID. The request data must carry the
 * device first and the door second. Logged-out clients and null inputs receive no reply.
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
	public class MsgHandler_804027 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 0x804027; }
		}

		public override string Descript
		{
			get { return LanguageManager.GetString(CommKey.Comm_Key2024); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
			YKTCommunication communicator,YKTMessageBag messageBag,OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// The reply ID is formed by adding 0x100000 to the request ID: 0x804027 becomes
				// 0x904027.
				int rndMsgID = 0x904027;
				var device = messageBag.MessageData[0] as
					Selnetix.DataStructure.MJNetDevice;
				var irDoor=messageBag.MessageData[1] as  Selnetix.DataStructure.BHCommDoor;

				if (yktClientHandler.HasLogin)
				{
					var serverHander = DeviceServerManager
						.Single.GetServerHander<BH804ServerHandler>(device.IP);
					// The log detail is set before the connection check, so a disconnected device
					// is still named in the log.
					if (serverHander != null&&serverHander.Device!=null)
					{
						operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
							serverHander.Device.Name,serverHander.Device.ObjectType,
							serverHander.Device.ID);
					}
					if (serverHander != null && serverHander.IsConnect)
					{

						// This is a code-only callback. An OK code replies with an empty data
						// list, and any other code is returned as is.
						serverHander.Msg0xBL804042Handler(irDoor,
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
						// This DeviceOffline reply also covers the case where no handler is found
						// at all.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					YKTResultCode.DeviceOffline,
					messageBag.Head.OrderID, operatorLog);
					}
				}

			}
		}
	}
}
