/*
 * Handles request 0x00040213 from a logged-in client by passing the DevBaseInfo in the first
 * payload slot to the target device's Msg0x00040213Handler. The handler comes from
 * DeviceServerManager: a DK402ServerHandler found by IP for MJNetDevice subtypes, otherwise an
 * SP_DK402ServerHandler found by the MJSerialPortDevice object. The reply 0x00050213 echoes the
 * request's OrderID. It is sent from the callback with the result collection on success, or at
 * once as DeviceOffline when no connected handler is available.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_40213 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x00040213;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2126);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            // Without a communicator or a message no reply can be built, so nothing is sent.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // This reply ID is the request ID 0x00040213 with 4 raised to 5 in its upper 16 bits.
            int respondMsgID = 0x00050213;
            DevBaseInfo serverPairs = messageBag.MessageData[0] as DevBaseInfo;
            // A client that is not logged in receives no response at all from this processor.
            if (yktClientHandler.HasLogin)
            {
                // An MJNetDevice subtype is resolved by IP; every other device type goes to the
                // serial-port lookup below.
                if (BaseObject.IsSubclassOf(serverPairs.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler device = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((serverPairs.Device as MJNetDevice).IP);
                    // The log detail is recorded as soon as a handler with a device exists, so
                    // disconnected devices are still named in the log.
                    if (device != null && device.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), device.Device.Name, device.Device.ObjectType, device.Device.ID);
                    }

                    if (device != null && device.IsConnect)
                    {
                        // The reply comes from this callback. On OK, resultList is wrapped as one
                        // payload element, so the whole collection is a single item; otherwise
                        // only the code is sent.
                        device.Msg0x00040213Handler(serverPairs, (resultCode, resultList) =>
                         {
                             if (resultCode.IsOK()) yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultList });
                             else yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                         });
                    }
                    else
                    {
                        // Both an unknown device and a disconnected one are reported to the client
                        // as DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
                else
                {
                    // The serial-port handler is keyed by the device object, not by an address.
                    SP_DK402ServerHandler device = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(serverPairs.Device as MJSerialPortDevice);
                    if (device != null && device.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), device.Device.Name, device.Device.ObjectType, device.Device.ID);
                    }

                    if (device != null && device.IsConnect)
                    {
                        device.Msg0x00040213Handler(serverPairs, (resultCode, resultList) =>
                         {
                             if (resultCode.IsOK()) yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultList });
                             else yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                         });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
