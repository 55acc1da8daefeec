/*
 * Handles request 0x80400C for a logged-in client. It takes a device and a DeviceAlarmType from
 * the message data and finds the BH804 server handler by the device's IP. It then sends the alarm
 * type through Msg0xBL804016Handler. Reply 0x90400C is sent from the callback with the request's
 * OrderID: OK carries an empty list, and other codes carry null data. A handler that is not found
 * or not connected gets DevNotExist straight away, and a client that is not logged in gets no
 * reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80400C: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x80400C; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key180); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x90400C;
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                // This is an unboxing cast rather than as, so a null or unrelated type at index 1
                // throws here instead of becoming null.
                DeviceAlarmType deviceAlarmType = (DeviceAlarmType)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    // The lookup key is the device IP taken from index 0.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // The log detail is set only when both the handler and its device object are
                    // present.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // A missing handler and a disconnected handler both produce DevNotExist.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804016Handler(deviceAlarmType, (resultCode) =>
                        {
                            // Success replies with an empty list, not null. Any other code is
                            // forwarded as the device returned it.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                               messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog, null, 0);
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist
                       , messageBag.Head.OrderID, operatorLog, null, 0);
                }
            }
        }
    }
}
