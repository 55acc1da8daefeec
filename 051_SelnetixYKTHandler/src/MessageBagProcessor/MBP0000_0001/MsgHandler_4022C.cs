/*
 * Forwards a logged-in client's DK402CommInfo request to the server handler that owns the target
 * door-control device, and returns the DK402CommInfo the handler produces. The device inside the
 * request picks the route: MJNetDevice-derived types go by IP to a DK402ServerHandler, and all
 * others are treated as serial-port devices served by an SP_DK402ServerHandler. Each route first
 * names the device in the operator log, then calls the handler if it is connected or otherwise
 * replies DeviceOffline. Replies go out as 0x5022C with the request's OrderID.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_4022C : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag, or a client that has not logged in, produces no
            // reply at all.
            if ((communicator != null) && (messageBag != null))
            {
                int rndMsgID = 0x5022C;
                // The payload is read as DK402CommInfo and cast to DevBaseInfo wherever its Device
                // is needed; the full DK402CommInfo is what the handler receives.
                DK402CommInfo info = messageBag.MessageData[0] as DK402CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // MJNetDevice and its subtypes take the network route; anything else is
                    // handled as a serial-port device.
                    if (BaseObject.IsSubclassOf(((DevBaseInfo) info).Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((((DevBaseInfo) info).Device as MJNetDevice).IP);
                        if (((serverHander != null) && (serverHander.Device != null)) && (serverHander != null))
                        {
                            // Written before any reply so the log passed with the response
                            // identifies the device; left untouched when no handler or device is
                            // found.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
                        }
                        if (((serverHander != null) && (serverHander.IsConnect == true)) && (serverHander != null))
                        {
                            // The reply is built inside this callback, so it is sent when the
                            // handler reports back; success returns the handler's DK402CommInfo,
                            // and failure returns only the code.
                            serverHander.Msg0x0004022CHandler(info, delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one both give
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // The serial lookup keys on the device object, not on an IP address.
                        SP_DK402ServerHandler handler2 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(((DevBaseInfo) info).Device as MJSerialPortDevice);
                        if (((handler2 != null) && (handler2.Device != null)) && (handler2 != null))
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler2.Device.Name, handler2.Device.ObjectType, handler2.Device.ID);
                        }
                        if (((handler2 != null) && (handler2.IsConnect == true)) && (handler2 != null))
                        {
                            // Same request object, callback and reply rules as the network route.
                            handler2.Msg0x0004022CHandler(info, delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo }, 0);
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

        public override string Descript =>
            LanguageManager.GetString(CommKey.Comm_Key2150);

        /// <summary>
        /// Request ID handled here; adding 0x10000 gives the reply ID 0x5022C.
        /// </summary>
        public override int MsgID =>
            0x4022C;
    }
}
