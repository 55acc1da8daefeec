/*
 * Relays a client's CU5816A request to the device's server handler through Msg0xCU5816029Handler
 * and returns the outcome to the client. The steps are: drop bags without a communicator, drop
 * clients that are not logged in, and look up the handler by the device IP. The device is then
 * logged, and the client gets DeviceOffline or the callback's result. Replies are tagged with
 * rndMsgID and the incoming OrderID.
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
	public class MsgHandler_5816A030 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364848;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2030);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// Nothing is sent back when the communicator or bag is null.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142064;
			// Read ahead of the login check, so an empty MessageData throws even for clients that
			// are not logged in; a wrong item type turns into null and fails at the lookup.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			// Not being logged in ends the request with no response.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			// Logging the device before either reply means the offline reply and the callback
			// reply both record the device's name, type and ID.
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
				// The result reaches the client only when this callback is invoked: OK carries an
				// empty list, and other codes go back as they are, without a payload.
				serverHander.Msg0xCU5816029Handler(cU5816A, delegate (YKTResultCode resultCode)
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
