/*
 * Reads an authorization-related result from a device's BH804 server handler and returns it to the
 * client. The bag's only input is the device, which is used just to find the handler by IP and to
 * name the device in the operator log. For a connected handler, 804056 is run with nothing but a
 * callback. When the returned code passes IsOK, the client gets the returned object as the sole
 * payload item. Otherwise the client gets that code with no payload, or DeviceOffline if there is
 * no usable handler. The request's OrderID ties every reply to its request.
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
	public class MsgHandler_804033 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405043; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2033); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453619;
				// Must be an MJNetDevice; if it is null, deviceObj.IP throws below.
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        // The device details come from the handler's own Device, not from
                        // deviceObj, and this step is skipped when the handler has no Device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// A missing handler or a disconnected handler yields DeviceOffline.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // No device argument is passed; which device answers depends only on the
                        // handler picked by IP.
                        device.Msg0xBL804056Handler((resultCode, resultAuthorize) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // resultAuthorize becomes the single payload element, and failure
                                // replies send null instead.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultAuthorize }, 0);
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
