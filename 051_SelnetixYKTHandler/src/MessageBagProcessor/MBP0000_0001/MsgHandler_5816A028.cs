/*
 * Forwards a client request for one CU5816A device to that device's server handler and answers the
 * client. It checks the bag and the client's login, finds the handler by the device's IP, and
 * writes the device into the operator log. It then either replies DeviceOffline at once or passes
 * the request to Msg0xCU5816026Handler and replies from its callback. Every reply goes out under
 * rndMsgID, not MsgID, and echoes the request's OrderID.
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
	public class MsgHandler_5816A028 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364840;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2025);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// With a null communicator or bag the method returns and no reply of any kind is sent.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142056;
			// MessageData[0] is read before the login check, so the bag must hold at least one
			// item; an item that is not a CU5816A becomes null here, and the IP lookup below then
			// throws.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			// Clients that are not logged in get no reply, not even an error code.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			// The detail text is set before either reply, so the offline reply and the callback
			// reply both log the device's name, type and ID.
			if (serverHander != null && serverHander.Device != null)
			{
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			// A missing handler and a disconnected one are both reported as DeviceOffline.
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
			}
			else
			{
				// No reply exists until the handler invokes this callback; success sends OK with
				// an empty payload list, and failure sends the handler's own code with no payload
				// argument.
				serverHander.Msg0xCU5816026Handler(cU5816A, delegate (YKTResultCode resultCode)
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
