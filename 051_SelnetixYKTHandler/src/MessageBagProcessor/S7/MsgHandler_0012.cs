/*
 * Handles message 0x00060212 for a single S7CommInfo. It forwards the info to Msg0x0000004FHandler
 * on the S7 server handler matched by the device's IP, then answers on 0x00070212 with the
 * request's OrderID. The resultInfo from the callback is not sent back: a success gets an empty
 * data list, and a failure gets only its code.
 */
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_0012 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060212; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2215); } }
        public MsgHandler_0012() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // No reply is possible without a communicator and a message.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070212;

            S7CommInfo _S7CommInfo = messageBag.MessageData[0] as S7CommInfo;
            // Clients that are not logged in return here without any reply.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The device is described in the log whether or not it is connected.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // A handler that is missing or not connected gets a DeviceOffline reply, and the
            // device is never called.
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x0000004FHandler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // An empty list, rather than the resultInfo, marks the success, while the
                        // failure reply below passes no data argument at all.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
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
    }
}
