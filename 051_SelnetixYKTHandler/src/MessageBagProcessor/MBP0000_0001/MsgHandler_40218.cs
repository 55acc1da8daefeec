/*
 * Answers request message 0x40218 by passing the request's DK402CommInfo to the server handler
 * that serves the target device, then replying with message 0x50218. ProcessMessageBag selects a
 * network DK402ServerHandler by the device's IP, or an SP_DK402ServerHandler by the device object
 * for non-network types. A reply callback prepared in advance is given to Msg0x00040218Handler,
 * which sends the result or the failure code when it fires. If no handler is found, or the handler
 * is not connected, DevNotExist is returned immediately. No reply is sent for a null communicator
 * or message bag, or before the client has logged in.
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
    using System.Data;

    public class MsgHandler_40218 : BaseMessageBagProcessor
    {
        /// <summary>
        /// The message ID this processor is registered to answer; replies use 0x50218.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x40218;
            }
        }

        /// <summary>
        /// Localized description read from LanguageManager under key Comm_Key2130.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2130);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                // Adding 0x10000 to the request ID gives the reply ID: 0x40218 becomes 0x50218,
                // which is used by every reply below.
                int rndMsgID = 0x50218;
                // Reads the first element of MessageData; if that element is not a DK402CommInfo,
                // the 'as' cast makes it null.
                DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // Chooses the network path for device types under ObjectType.MJNetDevice; the
                    // else branch serves all others.
                    if (BaseObject.IsSubclassOf(commInfo.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        // The captured request supplies the OrderID for the reply. An OK code
                        // sends the result as the only item in the data list; other codes send
                        // null data.
                        Action<YKTResultCode, DK402CommInfo> getMemoryInfoActionEvent = delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                List<object> listObject = new List<object> { resultInfo };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, listObject, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        };
                        // Network handlers are keyed by IP, so the device is read as an
                        // MJNetDevice here.
                        DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((commInfo.Device as MJNetDevice).IP);
                        if (serverHandler != null)
                        {
                            if (serverHandler.Device != null)
                            {
                                // The operator log gets the handler device's name, type and ID
                                // before forwarding, so the callback's reply carries that detail.
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[] { serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID });
                            }
                            // Only a connected handler receives the request; otherwise the client
                            // gets DevNotExist at once.
                            if (serverHandler.IsConnect)
                            {
                                serverHandler.Msg0x00040218Handler(commInfo, getMemoryInfoActionEvent);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                            // The early return prevents the DevNotExist line below from running
                            // once a handler has been found.
                            return;
                        }
                        // Reached only when no network handler matches the IP.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                    }
                    else
                    {
                        // Reply callback for the serial-port path, the same as in the network
                        // branch.
                        Action<YKTResultCode, DK402CommInfo> getMemoryInfoActionEvent = delegate (YKTResultCode resultCode, DK402CommInfo resultInfo) {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                List<object> listObject = new List<object> { resultInfo };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, listObject, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        };
                        // Serial-port handlers are found by the MJSerialPortDevice object instead
                        // of an address.
                        SP_DK402ServerHandler spDK402ServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((commInfo.Device) as MJSerialPortDevice);
                        if (spDK402ServerHandler != null)
                        {
                            if (spDK402ServerHandler.Device != null)
                            {
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[] { spDK402ServerHandler.Device.Name, spDK402ServerHandler.Device.ObjectType, spDK402ServerHandler.Device.ID });
                            }
                            if (spDK402ServerHandler.IsConnect)
                            {
                                spDK402ServerHandler.Msg0x00040218Handler(commInfo, getMemoryInfoActionEvent);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                            // Same early return as in the network branch.
                            return;
                        }
                        // Reached only when no serial-port handler is registered for the device.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                    }
                }
            }
        }
    }
}
