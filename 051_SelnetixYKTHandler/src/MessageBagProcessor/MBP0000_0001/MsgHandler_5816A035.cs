/*
 * Reads the card authorization list for one area type from a CU5816A device through its server
 * handler and returns it to the client. The bag carries an MJNetDevice, whose IP locates the
 * handler, and an AreaType, which is passed to Msg0xCU5816034Handler. After the login and
 * connection checks, the callback's list is sent as the reply payload, tagged with rndMsgID and
 * the request's OrderID.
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
	public class MsgHandler_5816A035 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364853;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2035);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// A null communicator or bag ends the call with no reply.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142069;
			// Both items are read ahead of the login check. A wrong device type becomes null and
			// fails at devObj.IP, and a null second item makes the AreaType unboxing throw.
			MJNetDevice devObj = messageBag.MessageData[0] as MJNetDevice;
			AreaType areaType = (AreaType)messageBag.MessageData[1];
			// An unauthenticated client receives nothing back.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devObj.IP);
			// The device is logged before the reply on every path past this point.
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
				// The reply is sent only when this callback fires with a code and the list of
				// AuthorizeCardInfo64 entries.
				serverHander.Msg0xCU5816034Handler(areaType, delegate (YKTResultCode resultCode, List<AuthorizeCardInfo64> authorizeList)
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						// The whole list is one payload item: with three cards the payload still
						// has Count 1, and its single element holds the three entries.
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
						{
							authorizeList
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
