/*
 * Sends a BHCommDoor to the BH804 device matched by IP and returns a result dictionary to the
 * client under reply ID 9453590. After the login check and handler lookup, an absent or
 * disconnected handler produces DeviceOffline. Otherwise Msg0xBL804025Handler gets the door object
 * and a callback that receives both an overall result code and a Dictionary<int, YKTResultCode>.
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
	public class MsgHandler_804016 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405014;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2007);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453590;
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			// Element 1 is read with as, so a wrong type reaches the device handler as null.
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
			serverHander.Msg0xBL804025Handler(bHCommDoor, delegate(YKTResultCode resultCode, Dictionary<int, YKTResultCode> resultDic)
			{
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					// On an overall OK the reply code is OK, and the dictionary of individual
					// codes reaches the client as the single element of the data list.
					yktClientHandler.SendRespondMessageBag(communicator, 9453590, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
					{
						resultDic
					}, 0);
					return;
				}
				// On failure the dictionary is dropped and only the code is returned.
				yktClientHandler.SendRespondMessageBag(communicator, 9453590, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
