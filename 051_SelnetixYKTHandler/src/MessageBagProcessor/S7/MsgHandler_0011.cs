/*
 * Handles message 0x00060211 for a single S7CommInfo. It finds the S7 server handler by the
 * device's IP, passes the info to Msg0x0000004EHandler, and answers on 0x00070211 with the
 * request's OrderID. A successful call sends its resultInfo back to the client as the only data
 * item. A failure, a missing handler or a disconnected handler gets a reply that carries only a
 * code.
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
    public class MsgHandler_0011 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060211; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2214); } }
        public MsgHandler_0011() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message, nothing can be answered, so the method returns
            // silently.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070211;

            S7CommInfo _S7CommInfo = messageBag.MessageData[0] as S7CommInfo;
            // Clients that have not logged in get no reply.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is filled before the connection check, so it also describes
                // DeviceOffline replies.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x0000004EHandler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // resultInfo is wrapped in a one-item list because the reply data is a
                        // list of objects.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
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
