/*
 * Handles request 0x00040206 by passing the device info to the DK402 handler for that device and
 * relaying its results, which may arrive in several parts, as 0x00050206 replies. The handler's
 * callback gets a result code, a result list and a finish flag; each successful call becomes its
 * own reply carrying that list and a sequence value. The sequence counter is a local captured by
 * the callback, so all parts of one request share it and each new request starts from zero. A
 * missing or disconnected handler gets a single DeviceOffline reply, and a client that has not
 * logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_40206 : BaseMessageBagProcessor
    {
       
        public override int MsgID
        {
            get { return 0x00040206; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2113); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                // Part counter for this request only; the callbacks below update it and send it as
                // the last argument of each reply.
                int orderID = 0;
                int rndMsgID = 0x00050206;
                // Read with 'as', so a first payload item of another type gives null here.
                DevBaseInfo item = messageBag.MessageData[0] as DevBaseInfo;
                // Without login nothing is sent back.
                if (yktClientHandler.HasLogin)
                {
                    // Devices derived from MJNetDevice are reached over the network by IP; all
                    // others go through the serial-port handler.
                    if (BaseObject.IsSubclassOf(item.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((item.Device as MJNetDevice).IP);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Filled only when both handler and device exist; otherwise the log
                            // keeps its earlier detail.
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The callback can run more than once, once per batch of results, and
                            // every run shares the same orderID.
                            serverHandler.Msg0x00040206Handler(item, (resultCode, resultList, isFinish) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // Parts before the last count 1, 2, 3 and so on, and the
                                        // finishing part resets to 0; three parts are sent as
                                        // 0x80000001, 0x80000002, then 0.
                                        orderID++;
                                        if (isFinish)
                                        {
                                            orderID = 0;
                                        }
                                        // A non-zero count has 0x80000000 OR'd in and is cast back
                                        // to int, so the top bit is set and the value is negative;
                                        // the finishing part sends plain 0, which marks it as the
                                        // last.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                    }
                                    else
                                    {
                                        // A failure sends the code with null data and 0, and
                                        // leaves orderID as it is, so a later successful part
                                        // carries on the numbering.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                    }
                                });
                        }
                        else
                        {
                            // Missing and disconnected handlers both give DeviceOffline straight
                            // away, without waiting for any callback.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // Serial route, looked up by the device cast to MJSerialPortDevice; the
                        // steps match the network branch.
                        SP_DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(item.Device as MJSerialPortDevice);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            serverHandler.Msg0x00040206Handler(item, (resultCode, resultList, isFinish) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    orderID++;
                                    if (isFinish)
                                    {
                                        // Same reset as in the network branch: the last part is
                                        // sent with 0, and earlier parts are sent with the count
                                        // and the top bit set.
                                        orderID = 0;
                                    }
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                }
            }
        }
    }
}
