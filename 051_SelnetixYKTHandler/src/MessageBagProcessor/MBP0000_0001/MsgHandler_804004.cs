/*
 * Forwards ten device settings from a logged-in client to one BH804 device and reports the
 * outcome. Eleven message data items are read by position: the MJNetDevice at index 0 supplies the
 * IP that finds the server handler, and indexes 1 to 10 are cast to the types Msg0xBL804008Handler
 * takes, in the same order they are passed to it. A connected handler replies through its callback
 * with the per-setting result dictionary; otherwise DeviceOffline is returned straight away. A
 * null communicator or message, or a client that is not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_804004 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get
			{
				return 8404996;
			}
		}
		public override string Descript
		{
			get
			{
				return LanguageManager.GetString(CommKey.Comm_Key1992);
			}
		}
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453572;
				MJNetDevice mJNetDevice = messageBag.MessageData[0] as MJNetDevice;
				// These casts unbox, so the sender must box each item as the expected type: an int
				// boxed at index 3, for example, throws InvalidCastException instead of becoming a
				// ushort, and a misplaced item fails the same way.
				SaveRecordMode saveRecord = (SaveRecordMode)messageBag.MessageData[1];
				FQHMode fQHAlgorithm = (FQHMode)messageBag.MessageData[2];
				ushort authInfoLength = (ushort)messageBag.MessageData[3];
				ReadCardDataValidataMode readCardMode = (ReadCardDataValidataMode)messageBag.MessageData[4];
				bool showIPInfo = (bool)messageBag.MessageData[5];
				bool keepAlwayOpen = (bool)messageBag.MessageData[6];
				bool enableTimeValid = (bool)messageBag.MessageData[7];
				bool enable3_4GMode = (bool)messageBag.MessageData[8];
				bool readCardNumberIsForward = (bool)messageBag.MessageData[9];
				bool defaultRecoveryPower = (bool)messageBag.MessageData[10];
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mJNetDevice.IP);
					if (serverHander != null && serverHander.Device != null)
					{
						// The detail is written before any reply goes out because operatorLog
						// travels with SendRespondMessageBag; a handler whose Device is null
						// leaves it untouched.
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[]
						{
							serverHander.Device.Name,
							serverHander.Device.ObjectType,
							serverHander.Device.ID
						});
					}
					if (serverHander != null && serverHander.IsConnect)
					{
						serverHander.Msg0xBL804008Handler(saveRecord, fQHAlgorithm, authInfoLength, readCardMode, showIPInfo, keepAlwayOpen, enableTimeValid, enable3_4GMode, readCardNumberIsForward, defaultRecoveryPower, delegate(Dictionary<int, YKTResultCode> resultCodeDic)
						{
							// The reply is always OK here; per-setting outcomes travel in the
							// dictionary, so the client must inspect it.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>
							{
								resultCodeDic
							}, 0);
						});
						// Without this return the DeviceOffline reply below would be sent as well
						// as the callback's reply.
						return;
					}
					// Reached when no handler matches the IP or the handler is not connected.
					yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
				}
			}
		}
	}
}
