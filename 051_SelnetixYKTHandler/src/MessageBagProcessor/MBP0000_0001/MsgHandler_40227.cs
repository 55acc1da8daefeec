/*
 * Relays a logged-in client's parameterless command for one door-control device to the server
 * handler that owns it, and returns only the handler's result code. Network devices (types derived
 * from MJNetDevice) are resolved by IP to a DK402ServerHandler; any other device is resolved as a
 * serial-port device to an SP_DK402ServerHandler. Both routes write the device's name, type and ID
 * to the operator log before anything is sent, then either call the handler or reply
 * DeviceOffline. Replies use ID 0x50227 and carry the request's OrderID.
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

    public class MsgHandler_40227 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag, or a client not yet logged in, ends the call
            // with no reply.
            if ((communicator != null) && (messageBag != null))
            {
                // 0x40227 + 0x10000 = 0x50227, the reply counterpart of MsgID.
                int rndMsgID = 0x50227;
                // The request payload serves only to find the device; nothing from it is passed to
                // the handler below.
                DevBaseInfo info = messageBag.MessageData[0] as DevBaseInfo;
                if (yktClientHandler.HasLogin)
                {
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (((serverHander != null) && (serverHander.Device != null)) && (serverHander != null))
                        {
                            // Set ahead of the reply so that SendRespondMessageBag receives a log
                            // entry that identifies the device.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
                        }
                        if (((serverHander != null) && (serverHander.IsConnect == true)) && (serverHander != null))
                        {
                            // The handler call takes no request data; the reply is sent from the
                            // callback whenever it reports a code.
                            serverHander.Msg0x00040227Handler(delegate (YKTResultCode resultCode) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Success sends an empty data list while failure sends null,
                                    // so an OK reply still carries a list object.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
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
                        // Serial-port devices are matched by the device object rather than by IP.
                        SP_DK402ServerHandler handler2 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(info.Device as MJSerialPortDevice);
                        if (((handler2 != null) && (handler2.Device != null)) && (handler2 != null))
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler2.Device.Name, handler2.Device.ObjectType, handler2.Device.ID);
                        }
                        // Same connection test and reply rules as the network route.
                        if (((handler2 != null) && (handler2.IsConnect == true)) && (handler2 != null))
                        {
                            handler2.Msg0x00040227Handler(delegate (YKTResultCode resultCode) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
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
            LanguageManager.GetString(CommKey.Comm_Key2145);

        /// <summary>
        /// Request ID this processor answers; ProcessMessageBag derives the reply ID from it.
        /// </summary>
        public override int MsgID =>
            0x40227;
    }
}
