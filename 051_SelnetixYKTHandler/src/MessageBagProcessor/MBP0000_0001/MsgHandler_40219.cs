/*
 * Handles client request YKT_0x00040219 by passing its DK402CommInfo payload to the server handler
 * that owns the target device, then relaying that handler's result back to the client.
 * ProcessMessageBag acts only when communicator and messageBag are non-null and the client has
 * logged in; otherwise it returns without sending anything. The device's object type decides how
 * the handler is found: network devices by IP through DK402ServerHandler, all other devices
 * through SP_DK402ServerHandler. Every reply carries message ID YKT_0x00050219 and the request's
 * OrderID, and comes either from the handler's callback or, at once, as DeviceOffline.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	/// <summary>
	/// Holds no fields, so everything it uses arrives through the arguments of ProcessMessageBag.
	/// </summary>
	public class MsgHandler_40219:BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // Request ID this processor answers; replies use the separate ID kept in rndMsgID.
                return YKTMessageID.YKT_0x00040219;
            }
        }
        public override string Descript
        {
            get
            {   //消息体描述
                // The description is looked up by key through LanguageManager rather than stored
                // here.
                return LanguageManager.GetString(CommKey.Comm_Key2131);
            }
        }

        /// <summary>
        /// Nothing is returned; any reply is sent through yktClientHandler on communicator, with
        /// operatorLog passed along.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
            YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // If either argument is null, no reply is sent at all.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00050219;
                //消息解包
                DK402CommInfo info = messageBag.MessageData[0] as DK402CommInfo;
                // A client that has not logged in gets no reply, not an error code.
                if (yktClientHandler.HasLogin)
                {
                    // Subclasses of MJNetDevice take the network path; any other type is cast to
                    // MJSerialPortDevice.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))//网络设备
                    {

                        // Network handlers are keyed by the device IP; null means no handler is
                        // registered for that address.
                        DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Fills the operator log detail with the device name, type and ID;
                            // skipped when the handler or its Device is missing, so DetailContent
                            // keeps its earlier value.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The callback captures communicator, messageBag and operatorLog, so
                            // its reply is built from this request whenever the handler invokes
                            // it.
                            serverHandler.Msg0x00040219Handler(info, (resultCode, resultInfo) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // On success, resultInfo goes out as the only payload
                                        // item, along with the handler's result code.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                                    }
                                    else
                                    {
                                        // On failure, the handler's code is passed through
                                        // unchanged and no payload is attached.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog);
                                    }
                                });
                        }
                        else
                        {
                            // A DeviceOffline reply is sent when the handler is missing or not
                            // connected.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                  YKTResultCode.DeviceOffline,
                                                  messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    else//串口设备
                    {
                        // Serial-port handlers are looked up by the device object itself, not by
                        // an address.
                        SP_DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((info.Device as MJSerialPortDevice));
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // Same success and failure handling as the network path.
                            serverHandler.Msg0x00040219Handler(info, (resultCode, resultInfo) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode,
                                        messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode,
                                        messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                  YKTResultCode.DeviceOffline,
                                                  messageBag.Head.OrderID, operatorLog);
                        }
                    }

                }
            }
        }
    }
}
