/*
 * Reads visitor card information from a DK402 controller in one or more batches and forwards each
 * batch to the client. The request carries a Device and an int loadFlag, which is passed unchanged
 * to the controller handler. The device type chooses the controller handler: the network one is
 * found by IP and the serial-port one by the device object. Each OK callback increments a
 * per-request counter, and the reply carries that count with the top bit set. The exception is
 * when isfollowUp is true: that resets the counter and sends 0. Replies use ID 0x5022F and the
 * request's OrderID and are sent only to a logged-in client.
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
    /// <summary>
    /// 获取学生访客卡内部信息
    /// </summary>
    public class MsgHandler_4022F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x0004022F; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2153); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply for this request uses this one ID; success or failure is carried in
                // the result code.
                int rndMsgID = 0x5022F;
                Device device = messageBag.MessageData[0] as Device;
                // Slot 1 is unboxed directly to int, so it must hold a boxed int; null or any
                // other type throws here, before the login check.
                int loadFlag = (int)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    #region 网络设备
                    // DK402-derived types use the network handler; every other type goes to the
                    // serial-port branch.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.DK402))
                    {
                        DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);
                        if (dk402 != null && dk402.Device != null)
                        {
                            // Set before the connection check, so even a DeviceOffline reply is
                            // logged against the targeted controller.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }
                        if (dk402 != null && dk402.IsConnect)
                        {
                            // Captured by the callback, so it counts across that callback's
                            // invocations for this request only.
                            int orderID = 0;
                            dk402.Msg0x0004022FHandler(loadFlag, (resultCode, getVisitorCardInfoList, isfollowUp) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    orderID++;
                                    // The reset is driven by isfollowUp being true. With flags
                                    // false, false, true on three OK callbacks, the replies carry
                                    // 0x80000001, 0x80000002 and then 0.
                                    if (isfollowUp)
                                    {
                                        orderID = 0;
                                    }
                                    // The payload is the visitor card list followed by isfollowUp;
                                    // the last argument is the computed sub-order value.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { getVisitorCardInfoList, isfollowUp }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                }
                                else
                                {
                                    // An error is answered once with no payload and does not
                                    // change the counter.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one are both reported as
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    #endregion

                    #region 串口设备
                    else
                    {
                        // The serial handler is looked up by the MJSerialPortDevice object itself.
                        SP_DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);
                        if (dk402 != null && dk402.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }
                        if (dk402 != null && dk402.IsConnect)
                        {
                            // A counter separate from the network branch's, following the same
                            // rules.
                            int orderID = 0;
                            dk402.Msg0x0004022FHandler(loadFlag, (resultCode, getVisitorCardInfoList, isfollowUp) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    orderID++;
                                    if (isfollowUp)
                                    {
                                        orderID = 0;
                                    }
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { getVisitorCardInfoList, isfollowUp }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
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
