/*
 * Sends an alarm type to one CU5816A device for a logged-in client. The device is found by the IP
 * of the device object carried in the message. The device's name, type and ID go into the operator
 * log when a device record exists. The command goes out only while the handler reports a
 * connection. The device's asynchronous result comes back to the client with the request's
 * OrderID, so the client can match the reply to its request.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5816A00B: BaseMessageBagProcessor
    {
        /// <summary>
        /// Message ID reported by this processor; the reply goes out under the separate ID kept in
        /// rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get { return 0x581600B; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key182); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00681600B;
                // MessageData is read by position: slot 0 holds the device object and slot 1 is
                // unboxed straight to DeviceAlarmType.
                MJNetDevice dev = messageBag.MessageData[0] as MJNetDevice;
                DeviceAlarmType alarmType = (DeviceAlarmType)messageBag.MessageData[1];
                // A client that has not logged in receives no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(dev.IP);
                    if (serverHandler != null && serverHandler.Device != null)
                    {
                        // The log detail is set before any reply is sent, so the operatorLog
                        // passed with the reply already carries it; with no device record it keeps
                        // its prior content.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    }
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xCU5816053Handler(alarmType, (resultCode) =>
                        {
                            // Success replies with OK and an empty payload list; any other code is
                            // passed back exactly as the device reported it, with no payload list
                            // argument.
                            if (resultCode.IsOK())
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // An unknown or disconnected device answers DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
