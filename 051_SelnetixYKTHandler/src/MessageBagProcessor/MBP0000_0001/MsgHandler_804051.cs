/*
 * Sends one BHCommDoor to a BH804 device chosen by the string at message data index 0 and returns
 * the door object that the callback reports. Index 1 is read with an as-cast, so an item of
 * another type arrives as null. A connected handler runs Msg0xBL804076Handler; otherwise
 * DeviceOffline is returned with an empty list. A null communicator or message, or a client that
 * is not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_804051 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405073;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2063);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453649;
				string sN = (string)messageBag.MessageData[0];
				BHCommDoor doorObj = messageBag.MessageData[1] as BHCommDoor;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(sN);
					if (serverHander != null && serverHander.Device != null)
					{
						// Written before any reply, since operatorLog is handed to
						// SendRespondMessageBag.
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[]
						{
							serverHander.Device.Name,
							serverHander.Device.ObjectType,
							serverHander.Device.ID
						});
					}
					if (serverHander != null && serverHander.IsConnect)
					{
						serverHander.Msg0xBL804076Handler(doorObj, delegate(YKTResultCode resultCode, BHCommDoor newDoorObj)
						{
							// The result code passes through unchanged, and the data always holds
							// a single item, the callback's door object.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>
							{
								newDoorObj
							}, 0);
						});
						// Returning here keeps the callback's reply as the only one sent.
						return;
					}
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
				}
			}
		}
	}
}
