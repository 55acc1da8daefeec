/*
 * Sends a ReadCardSoundInfo payload to a connected BH804 device and reports the outcome to the
 * requesting client. The device is located by the IP of the MJNetDevice in element 0 and logged by
 * name, type and ID. The payload then goes to Msg0xBL804021Handler. The client's reply, under ID
 * 9453586 and the original OrderID, is sent only from that method's callback or from the offline
 * branch.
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
	public class MsgHandler_804012 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405010;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key223);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			// Reply ID for the offline branch; the callback writes the same 9453586 as a literal.
			int rndMsgID = 9453586;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			ReadCardSoundInfo readCardSoundInfo = messageBag.MessageData[1] as ReadCardSoundInfo;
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
				// Here the reply goes out before any contact with the device, with null data.
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				return;
			}
			serverHander.Msg0xBL804021Handler(readCardSoundInfo, delegate(YKTResultCode resultCode)
			{
				// Success sends an empty but non-null list, while failures forward the device's
				// code with null data.
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453586, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453586, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
