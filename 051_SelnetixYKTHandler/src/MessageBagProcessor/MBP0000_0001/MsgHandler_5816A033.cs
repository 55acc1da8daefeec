/*
 * Gets authorization capacity information from a CU5816A device's server handler and returns it to
 * the client. The device in the bag is used only to find the handler by IP and to fill the
 * operator log. Msg0xCU5816032Handler itself receives just the callback. Missing or disconnected
 * handlers get DeviceOffline. Otherwise the AuthorizeCapacityInfo from the callback is sent under
 * rndMsgID with the request's OrderID.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_5816A033 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364851;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2033);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// A null communicator or bag ends the call without any reply.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142067;
			// The bag must hold at least one item even for clients that are not logged in; a
			// non-CU5816A item becomes null and fails at the IP lookup.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			// An unauthenticated client is ignored with no response.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			// The device is logged before either outcome, so the log has the device whether it was
			// offline or answered.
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
				// No device object is passed: the looked-up handler alone determines which device
				// is queried. The reply waits for this callback.
				serverHander.Msg0xCU5816032Handler(delegate (YKTResultCode resultCode, AuthorizeCapacityInfo resultAuthorize)
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						// The payload is a one-item list holding the capacity info; a failed code
						// is returned without it.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
						{
							resultAuthorize
						});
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
