/*
 * Answers request message 0x40217 by forwarding the request's DevBaseInfo to the DK402 server
 * handler of the target device, then sending reply 0x50217, which carries a list of DK402CommInfo
 * results. The device's ObjectType selects either a network handler found by IP or a serial-port
 * handler found by device object. The reply callback is created first and handed to
 * Msg0x00040217Handler, so the reply goes out whenever that handler invokes it. When the handler
 * is missing or not connected, the client is answered immediately with DevNotExist. A null
 * communicator or message bag, or a client that has not logged in, produces no reply from this
 * method.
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

    public class MsgHandler_40217 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID handled here; the matching reply ID is built in ProcessMessageBag.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x40217;
            }
        }

        /// <summary>
        /// Localized description read from LanguageManager under key Comm_Key2129.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2129);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                // Reply ID = request ID + 0x10000, so 0x40217 is answered as 0x50217.
                int rndMsgID = 0x50217;
                // Unlike the single-record requests, this one reads a DevBaseInfo from the first
                // slot of MessageData; 'as' yields null on a type mismatch.
                DevBaseInfo devBaseInfo = messageBag.MessageData[0] as DevBaseInfo;
                if (yktClientHandler.HasLogin)
                {
                    // Devices typed under ObjectType.MJNetDevice go to the network handler; every
                    // other device type goes to the serial-port handler.
                    if (BaseObject.IsSubclassOf(devBaseInfo.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        // The callback receives a whole list of DK402CommInfo. On an OK code that
                        // list is added as the single element of the reply data, so the reply
                        // holds one entry that is the list itself, even when the list is empty. On
                        // any other code only the result code is sent.
                        Action<YKTResultCode, List<DK402CommInfo>> getMemoryInfoActionEvent = delegate (YKTResultCode resultCode, List<DK402CommInfo> resultList) {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                List<object> listObject = new List<object> { resultList };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, listObject, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        };
                        // The IP of the MJNetDevice is the key for finding the network handler.
                        DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((devBaseInfo.Device as MJNetDevice).IP);
                        if (serverHandler != null)
                        {
                            if (serverHandler.Device != null)
                            {
                                // The log detail is set before forwarding, so the operatorLog
                                // captured by the callback already holds the handler device's
                                // name, type and ID.
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[] { serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID });
                            }
                            // A handler that exists but is disconnected is reported with
                            // DevNotExist, the same code as a handler that is absent.
                            if (serverHandler.IsConnect)
                            {
                                serverHandler.Msg0x00040217Handler(devBaseInfo, getMemoryInfoActionEvent);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                            // Returning prevents the not-found reply below from being sent after a
                            // handler was found.
                            return;
                        }
                        // Sent only when no network handler is registered for the IP.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                    }
                    else
                    {
                        // The list-based callback is built again for the serial-port path, with
                        // the same OK and failure replies.
                        Action<YKTResultCode, List<DK402CommInfo>> getMemoryInfoActionEvent = delegate (YKTResultCode resultCode, List<DK402CommInfo> resultList) {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                List<object> listObject = new List<object> { resultList };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, listObject, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        };
                        // Serial-port handlers are looked up by the device object itself.
                        SP_DK402ServerHandler spDK402ServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((devBaseInfo.Device) as MJSerialPortDevice);
                        if (spDK402ServerHandler != null)
                        {
                            if (spDK402ServerHandler.Device != null)
                            {
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), new object[] { spDK402ServerHandler.Device.Name, spDK402ServerHandler.Device.ObjectType, spDK402ServerHandler.Device.ID });
                            }
                            if (spDK402ServerHandler.IsConnect)
                            {
                                spDK402ServerHandler.Msg0x00040217Handler(devBaseInfo, getMemoryInfoActionEvent);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                            // Same early return as in the network branch, so only one immediate
                            // reply is sent.
                            return;
                        }
                        // Sent only when no serial-port handler is registered for this device.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, null, 0);
                    }
                }
            }
        }
    }
}
