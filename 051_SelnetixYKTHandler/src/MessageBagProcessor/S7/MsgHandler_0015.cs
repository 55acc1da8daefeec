/*
 * Handles message 0x00060215 for an S7SysInfo payload. It routes the payload to
 * Msg0x00000052Handler on the S7 server handler matched by the device's IP, and replies on
 * 0x00070215 with the request's OrderID. When the call succeeds, its resultInfo is returned to the
 * client as the single data item. Failures and offline devices get a reply that carries only a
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
    public class MsgHandler_0015 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060215; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key601); } }
        public MsgHandler_0015() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // The method returns silently when there is no communicator or message to answer.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070215;

            S7SysInfo _S7CommInfo = messageBag.MessageData[0] as S7SysInfo;
            // Clients that are not logged in get no response.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is set before the connection check, so it also covers
                // DeviceOffline replies.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x00000052Handler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // The result data goes back wrapped in a one-element list of objects.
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
