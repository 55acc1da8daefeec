/*
 * Asks a CU5816A device's server handler, found by the device IP, for data on the device and
 * returns it to the client. The request is forwarded only after the bag exists and the client has
 * logged in; the device is written to the operator log first. An absent or disconnected handler
 * yields DeviceOffline. Otherwise Msg0xCU5816028Handler's callback supplies a code and a CU5816A
 * result object, which is sent as the reply payload under rndMsgID with the request's OrderID.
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
	public class MsgHandler_5816A031 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364849;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2031);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// A null communicator or bag returns at once, with no reply.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142065;
			// The bag must have at least one item before the login check; a non-CU5816A item is
			// null here, and the IP lookup then throws.
			CU5816A cU5816A = messageBag.MessageData[0] as CU5816A;
			// A client that is not logged in is not answered.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cU5816A.IP);
			// The device's details go into the log before the reply, whichever way the request
			// ends.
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
				// On success the payload is a one-item list holding the returned CU5816A object;
				// on failure only the code goes back, and resultObj is ignored.
				serverHander.Msg0xCU5816028Handler(cU5816A, delegate (YKTResultCode resultCode, CU5816A resultObj)
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
						{
							resultObj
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
