/*
 * Sends a query to the CU5816A device whose IP string arrives in the message and relays the result
 * code and soundInfo value that the device callback yields. The handler is looked up by that IP,
 * and the device's name, type and ID go into the operator log when known. The query is sent only
 * while the handler is connected. Both values come back to the client together under the request's
 * OrderID.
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
    public class MsgHandler_5816A049 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Message ID reported by this processor; replies use the separate ID in rndMsgID.
            get { return 0x5816049;}
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2055); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816049;
                // Slot 0 of MessageData is the device IP, cast directly to string.
                string deviceIP = (string)messageBag.MessageData[0];
                // Without a login the request is dropped and nothing is sent back.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    // The log detail is written only when a device record is attached; otherwise
                    // operatorLog keeps whatever content it already had.
                    if (serverHandler != null && serverHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    }
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xCU5816009Handler((resultCode, soundInfo) =>
                        {
                            // The result code is forwarded unchanged, so a failing call still puts
                            // the soundInfo object it received into the one-element payload.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { soundInfo });
                        });
                    }
                    else
                    {
                        // An unknown IP and a disconnected device both answer DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                    }
                }
            }
        }
    }
}
