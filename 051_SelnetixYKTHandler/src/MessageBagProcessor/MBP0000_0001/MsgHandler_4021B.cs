/*
 * Handles client request YKT_0x0004021B, which carries a DK402CommInfo payload, by sending it to
 * the DK402 server handler that owns the target device. The request is handled only when
 * communicator and messageBag are non-null and the client has logged in; otherwise nothing is
 * sent. Network devices, meaning subclasses of MJNetDevice, are matched by IP through
 * DK402ServerHandler, and any other device through SP_DK402ServerHandler by the device object.
 * Once forwarded, the handler's callback decides the reply. The reply uses message ID
 * YKT_0x0005021B and the request's OrderID, and it includes resultInfo only when the result code
 * is OK.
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
	/// Stateless processor; all data comes in through ProcessMessageBag's arguments.
	/// </summary>
	public class MsgHandler_4021B:BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // Request ID matched by this processor; replies use YKT_0x0005021B instead.
                return YKTMessageID.YKT_0x0004021B;
            }
        }
        public override string Descript
        {
            get
            {   //消息体描述
                // The description string is fetched by key through LanguageManager.
                return LanguageManager.GetString(CommKey.Comm_Key2133);
            }
        }

        /// <summary>
        /// The result goes back through yktClientHandler, not as a return value, and operatorLog is
        /// handed to each reply.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
            YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag ends the call with no reply.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x0005021B;
                //消息解包
                DK402CommInfo info = messageBag.MessageData[0] as DK402CommInfo;
                // Requests from clients that have not logged in are ignored without a response.
                if (yktClientHandler.HasLogin)
                {
                    // Only MJNetDevice subclasses use the IP lookup; all other types go to the
                    // serial branch.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))//网络设备
                    {

                        // A null result here means no handler is registered under this IP address.
                        DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // The log detail is written before the connection check, so a
                            // DeviceOffline reply is still tied to the device in the log.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        // Both a non-null handler and IsConnect must hold before the request is
                        // forwarded.
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The callback captures messageBag, so the reply always carries this
                            // request's OrderID whenever it is invoked.
                            serverHandler.Msg0x0004021BHandler(info, (resultCode, resultInfo) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // On an OK code, resultInfo is the sole payload item.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                                    }
                                    else
                                    {
                                        // On any other code, only the code itself is returned,
                                        // with no payload.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog);
                                    }
                                });
                        }
                        else
                        {
                            // No handler registered for the device, or a disconnected device,
                            // gives a DeviceOffline reply.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                  YKTResultCode.DeviceOffline,
                                                  messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    else//串口设备
                    {
                        // Looks up the serial handler by the MJSerialPortDevice object itself.
                        SP_DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((info.Device as MJSerialPortDevice));
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Same log detail as the network branch, recorded before the
                            // connection is checked.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // Same result relay as the network branch.
                            serverHandler.Msg0x0004021BHandler(info, (resultCode, resultInfo) =>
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
                            // DeviceOffline covers both a missing and a disconnected serial
                            // handler.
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
