/*
 * Handles request 0x00040212 by sending the DK402CommInfo from the first payload slot to the
 * Msg0x00040212Handler of the target device's server handler. Only logged-in clients are served.
 * The device type decides the lookup: an MJNetDevice subtype is found by IP as a
 * DK402ServerHandler, and any other type is found by its MJSerialPortDevice object as an
 * SP_DK402ServerHandler. The client gets reply 0x00050212 with the original OrderID, sent from the
 * handler's callback, or DeviceOffline when no connected handler exists.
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
    public class MsgHandler_40212 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x00040212;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2125);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            // A null communicator or message ends processing at once, and the client receives no
            // reply.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // For example, the request 0x00040212 maps to this reply 0x00050212 by changing the
            // upper 16-bit value from 4 to 5.
            int respondMsgID = 0x00050212;
            DK402CommInfo saveObj = messageBag.MessageData[0] as DK402CommInfo;
            // Requests from clients that are not logged in are ignored, with no error reply.
            if (yktClientHandler.HasLogin)
            {
                // This branch is for network devices, whose handler is registered by IP; any other
                // device takes the serial-port branch.
                if (BaseObject.IsSubclassOf(saveObj.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler device = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((saveObj.Device as MJNetDevice).IP);
                    // The device name, type and ID are written to the operator log once a handler
                    // with a device is known, whether or not it is connected.
                    if (device != null && device.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), device.Device.Name, device.Device.ObjectType, device.Device.ID);
                    }

                    if (device != null && device.IsConnect)
                    {
                        // The callback owns the reply. OK sends resultInfo as the single payload
                        // entry, and any other code sends only the code.
                        device.Msg0x00040212Handler(saveObj, (resultCode, resultInfo) =>
                        {
                            if (resultCode.IsOK()) yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
                            else yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });
                    }
                    else
                    {
                        // A missing device and a disconnected one both produce DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
                else
                {
                    // Serial-port handlers are found by passing the device object itself.
                    SP_DK402ServerHandler device = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(saveObj.Device as MJSerialPortDevice);
                    if (device != null && device.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), device.Device.Name, device.Device.ObjectType, device.Device.ID);
                    }

                    if (device != null && device.IsConnect)
                    {
                        device.Msg0x00040212Handler(saveObj, (resultCode, resultInfo) =>
                        {
                            if (resultCode.IsOK()) yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultInfo });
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
