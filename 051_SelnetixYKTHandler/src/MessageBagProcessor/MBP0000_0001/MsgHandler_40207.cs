/*
 * Handles request 0x00040207, whose first payload item is a DK402CommInfo, by passing it to the
 * DK402 handler for its device and relaying the results as 0x00050207 replies. Results may come in
 * several parts through a callback that gets a result code, a result list and a finish flag. Each
 * successful part is sent with a sequence value taken from a counter captured by that callback, so
 * the count is kept per request and starts at zero each time. If the handler is missing or not
 * connected, one DeviceOffline reply is sent, and if the client has not logged in, nothing is
 * sent.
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
    public class MsgHandler_40207 : BaseMessageBagProcessor
    {
       
        public override int MsgID
        {
            get { return 0x00040207; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2114); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x00050207;
                // Counts the reply parts of this one request; the callbacks read and change it.
                int orderID = 0;
                // Cast with 'as', so a payload of another type gives null here.
                DK402CommInfo item = messageBag.MessageData[0] as DK402CommInfo;
                // A client that has not logged in gets no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    // MJNetDevice subtypes go through the network handler found by IP; all other
                    // devices go through the serial handler.
                    if (BaseObject.IsSubclassOf(item.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((item.Device as MJNetDevice).IP);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // Set only when a handler and its device exist, and left unchanged
                            // otherwise.
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // May be called several times for one request; each call sends one
                            // reply with the current batch.
                            serverHandler.Msg0x00040207Handler(item, (resultCode, resultList, isFinish) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // For a request answered in two parts, the first reply
                                        // carries 0x80000001 and the finishing one carries 0.
                                        orderID++;
                                        if (isFinish)
                                        {
                                            orderID = 0;
                                        }
                                        // A non-zero count is sent with the top bit set by OR with
                                        // 0x80000000, cast back to int; 0 marks the finishing
                                        // part.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                                    }
                                    else
                                    {
                                        // Failure replies carry null data and 0, and do not reset
                                        // orderID, so numbering goes on if later parts succeed.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                    }
                                });
                        }
                        else
                        {
                            // Sent at once when there is no connected handler, so no callback
                            // follows.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // Serial route; apart from the handler type and lookup key, the steps are
                        // the same as in the network branch.
                        SP_DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(item.Device as MJSerialPortDevice);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            serverHandler.Msg0x00040207Handler(item, (resultCode, resultList, isFinish) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        orderID++;
                                        if (isFinish)
                                        {
                                            orderID = 0;
                                        }
                                        // As in the network branch, parts before the last keep the
                                        // top bit set and the finishing part is sent with 0.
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
                            // A serial handler that is missing or not connected gives the same
                            // DeviceOffline reply.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }

                }
            }
        }
    }
}
