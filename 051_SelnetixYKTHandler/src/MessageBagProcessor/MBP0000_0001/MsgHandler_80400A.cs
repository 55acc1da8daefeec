/*
 * Sends a SpeechSoundSwitchInfo setting to one BH804 device on behalf of a logged-in client. The
 * handler is looked up by the string at message data index 0, and index 1 holds the setting; the
 * as-cast leaves it null if that item has another type. A connected handler runs
 * Msg0xBL804014Handler and replies from its callback; otherwise DeviceOffline is sent at once. A
 * null communicator or message, or a client that is not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_80400A : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405002;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key1998);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453578;
				string sN = (string)messageBag.MessageData[0];
				SpeechSoundSwitchInfo speechSoundInfo = messageBag.MessageData[1] as SpeechSoundSwitchInfo;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(sN);
					if (serverHander != null && serverHander.Device != null)
					{
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[]
						{
							serverHander.Device.Name,
							serverHander.Device.ObjectType,
							serverHander.Device.ID
						});
					}
					if (serverHander != null && serverHander.IsConnect)
					{
						serverHander.Msg0xBL804014Handler(speechSoundInfo, delegate(YKTResultCode resultCode)
						{
							if (resultCode.IsOK())
							{
								// Success replies with an empty but non-null data list, while
								// failure replies carry the device's code and null data.
								yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
								return;
							}
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
						});
						// Returning stops the DeviceOffline reply from following the callback's
						// reply.
						return;
					}
					// A null handler, meaning no match for the string, also ends here, because it
					// fails the connection test above.
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				}
			}
		}
	}
}
