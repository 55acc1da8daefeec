/*
 * Handles request 0x00040205 from a logged-in client by passing the device info it carries to the
 * matching DK402 server handler, then answering with message 0x00050205. The device's type picks
 * the route: network devices are looked up by IP, and any other device is looked up as a
 * serial-port device. When a connected handler is found, the reply is sent from the callback that
 * handler invokes with a result code; otherwise a DeviceOffline reply is sent at once. Each reply
 * echoes the request's order ID so the client can pair it with its request.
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
    /// <summary>
    /// Every reply this handler sends passes 0 as the last argument of SendRespondMessageBag, so it
    /// never numbers parts the way the 40206 and 40207 handlers do.
    /// </summary>
    public class MsgHandler_40205 : BaseMessageBagProcessor
    {
       
        public override int MsgID
        {
            get { return 0x00040205; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2112); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Reply ID matches the request ID except for the 0x0005 prefix in place of 0x0004.
                int rndMsgID = 0x00050205;
                // Read with 'as', so a first payload item of another type gives null here.
                DevBaseInfo item = messageBag.MessageData[0] as DevBaseInfo;
                // Without login the method returns and no reply of any kind is sent.
                if (yktClientHandler.HasLogin)
                {
                    // MJNetDevice subtypes use the network handler keyed by IP; every other device
                    // is cast to MJSerialPortDevice for the serial handler.
                    if (BaseObject.IsSubclassOf(item.Device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((item.Device as MJNetDevice).IP);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            // The log detail is written only when a handler and its device are
                            // known, so a missing handler leaves DetailContent unchanged.
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The reply is not sent here but from the callback, so it goes out
                            // whenever the device handler reports its result code.
                            serverHandler.Msg0x00040205Handler(item, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Success carries an empty list as data, while failure replies
                                    // carry null.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { }, 0);
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                                }
                            });
                        }
                        else
                        {
                            // A handler that is missing and one that is not connected both produce
                            // DeviceOffline, sent immediately.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                        }
                    }
                    else
                    {
                        // Serial route: same steps as the network branch, only the handler type
                        // and lookup key differ.
                        SP_DK402ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(item.Device as MJSerialPortDevice);

                        if (serverHandler != null && serverHandler.Device != null)
                        {
                            operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                        }

                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            serverHandler.Msg0x00040205Handler(item, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { }, 0);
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
