/*
 * Handles a client request aimed at one networked device. It looks up the BH804 server handler
 * registered under the device's IP, asks that handler to run its 804052 operation, and answers the
 * client from the completion callback. Every reply in this method uses the fixed reply ID in
 * rndMsgID and echoes the request's OrderID so the client can match it to its request. The shared
 * OperatorLog is filled with the device's name, type and ID before any reply and is passed along
 * with each response. Nothing is sent when the communicator or bag is null or the client has not
 * logged in.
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
	public class MsgHandler_804030 : BaseMessageBagProcessor
	{
		/// <summary>
		/// Differs from rndMsgID, which is the ID the replies carry.
		/// </summary>
		public override int MsgID { get { return 8405040; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2030); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453616;
				// MessageData[0] must be an MJNetDevice: any other type or a null item makes
				// deviceObj null, and deviceObj.IP below then throws.
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        // Set before the connection check, so the log names the device even when
                        // the reply is DeviceOffline.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// A handler that exists but is disconnected is answered the same way as a
					// missing one, with DeviceOffline.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // The reply is sent only from this callback, so the client hears nothing
                        // until the handler reports a result code; the as-cast yields null rather
                        // than throwing if deviceObj is not a BHCommDevice.
                        device.Msg0xBL804052Handler(deviceObj as BHCommDevice, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A success reply carries an empty list, while a failure reply
                                // carries a null payload and the device's own code.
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
