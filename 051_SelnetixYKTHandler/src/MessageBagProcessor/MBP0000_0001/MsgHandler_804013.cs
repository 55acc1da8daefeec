/*
 * Passes a fire-fighting alarm type from a logged-in client to the BH804 controller whose IP
 * matches the device in element 0, and replies under ID 9453587. Lookup and logging happen first.
 * The result code given to the callback of Msg0xBL804022Handler then decides whether the client
 * sees OK with an empty list or the failing code with no data.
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
	public class MsgHandler_804013 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				// Request ID this processor reports; its reply ID differs (9453587).
				return 8405011;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2004);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453587;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			// An unboxing cast: element 1 must hold a boxed FireFightingAlarmType, otherwise an
			// exception is thrown, unlike the as cast on element 0.
			FireFightingAlarmType fireFightingAlarmType = (FireFightingAlarmType)messageBag.MessageData[1];
			// The login check runs after unpacking, so a wrong element 1 throws even for a
			// logged-out client, who otherwise gets no reply.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			// Without a live connection the client gets DeviceOffline at once and nothing is
			// sent to the device.
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				return;
			}
			serverHander.Msg0xBL804022Handler(fireFightingAlarmType, delegate(YKTResultCode resultCode)
			{
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453587, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453587, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
