/*
 * Handles client request YKT_0x0004021A, whose payload is a DevBaseInfo rather than a
 * DK402CommInfo, and forwards it to the server handler that owns the device. Work goes ahead only
 * when communicator and messageBag are non-null and the client has logged in; otherwise it returns
 * silently. The device type chooses the lookup: network devices by IP through DK402ServerHandler,
 * any others through SP_DK402ServerHandler. The handler's callback returns a result code and a
 * result list. A successful reply wraps that list as one payload item, and every reply uses
 * YKT_0x0005021A with the request's OrderID.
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
	/// Holds no state of its own; each call works only on its arguments.
	/// </summary>
	public class MsgHandler_4021A:BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                //请求取各类终端DK级联参数
                return YKTMessageID.YKT_0x0004021A;
            }
        }
        public override string Descript
        {
            get
            {   //消息体描述
                // Description text comes from LanguageManager by key.
                return LanguageManager.GetString(CommKey.Comm_Key2132);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
            YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With a null communicator or message bag, no reply of any kind is sent.
            if (communicator != null && messageBag != null)
            {
                // Reply ID used by every reply path below, including DeviceOffline.
                int rndMsgID = YKTMessageID.YKT_0x0005021A;
                //消息解包
                DevBaseInfo info = messageBag.MessageData[0] as DevBaseInfo;
                // If the client has not logged in, the request is dropped without a reply.
                if (yktClientHandler.HasLogin)
                {
                    // Any type that is not a subclass of MJNetDevice falls to the serial-port
                    // branch.
                    if (BaseObject.IsSubclassOf(info.Device.ObjectType, ObjectType.MJNetDevice))//网络设备
                    {

                        // Looks up the handler by IP; a null result sends the request straight to
                        // DeviceOffline.
                        DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((info.Device as MJNetDevice).IP);
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Uses the Comm_Key1989 format with name, type and ID; this runs even
                            // when the handler is disconnected.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The callback's second value is a list, and it is forwarded as is.
                            serverHandler.Msg0x0004021AHandler(info, (resultCode, resultList) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // The whole resultList is wrapped as a single element of
                                        // the reply payload, not spread into it.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultList });
                                    }
                                    else
                                    {
                                        // A non-OK code is echoed back to the client with an empty
                                        // payload.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode,
                                            messageBag.Head.OrderID, operatorLog);
                                    }
                                });
                        }
                        else
                        {
                            // The DeviceOffline reply covers both a handler that was never found and
                            // one that has lost its connection.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                  YKTResultCode.DeviceOffline,
                                                  messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    else//串口设备
                    {
                        SP_DK402ServerHandler serverHandler =
                            DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((info.Device as MJSerialPortDevice));
                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                    serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }
                        // Forwarding needs both a handler and a live connection, the same as on
                        // the network path.
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            serverHandler.Msg0x0004021AHandler(info, (resultCode, resultList) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                        resultCode,
                                        messageBag.Head.OrderID, operatorLog, new List<object>() { resultList });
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
                            // Serial-path DeviceOffline reply, sent for a missing or disconnected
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
