/*
 * Requests data from the CU5816A device at the IP string in the message and returns the
 * resultAllFuncInfo object that the device callback provides. The handler is found by IP, and the
 * operator log gets the device's name, type and ID when a device record exists. The request goes
 * out only while the handler is connected. Each reply carries the request's OrderID so the client
 * can pair it with its request.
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
    public class MsgHandler_5816A053 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Message ID reported by this processor; the reply uses the separate ID in rndMsgID.
            get { return 0x5816053;}
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2065); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816053;
                // Slot 0 of MessageData is the device IP string.
                string deviceIP = (string)messageBag.MessageData[0];
                // A client without a login gets no reply.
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
                        // This callback receives only the info object, with no separate result
                        // code from the device.
                        serverHandler.Msg0xCU5816051Handler((resultAllFuncInfo) =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, messageBag.Head.ResultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultAllFuncInfo });
                        });
                    }
                    else
                    {
                        // The null entry keeps the payload at exactly one element, the same shape
                        // as a connected reply, so the client can read slot 0 in both cases.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>{ null });
                    }
                }
            }
        }
    }
}
