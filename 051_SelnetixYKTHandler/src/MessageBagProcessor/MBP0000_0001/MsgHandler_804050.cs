/*
 * Sends a BHCommDevice and its list of BHCommDoor objects to the matching BH804 device for a
 * logged-in client and returns the device and door list that the callback reports. Message data
 * index 0 holds the device, whose IP finds the handler, and index 1 the door list; both as-casts
 * give null on a type mismatch. A connected handler runs Msg0xBL804075Handler; otherwise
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
	public class MsgHandler_804050 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405072;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2062);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453648;
				BHCommDevice devObj = messageBag.MessageData[0] as BHCommDevice;
				System.Collections.Generic.List<BHCommDoor> doorList = messageBag.MessageData[1] as System.Collections.Generic.List<BHCommDoor>;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devObj.IP);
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
						serverHander.Msg0xBL804075Handler(devObj, doorList, delegate(YKTResultCode resultCode, BHCommDevice newDevObj, System.Collections.Generic.List<BHCommDoor> newDoorList)
						{
							// Whatever the result code, the reply data holds two items in a fixed
							// order, the device first and then the door list, so readers index
							// them by position.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>
							{
								newDevObj,
								newDoorList
							}, 0);
						});
						// Returning here ensures the callback's reply is the only one sent.
						return;
					}
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
				}
			}
		}
	}
}
