/*
 * Fetches card information lists from a DK402 controller and forwards them to the client as a
 * series of replies. The request carries a Device and a DK402CommInfo. The device type selects the
 * controller handler: the network one is found by IP and the serial-port one by the device object.
 * Both branches behave the same. The handler's callback can fire repeatedly, each time with a
 * result code, a list and a finish flag, and a counter local to each request numbers the resulting
 * replies. All replies use ID 0x5022E and the request's OrderID; nothing is sent unless the client
 * is logged in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Mellatro.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_4022E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x0004022E; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2152); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x5022E;
                Device device = messageBag.MessageData[0] as Device;
                // Slot 1 is the DK402CommInfo handed unchanged to the controller handler; slot 0
                // is the target Device.
                DK402CommInfo commInfo = messageBag.MessageData[1] as DK402CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    #region 网络设备
                    // DK402-derived types use the network handler; any other type goes to the
                    // serial-port branch.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.DK402))
                    {
                        DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);
                        if (dk402 != null && dk402.Device != null)
                        {
                            // Filled before the connection check, so the log names the controller
                            // even when the reply is DeviceOffline.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }
                        if (dk402 != null && dk402.IsConnect)
                        {
                            // Captured by the callback below, so the count survives across that
                            // callback's invocations and starts from zero for each new request.
                            int orderID = 0;
                            dk402.Msg0x0004022EHandler(commInfo, (resultCode, getCardInfoList, isReceiveFinish) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Example: three OK batches where only the third has
                                    // isReceiveFinish true give counts 1 and 2, then a reset, so
                                    // the replies carry 0x80000001, 0x80000002 and finally 0.
                                    orderID++;
                                    if (isReceiveFinish)
                                    {
                                        orderID = 0;
                                    }
                                    // A positive count is sent with its top bit set, so every
                                    // non-final reply carries that bit and the final one carries
                                    // 0. The payload is the batch list followed by the finish
                                    // flag.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { getCardInfoList, isReceiveFinish }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                }
                                else
                                {
                                    // An error is answered with no payload and leaves the counter
                                    // unchanged, so a later OK batch continues numbering from the
                                    // previous value.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one are both answered with
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    #endregion

                    #region 串口设备
                    else
                    {
                        // The serial handler is looked up by the MJSerialPortDevice object rather
                        // than by an address.
                        SP_DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);
                        if (dk402 != null && dk402.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }
                        if (dk402 != null && dk402.IsConnect)
                        {
                            // A separate counter for the serial branch, with the same numbering
                            // rules as the network branch.
                            int orderID = 0;
                            dk402.Msg0x0004022EHandler(commInfo, (resultCode, getCardInfoList, isReceiveFinish) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    orderID++;
                                    if (isReceiveFinish)
                                    {
                                        orderID = 0;
                                    }
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { getCardInfoList,isReceiveFinish }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    #endregion
                }
            }
        }
    }
}
