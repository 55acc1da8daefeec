/*
 * Forwards a SmogAlarmType to the BH804 device registered under the requesting device's IP. The
 * device's result returns to the client under reply ID 9453588 and the request's OrderID. Only a
 * logged-in client proceeds, and an absent or disconnected handler is answered with DeviceOffline
 * straight away. Otherwise Msg0xBL804023Handler is called and its callback builds the reply.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_804014 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405012;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2005);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453588;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			// Element 1 must be a boxed SmogAlarmType; anything else, null included, makes this
			// cast throw.
			SmogAlarmType smogAlarmType = (SmogAlarmType)messageBag.MessageData[1];
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				// Set whenever a handler with a Device exists, so the log also names the device
				// when the offline reply follows.
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				return;
			}
			serverHander.Msg0xBL804023Handler(smogAlarmType, delegate(YKTResultCode resultCode)
			{
				// Only OK yields a data list, an empty one; other codes are relayed with null.
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453588, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453588, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
