/*
 * Fetches a DK402CommInfo from the server handler that owns the door-control device named in a
 * logged-in client's request, and sends it back. The request's DevBaseInfo is used only to find
 * the device: MJNetDevice-derived types are looked up by IP among DK402ServerHandler instances,
 * and all others as serial-port devices among SP_DK402ServerHandler instances. Each route logs the
 * device's name, type and ID, then asks a connected handler or replies DeviceOffline. Replies use
 * ID 0x5022D and echo the request's OrderID.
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

    public class MsgHandler_4022D : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Returns silently, with no reply, on a null communicator or message bag, or when the
            // client is not logged in.
            if ((communicator != null) && (messageBag != null))
            {
                // Reply ID = request ID + 0x10000, here 0x4022D + 0x10000 = 0x5022D.
                int rndMsgID = 0x5022D;
                DevBaseInfo info = messageBag.MessageData[0] as DevBaseInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The device's object type, not the payload class, decides between the network
                    // and serial-port routes.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (((serverHander != null) && (serverHander.Device != null)) && (serverHander != null))
                        {
                            // Set before any reply so SendRespondMessageBag gets a log naming the
                            // device; skipped when no handler or device is found.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
                        }
                        if (((serverHander != null) && (serverHander.IsConnect == true)) && (serverHander != null))
                        {
                            // The handler gets no request data, only the callback; the reply is
                            // sent whenever that callback runs.
                            serverHander.Msg0x0004022DHandler(delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // An OK code returns the handler's DK402CommInfo as the only
                                    // data item; any other code is passed on with no data.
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
                        // Serial devices are located by the device object itself rather than by an
                        // IP address.
                        SP_DK402ServerHandler handler2 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(info.Device as MJSerialPortDevice);
                        if (((handler2 != null) && (handler2.Device != null)) && (handler2 != null))
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler2.Device.Name, handler2.Device.ObjectType, handler2.Device.ID);
                        }
                        if (((handler2 != null) && (handler2.IsConnect == true)) && (handler2 != null))
                        {
                            // Same callback and reply rules as the network route.
                            handler2.Msg0x0004022DHandler(delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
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
            LanguageManager.GetString(CommKey.Comm_Key2151);

        /// <summary>
        /// Request ID served by this processor, from which the reply ID is derived.
        /// </summary>
        public override int MsgID =>
            0x4022D;
    }
}
