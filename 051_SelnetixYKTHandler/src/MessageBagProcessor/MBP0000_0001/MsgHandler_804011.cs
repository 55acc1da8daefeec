/*
 * Relays a MainEngineInfo from a logged-in client to the BH804 device found by IP, then answers
 * the client. The device's name, type and ID go into the operator log when a handler is found. The
 * request stops with DeviceOffline if no connected handler exists. Otherwise Msg0xBL804020Handler
 * receives the payload plus a callback that sends the reply under ID 9453585 with the request's
 * OrderID.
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
	public class MsgHandler_804011 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8405009;
			}
		}

		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key2003);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 9453585;
			// Element 0 must be the device and element 1 the payload; as yields null on a wrong
			// type instead of throwing.
			MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
			MainEngineInfo mainEngineInfo = messageBag.MessageData[1] as MainEngineInfo;
			// A client that has not logged in gets no reply at all, not even an error code.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			// An unknown IP and a disconnected controller both produce the same
			// DeviceOffline reply.
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				return;
			}
			serverHander.Msg0xBL804020Handler(mainEngineInfo, delegate(YKTResultCode resultCode)
			{
				// OK replies carry an empty data list, and any other code is passed back unchanged
				// with null data.
				if (YKTResultCodeHelper.IsOK(resultCode))
				{
					yktClientHandler.SendRespondMessageBag(communicator, 9453585, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
					return;
				}
				yktClientHandler.SendRespondMessageBag(communicator, 9453585, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
			});
		}
	}
}
