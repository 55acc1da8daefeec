/*
 * Sends a BHCommDoor to the connected BH804 device found by IP and returns the door object that
 * the device's handler reports back. Lookup, logging and the DeviceOffline branch follow the same
 * pattern as the other handlers. Msg0xBL804026Handler's callback provides a result code and a
 * BHCommDoor, and the reply goes out under ID 9453591 with the request's OrderID.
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
	public class MsgHandler_804017 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				// Message ID for this processor; its replies use 9453591.
				return 8405015;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2008);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453591;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			// The request's door is read with as, while the door returned in the reply comes from
			// the callback.
			BHCommDoor bHCommDoor = messageBag.MessageData[1] as BHCommDoor;
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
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
			serverHander.Msg0xBL804026Handler(bHCommDoor, delegate(YKTResultCode resultCode, BHCommDoor resultDoorObj)
			{
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					// The returned door is the single element of the data list and is sent only on
					// OK; a failure sends the code with null data and no door.
					yktClientHandler.SendRespondMessageBag(communicator, 9453591, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
					{
						resultDoorObj
					}, 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453591, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
