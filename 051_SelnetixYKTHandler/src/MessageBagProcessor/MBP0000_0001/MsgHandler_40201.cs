/*
 * Handles request 0x40201, which sends a card authorization to a device and then stores it,
 * answering with message 0x50201. After a login check, the device type picks either a handler
 * looked up by IP or one looked up by serial-port device. The authorization goes to that handler's
 * Msg0x00040201Handler, and it is stored through CardAuthorize.AddCardAuthorize only when the
 * device reports success. Every reply reuses the request's order ID, and its result code shows
 * which step stopped the flow.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Handler;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_40201 : BaseMessageBagProcessor
    {
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2108);
            }
        }

        /// <summary>
        /// Request ID this processor answers; its replies use 0x50201, set in ProcessMessageBag.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x40201;
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag ends the call with no reply at all.
            if ((communicator != null) && (messageBag != null))
            {
                int rndMsgID = 0x50201;
                // The bag is expected to hold the Device at index 0 and the CardAuthorize at index
                // 1; `as` yields null rather than throwing on a type mismatch.
                Device device = messageBag.MessageData[0] as Device;
                CardAuthorize m_CardAuthorize = messageBag.MessageData[1] as CardAuthorize;
                // A client that has not logged in gets no reply; the request is dropped silently.
                if (yktClientHandler.HasLogin)
                {
                    // Devices whose type is DK402 or a subtype take the IP route; every other type
                    // goes to the serial-port lookup below.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.DK402))
                    {
                        // The cast to MJNetDevice is assumed to succeed here; a device of another
                        // class would make `.IP` throw.
                        DK402ServerHandler serverHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);
                        if ((serverHander != null) && (serverHander.Device != null))
                        {
                            // The log detail is filled only when a handler with a device is found,
                            // so an offline reply may carry a log without device details.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
                        }
                        // A missing handler and a disconnected one both produce the same
                        // DeviceOffline reply.
                        if ((serverHander != null) && serverHander.IsConnect)
                        {
                            // The reply is sent only from inside this callback, once the device
                            // has answered.
                            serverHander.Msg0x00040201Handler(m_CardAuthorize, delegate (YKTResultCode resultCode) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Storing happens only after device success, so a DBError
                                    // reply means the device already accepted the authorization
                                    // but storing it failed.
                                    CardAuthorize.AddCardAuthorize(m_CardAuthorize, delegate (bool dbOK) {
                                        if (dbOK)
                                        {
                                            // Only the OK reply carries a payload, the
                                            // authorization that was stored.
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { m_CardAuthorize }, 0);
                                        }
                                        else
                                        {
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
                                        }
                                    });
                                }
                                else
                                {
                                    // Any non-OK device code is passed to the client unchanged,
                                    // and nothing is stored.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // Serial-port branch; it mirrors the DK402 branch step for step, differing
                        // only in how the handler is looked up.
                        SP_DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);
                        if ((serverHandler != null) && (serverHandler.Device != null))
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if ((serverHandler != null) && serverHandler.IsConnect)
                        {
                            serverHandler.Msg0x00040201Handler(m_CardAuthorize, delegate (YKTResultCode resultCode) {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // As above, the authorization is stored only after the device
                                    // reports success.
                                    CardAuthorize.AddCardAuthorize(m_CardAuthorize, delegate (bool dbOK) {
                                        if (dbOK)
                                        {
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { m_CardAuthorize }, 0);
                                        }
                                        else
                                        {
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, null, 0);
                                        }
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
                            // As above, a missing or disconnected serial handler yields
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                }
            }
        }
    }
}
