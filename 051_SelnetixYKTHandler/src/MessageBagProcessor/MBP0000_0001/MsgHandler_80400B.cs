/*
 * Sends a DeviceAlarmType from a logged-in client to one BH804 device. The IP of the MJNetDevice
 * at message data index 0 finds the server handler, and index 1 is unboxed as DeviceAlarmType, so
 * it must be boxed as that enum or its underlying type. A connected handler runs
 * Msg0xBL804015Handler and replies from its callback; otherwise DeviceOffline is returned. A null
 * communicator or message, or a client that is not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_80400B : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405003;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key182);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453579;
				MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
				DeviceAlarmType deviceAlarmType = (DeviceAlarmType)messageBag.MessageData[1];
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
					if (serverHander != null && serverHander.Device != null)
					{
						// Filled before any reply, because the same operatorLog is passed with
						// every SendRespondMessageBag call.
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[]
						{
							serverHander.Device.Name,
							serverHander.Device.ObjectType,
							serverHander.Device.ID
						});
					}
					if (serverHander != null && serverHander.IsConnect)
					{
						serverHander.Msg0xBL804015Handler(deviceAlarmType, delegate(YKTResultCode resultCode)
						{
							if (resultCode.IsOK())
							{
								// Success sends an empty data list; a failure forwards the
								// device's code with null data.
								yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>(), 0);
								return;
							}
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
						});
						// Prevents a second, DeviceOffline reply after the callback has answered.
						return;
					}
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				}
			}
		}
	}
}
