/*
 * Answers client request 0x0004020C, which carries a DK402CommInfo, by passing it to the server
 * handler of the addressed DK402 device and replying with message 0x0005020C. ProcessMessageBag
 * uses a network handler found by IP when the device type derives from DK402, and a serial-port
 * handler found by the device object otherwise. The reply is sent from the callback that the
 * device handler invokes, so it may follow after this method returns. A DeviceOffline reply is
 * sent at once when no connected handler is found.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 0x0004020C 设备DK402通讯参数
    /// </summary>
    public class MsgHandler_4020C : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x0004020C; } }

        public override String Descript { get { return (LanguageManager.GetString(CommKey.Comm_Key2119)); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x00010000 (0x0004020C + 0x10000 =
                // 0x0005020C), and every reply path below uses it.
                int rndMsgID = 0x0005020C;
                // Only the first element of MessageData is read; it names the target device and is
                // handed unchanged to the device handler.
                DK402CommInfo reqDK402CommInfo = messageBag.MessageData[0] as DK402CommInfo;
                // A client that has not logged in gets no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    // Types derived from DK402 are reached over the network by the device's IP;
                    // every other type takes the serial-port branch.
                    if (BaseObject.IsSubclassOf(reqDK402CommInfo.Device.ObjectType, ObjectType.DK402))
                    {
                        DK402ServerHandler dk402ServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((reqDK402CommInfo.Device as MJNetDevice).IP);
                        if (dk402ServerHandler != null && dk402ServerHandler.Device != null)
                        {
                            // The log detail is set before the connection check, so a known but
                            // disconnected device still has its name, type and ID logged with the
                            // DeviceOffline reply.
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402ServerHandler.Device.Name, dk402ServerHandler.Device.ObjectType, dk402ServerHandler.Device.ID);
                        }
                        if (dk402ServerHandler != null && dk402ServerHandler.IsConnect)
                        {
                            // On a success code the result goes back wrapped in a one-element
                            // list; any other code is returned with no payload. OrderID is echoed
                            // so the client can pair the reply with its request.
                            dk402ServerHandler.Msg0x0004020CHandler(reqDK402CommInfo, (resultCode, resultInfo) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<Object>() { resultInfo }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            // Reached when no handler exists for the IP or it is not connected,
                            // and the device is not contacted.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // The serial-port lookup takes the device object itself instead of an
                        // address.
                        SP_DK402ServerHandler spDK402ServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>((reqDK402CommInfo.Device as MJSerialPortDevice));
                        if (spDK402ServerHandler != null && spDK402ServerHandler.Device != null)
                        {
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), spDK402ServerHandler.Device.Name, spDK402ServerHandler.Device.ObjectType, spDK402ServerHandler.Device.ID);
                        }
                        if (spDK402ServerHandler != null && spDK402ServerHandler.IsConnect)
                        {
                            spDK402ServerHandler.Msg0x0004020CHandler(reqDK402CommInfo, (resultCode, resultInfo) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<Object>() { resultInfo }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            // Offline reply for the serial-port branch, again without contacting
                            // the device.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                }
            }
        }
    }
}
