/*
 * Relays a logged-in client's request about one door-control device to the server handler that
 * owns the device, then sends the handler's result back. The device's object type picks the route:
 * network devices are found by IP among DK402ServerHandler instances, and other devices are found
 * as serial-port devices among SP_DK402ServerHandler instances. Each route notes the device in the
 * operator log, then either forwards the request's DevBaseInfo or answers DeviceOffline at once.
 * Every reply echoes the request's OrderID.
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

    public class MsgHandler_40226 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Returns without any reply when communicator or messageBag is null, or when the client
        /// has not logged in.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                // The reply ID is the request ID plus 0x10000: 0x40226 + 0x10000 = 0x50226.
                int rndMsgID = 0x50226;
                DevBaseInfo info = messageBag.MessageData[0] as DevBaseInfo;
                if (yktClientHandler.HasLogin)
                {
                    // Types derived from MJNetDevice take the network route; every other type
                    // falls to the serial-port branch.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (((serverHander != null) && (serverHander.Device != null)) && (serverHander != null))
                        {
                            // DetailContent is filled before any reply is sent, so the operatorLog
                            // handed to SendRespondMessageBag already names the device; if no
                            // handler or device is found, DetailContent is left as it was.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
                        }
                        if (((serverHander != null) && (serverHander.IsConnect == true)) && (serverHander != null))
                        {
                            // The reply is sent from this callback, so it goes out whenever the
                            // handler reports a result; the closure keeps messageBag for the
                            // OrderID and operatorLog for the reply.
                            serverHander.Msg0x00040226Handler(info, delegate (YKTResultCode resultCode, DevBaseInfo resultInfo) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // On success the single result object is returned as the
                                    // reply's data list.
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
                            // A missing handler and a disconnected one both end here, so the
                            // client gets DeviceOffline with no data and the device is not asked.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // Serial devices are looked up by the device object itself instead of by
                        // an IP address.
                        SP_DK402ServerHandler handler2 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(info.Device as MJSerialPortDevice);
                        if (((handler2 != null) && (handler2.Device != null)) && (handler2 != null))
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler2.Device.Name, handler2.Device.ObjectType, handler2.Device.ID);
                        }
                        if (((handler2 != null) && (handler2.IsConnect == true)) && (handler2 != null))
                        {
                            handler2.Msg0x00040226Handler(info, delegate (YKTResultCode resultCode, DevBaseInfo resultInfo) {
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
            LanguageManager.GetString(CommKey.Comm_Key2144);

        public override int MsgID =>
            0x40226;
    }
}
