/*
 * Handles client request YKT_0x0004021C by unpacking its DK402CommInfo payload and handing it to
 * the server handler responsible for the addressed device. Nothing happens unless communicator and
 * messageBag are non-null and the client has logged in, and in those cases no reply is sent. A
 * subclass of MJNetDevice selects a DK402ServerHandler looked up by IP; any other device selects
 * an SP_DK402ServerHandler looked up by the device object. A connected handler answers through a
 * callback, while a missing or disconnected one gets an immediate DeviceOffline. Every reply uses
 * YKT_0x0005021C with the request's OrderID.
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
	/// Keeps no fields, so repeated calls share no state.
	/// </summary>
	public class MsgHandler_4021C:BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // Request ID this processor answers; the paired reply ID is set in rndMsgID.
                return YKTMessageID.YKT_0x0004021C;
            }
        }
        public override string Descript
        {
            get
            {   //消息体描述
                // Localized description looked up by key.
                return LanguageManager.GetString(CommKey.Comm_Key2134);
            }
        }

        /// <summary>
        /// The outcome is sent to the client through yktClientHandler; the method itself returns
        /// nothing.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
            YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without both a communicator and a message bag, the request is dropped and no reply
            // goes out.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x0005021C;
                //消息解包
                DK402CommInfo info = messageBag.MessageData[0] as DK402CommInfo;
                // An unauthenticated client receives no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    // The object type picks the branch: an MJNetDevice subclass means network,
                    // anything else means serial.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))//网络设备
                    {

                        // Handlers for network devices are registered per IP address.
                        DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Writes the device name, type and ID into the log detail before the
                            // connection check.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The lambda holds onto communicator, messageBag and operatorLog until
                            // the handler reports a result.
                            serverHandler.Msg0x0004021CHandler(info, (resultCode, resultInfo) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // On success, resultInfo is sent as a one-item payload.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                                    }
                                    else
                                    {
                                        // On failure, the code is returned with no payload.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog);
                                    }
                                });
                        }
                        else
                        {
                            // A missing handler and a disconnected handler both produce the same
                            // DeviceOffline reply.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                  YKTResultCode.DeviceOffline,
                                                  messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    else//串口设备
                    {
                        // Serial handlers are keyed by the device object instead of an address.
                        SP_DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((info.Device as MJSerialPortDevice));
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // Result handling is identical to the network branch.
                            serverHandler.Msg0x0004021CHandler(info, (resultCode, resultInfo) =>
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
                            // Serial-branch DeviceOffline, for a handler that is missing or not
                            // connected.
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
