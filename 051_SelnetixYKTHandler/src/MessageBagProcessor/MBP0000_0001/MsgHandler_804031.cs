/*
 * Serves a device query. The device named in the bag is looked up by IP among the BH804 server
 * handlers, and a connected handler is asked to run 804051. The object that operation returns is
 * passed back to the client as the single payload item. Replies are tied to the request through
 * its OrderID and always use the fixed ID in rndMsgID. The operator log records the device before
 * the outcome is known. If the bag or communicator is null, or the client is not logged in, the
 * method returns without replying.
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
	public class MsgHandler_804031 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405041; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2031); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453617;
				// If the first item is not an MJNetDevice, deviceObj is null and the IP lookup
				// below throws before any reply is sent.
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        // This runs whether or not the handler is connected, so even offline
                        // replies log which device was meant.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// Both a missing handler and a disconnected handler are answered with
					// DeviceOffline.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // The callback gets both a result code and a result object; the object is
                        // forwarded only when the code passes IsOK.
                        device.Msg0xBL804051Handler(deviceObj as BHCommDevice, (resultCode, resultObj) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // resultObj is wrapped as the only element of the payload list,
                                // and on failure the payload is null.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultObj }, 0);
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
