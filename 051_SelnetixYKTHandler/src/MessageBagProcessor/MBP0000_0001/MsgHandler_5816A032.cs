/*
 * Passes a door action for one CU5816A device to its server handler and reports the outcome to the
 * client. The bag carries three items: the device, a byte list and a DoorAction. The device and
 * the action are written to the operator log with their own format text. The handler is found by
 * the device IP, and its callback result is returned under rndMsgID with the request's OrderID.
 * Unlike its neighbours, this handler does not test IsConnect before sending.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_5816A032 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364850;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2032);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// With a null communicator or bag nothing is sent back.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142066;
			// All three items are read before the login check, so the bag needs at least three.
			// The byte list uses as and may end up null. The DoorAction is an unboxing cast and
			// throws if its item is null.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			List<byte> list = messageBag.MessageData[1] as List<byte>;
			DoorAction doorAction = (DoorAction)messageBag.MessageData[2];
			// Clients that are not logged in receive no reply.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				// Comm_Key2238 takes a fourth argument, the door action, after the device's name,
				// type and ID.
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2238), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID, doorAction);
			}
			// Only a missing handler counts as offline here. A handler whose IsConnect is false
			// still receives the command, and its callback decides the result.
			if (serverHander == null)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
			}
			else
			{
				// The action, the byte list and the device are passed in that order; OK is
				// answered with an empty list, and any other code is returned without a payload.
				serverHander.Msg0xCU5816031Handler(doorAction, list, cU5816A, delegate (YKTResultCode resultCode)
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
					}
					else
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
					}
				});
			}
		}
	}
}
