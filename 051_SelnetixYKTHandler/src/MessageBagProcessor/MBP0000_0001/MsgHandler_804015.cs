/*
 * Sends a BanditAlarmType from a logged-in client to the matching BH804 controller and answers
 * with reply ID 9453589. The controller's handler is found by the IP of the MJNetDevice in element
 * 0. Without a connected handler the client gets DeviceOffline. With one, the alarm type goes to
 * Msg0xBL804024Handler, whose callback result decides the reply.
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
	public class MsgHandler_804015 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				// Message ID reported by this processor, paired with reply ID 9453589 below.
				return 8405013;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2006);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453589;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			// Unboxes element 1, so it must be a BanditAlarmType value; a null or other type
			// throws here.
			BanditAlarmType banditAlarmType = (BanditAlarmType)messageBag.MessageData[1];
			if (!yktClientHandler.HasLogin)
			{
				// Returning here sends nothing, so the client receives no reply for this request.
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
			serverHander.Msg0xBL804024Handler(banditAlarmType, delegate(YKTResultCode resultCode)
			{
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453589, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453589, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
