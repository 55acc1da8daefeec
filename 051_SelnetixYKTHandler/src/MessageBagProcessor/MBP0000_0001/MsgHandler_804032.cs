/*
 * Carries a door command with a byte list to a device through its BH804 server handler. The
 * device, the byte list and a DoorAction are read from the first three bag items. After login, the
 * handler is found by the device's IP and the log records the device and the action. The handler's
 * 804055 operation then runs, and its result code alone decides the reply. Unlike its neighbours,
 * this processor answers DeviceOffline only when no handler exists. A handler that is present but
 * not connected still receives the command, and its result code is passed back.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_804032 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405042; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2032); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453618;
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
                // The as-cast yields null if the second item is not a List<byte>, and that null is
                // handed on to the handler unchanged.
                List<byte> pwList = messageBag.MessageData[1] as List<byte>;
                // All three items are read before the login check, so a malformed bag throws even
                // for a client that is not logged in.
                DoorAction action = (DoorAction)messageBag.MessageData[2];

				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        // This uses a different format string from the other processors, with the
                        // door action as a fourth argument after name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2238),
                            deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID, action);
                    }
                    // Only a missing handler is refused; IsConnect is not consulted here.
                    if (null != deviceServerHandler)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // The action, the byte list and the device are passed in that order; the
                        // reply is sent from the callback once the result code arrives.
                        device.Msg0xBL804055Handler(action, pwList, deviceObj as BHCommDevice, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { }, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        });
					}
					else
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
					}
				}
			}
		}
	}
}
