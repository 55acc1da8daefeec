/*
 * Answers a logged-in client's request for one device's AllFunctionInfo. The IP of the MJNetDevice
 * at message data index 0 selects its BH804ServerHandler, whose device fills the operator log
 * detail. If that handler is connected, Msg0xBL804007Handler is called and its callback sends the
 * reply; otherwise DeviceOffline goes back at once. A null communicator or message, or a client
 * that is not logged in, gets no reply at all.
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
	public class MsgHandler_804003 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8404995;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key1991);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				// Every reply from this handler carries this message ID and the request's order
				// ID, whatever the result.
				int rndMsgID = 9453571;
				MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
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
						serverHander.Msg0xBL804007Handler(delegate(YKTResultCode resultCode, AllFunctionInfo allFuncInfo)
						{
							if (resultCode.IsOK())
							{
								// Success carries a one-item data list holding the
								// AllFunctionInfo; a failure passes the device's result code on
								// with null data.
								yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new System.Collections.Generic.List<object>
								{
									allFuncInfo
								}, 0);
								return;
							}
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
						});
						// Returning here is what keeps the DeviceOffline reply below from also
						// being sent once the callback has replied.
						return;
					}
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				}
			}
		}
	}
}
