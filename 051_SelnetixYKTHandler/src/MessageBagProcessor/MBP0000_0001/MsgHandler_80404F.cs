/*
 * Runs a parameterless request on one BH804 device for a logged-in client, with the handler found
 * by the string at message data index 0. A connected handler runs Msg0xBL804074Handler, and its
 * callback sends the outcome; otherwise DeviceOffline goes back at once. A null communicator or
 * message, or a client that is not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_80404F : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405071;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2061);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453647;
				string sN = (string)messageBag.MessageData[0];
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(sN);
					if (serverHander != null && serverHander.Device != null)
					{
						// The device's name, object type and ID go into the log detail before any
						// reply is sent.
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[]
						{
							serverHander.Device.Name,
							serverHander.Device.ObjectType,
							serverHander.Device.ID
						});
					}
					if (serverHander != null && serverHander.IsConnect)
					{
						serverHander.Msg0xBL804074Handler(delegate(YKTResultCode resultCode)
						{
							// The device's result code is forwarded unchanged, with no OK/failure
							// split, and the data list is empty in every case.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
						});
						// Returning keeps the DeviceOffline reply below from also being sent.
						return;
					}
					// A disconnected device gets DeviceOffline with an empty list.
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
				}
			}
		}
	}
}
