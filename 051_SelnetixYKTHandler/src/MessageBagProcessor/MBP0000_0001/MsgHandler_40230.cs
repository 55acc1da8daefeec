/*
 * Takes a Device and a start position from the client, asks the matching controller handler for
 * card information from that position, and relays results to the client under reply id 0x00050230.
 * MJNetDevice types go through the network handler found by IP, and other types through the serial
 * handler found by the device object. The callback keeps a counter across calls, so if it fires
 * several times for one request, the OK replies are numbered and the count resets whenever
 * isfollowUp is true. Failures are passed back with their code and no payload, and nothing is sent
 * unless the client is logged in.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using System.Collections.Generic;
    using Comm;
    using DataStructure;
    using Language;
    using Devices;
    using Selnetix.Mellatro.Struct;

    //获取卡片信息
    public class MsgHandler_40230 : BaseMessageBagProcessor
    {
        /// <summary>
        /// The reply id is this value with the 0x0004 prefix changed to 0x0005.
        /// </summary>
        public override int MsgID
        {
            get { return 0x00040230; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2154); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                //根据协议常量 转为lan口，232口
                const int rndMsgID = 0x00050230;

                // Index 0 must be the Device and index 1 a boxed int. The (int) unboxing throws
                // InvalidCastException for any other boxed type, such as a long, and
                // NullReferenceException for null.
                List<object> messageDataList = messageBag.MessageData;
                Device device = messageDataList[0] as Device;
                int startPosition = (int)messageDataList[1];

                if (yktClientHandler.HasLogin)
                {
                    // Index 0 has to be a Device here, since its ObjectType is read directly.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.MJNetDevice))
                    {
                        var handler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);

                        if (handler != null && handler.Device != null)
                        {
                            // Detail is logged before the connection check, so an offline reply
                            // for a known device still records its name, type and ID.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        if (handler != null && handler.IsConnect)
                        {
                            // orderID lives outside the lambda, so every callback for this request
                            // shares and updates the same count, and each new request starts again
                            // from 0.
                            int orderID = 0;
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040230Handler(startPosition, (resultCode, getCardInfoList, isfollowUp) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Worked example: callbacks with isfollowUp false, false, true
                                    // give orderID 1, then 2, then 3 reset to 0. The values sent
                                    // are therefore 0x80000001, 0x80000002 and 0, and a callback
                                    // after that starts again at 1.
                                    orderID++;
                                    if (isfollowUp)
                                    {
                                        orderID = 0;
                                    }
                                    // A nonzero count gets bit 0x80000000 set before narrowing to
                                    // int, so the last argument is 0 only when isfollowUp was
                                    // true. The request's own OrderID is sent unchanged alongside
                                    // it, and the payload holds the card list and the flag.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { getCardInfoList, isfollowUp }, orderID > 0 ? (int)(orderID | 0x80000000L) : orderID);
                                }
                                else
                                {
                                    // A failed result leaves orderID untouched and sends neither
                                    // payload nor sequence argument.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing or disconnected network handler is reported as
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else//串口设备
                    {
                        //232口向下级设备要信息
                        var handler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);

                        // As in the network branch, the detail is logged before the connection
                        // check.
                        if (handler != null && handler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                        }

                        if (handler != null && handler.IsConnect)
                        {
                            // A separate counter for the serial path, with the same numbering and
                            // reset rules as the network branch.
                            int orderID = 0;
                            //根据业务逻辑接着处理并构造回复消息体
                            handler.Msg0x00040230Handler(startPosition, (resultCode, getCardInfoList, isfollowUp) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    orderID++;
                                    if (isfollowUp)
                                    {
                                        orderID = 0;
                                    }
                                    // Same sequence encoding as the network branch: a nonzero
                                    // count with the high bit set, or 0 when isfollowUp is true.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { getCardInfoList, isfollowUp }, orderID > 0 ? (int)(orderID | 0x80000000L) : orderID);
                                }
                                else
                                {
                                    // A failed result again leaves the counter as it is and sends
                                    // only the code.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing or disconnected serial handler is reported as
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
