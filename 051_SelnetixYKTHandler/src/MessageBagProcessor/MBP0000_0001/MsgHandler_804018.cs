/*
 * Passes a BHCommDoor from a logged-in client to the BH804 device whose IP matches element 0 and
 * reports a plain result under reply ID 9453592. A missing or disconnected handler gets
 * DeviceOffline at once. Otherwise Msg0xBL804027Handler runs with a callback that replies OK with
 * an empty list or the failing code with null data.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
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
	public class MsgHandler_804018 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				// Message ID reported for this processor; replies use 9453592.
				return 8405016;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2009);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			// Used only on the offline reply; the callback repeats the value as a literal.
			int rndMsgID = 9453592;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			BHCommDoor bHCommDoor = messageBag.MessageData[1] as BHCommDoor;
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			// Lookup is by IP alone, typed as BH804ServerHandler.
			BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				return;
			}
			// No reply is sent here; the client hears back only when the callback runs.
			serverHander.Msg0xBL804027Handler(bHCommDoor, delegate(YKTResultCode resultCode)
			{
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453592, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453592, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
