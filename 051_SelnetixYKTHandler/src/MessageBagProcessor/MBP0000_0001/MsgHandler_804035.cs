/*
 * Fetches an authorization list for one area from a device through its BH804 server handler. The
 * bag supplies the device and the AreaType. The handler is found by the device's IP and must be
 * connected. 804058 is then run with the area type, and the list it returns is sent to the client
 * as one payload item when the code passes IsOK. Any other code is returned with no payload. A
 * missing or disconnected handler gets DeviceOffline. The operator log records the device before
 * the request is made, and each reply carries the request's OrderID and the fixed ID in rndMsgID.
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
	public class MsgHandler_804035 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405045; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2035); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453621;
				// Both items are read before the login check, so a malformed bag throws even for a
				// client that is not logged in.
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
				AreaType areaType = (AreaType)messageBag.MessageData[1];
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        // Device details for the log come from the handler's Device, so no log
                        // detail is set when the handler exists but has no Device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// A missing handler or a disconnected handler is reported as
					// DeviceOffline.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // The area type is passed unchanged; the callback returns the code and the
                        // list together.
                        device.Msg0xBL804058Handler(areaType, (resultCode, authorizeList) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The whole list is one element of the payload, not spread out
                                // item by item.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { authorizeList }, 0);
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
