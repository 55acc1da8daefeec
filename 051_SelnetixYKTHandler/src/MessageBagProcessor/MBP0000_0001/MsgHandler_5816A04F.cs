/*
 * Sends a command to the CU5816A device at the IP string in the message, through the parameterless
 * Msg0xCU5816047Handler call. The handler is looked up by IP, and the operator log gets the
 * device's name, type and ID when a device record exists. The call is made only while the handler
 * is connected. Its result code goes back under the request's OrderID with an empty payload, the
 * same shape as the offline reply.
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
    public class MsgHandler_5816A04F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Message ID reported by this processor; the reply is sent under the different ID in
            // rndMsgID.
            get { return 0x581604F;}
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2061); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00681604F;
                string deviceIP = (string)messageBag.MessageData[0];
                // Without a login the request is dropped and the client gets no reply.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    if (serverHandler != null && serverHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    }
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        // This is the overload without arguments; the processor for 0x5816054
                        // calls the one that also takes a CU5816InitDeviceInfo.
                        serverHandler.Msg0xCU5816047Handler((resultCode) =>
                        {
                            // Whatever code the device returns, success or error, is relayed as is
                            // with an empty payload list.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                        });
                    }
                    else
                    {
                        // A missing handler and a lost connection both answer DeviceOffline
                        // with an empty payload.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                    }
                }
            }
        }
    }
}
