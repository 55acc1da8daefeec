/*
 * Runs the 804057 operation with an AreaType on a device and, once the device accepts it, removes
 * the card authorizations stored for that device. The device and the area type come from the first
 * two bag items, and the handler is found by the device's IP. The steps are chained through
 * callbacks. The client's reply is sent only after the local removal finishes, and that reply is
 * OK even if the removal failed. A failed removal is only written to the error log. If the device
 * rejects the operation, local authorizations are left untouched and the device's code is
 * returned.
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
	public class MsgHandler_804034 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405044; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2034); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453620;
				// A null or non-MJNetDevice item makes devObj null, and the IP lookup then throws.
				MJNetDevice devObj = messageBag.MessageData[0] as MJNetDevice;
				// Cast straight from the bag item; a value that is not a boxed AreaType or its
				// underlying number throws here, before the login check.
				AreaType areaType = (AreaType)messageBag.MessageData[1];
				if (yktClientHandler.HasLogin)
				{
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// The local authorizations are removed only on this path, so a missing or
					// offline handler leaves them in place.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        device.Msg0xBL804057Handler(areaType, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Runs only after the device reports success, keyed by
                                // devObj.Identity rather than by the IP used for the handler
                                // lookup.
                                CardAuthorize.RemoveCardAuthorize(devObj.Identity, (isOK, result) =>
                                {
                                    if (!isOK)
                                    {
                                        // The entry records the device name, its identity and the
                                        // reason returned by RemoveCardAuthorize.
                                        Selnetix.Comm.Log.WriteLog(string.Format("移除设备：{0} 标识：{1} 的授权时删除该设备的所有权限失败 原因：{2}", devObj.Name, devObj.Identity, result), LogLevel.Error);
                                    }

                                    // Sent on both branches of isOK, so the client cannot tell
                                    // from this reply whether the local cleanup succeeded.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { }, 0);
                                });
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
