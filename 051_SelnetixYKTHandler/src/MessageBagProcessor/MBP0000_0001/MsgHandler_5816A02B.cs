/*
 * Answers a client request for one CU5816A device by relaying it to that device's server handler.
 * A request is only relayed after the bag is present and the client has logged in; the handler is
 * looked up by IP and the device is written into the operator log. An absent or disconnected
 * handler is answered with DeviceOffline. Otherwise the result comes from Msg0xCU5816027Handler's
 * callback, and each reply uses rndMsgID plus the request's OrderID.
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
	public class MsgHandler_5816A02B : BaseMessageBagProcessor
	{
		public override int MsgID => 92364843;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2027);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// A null communicator or bag ends the call silently, with nothing sent back.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142059;
			// The bag needs at least one item here even for clients that are not logged in; a
			// non-CU5816A item gives null, which fails at the IP lookup.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			// An unauthenticated client is dropped without any response.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			// Filled in before any reply so that both reply paths log the device name, type and
			// ID.
			if (serverHander != null && serverHander.Device != null)
			{
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
			}
			else
			{
				// The client hears nothing until this callback runs; an OK code is answered with
				// an empty payload list, and any other code is passed back unchanged with no
				// payload.
				serverHander.Msg0xCU5816027Handler(cU5816A, delegate (YKTResultCode resultCode)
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
