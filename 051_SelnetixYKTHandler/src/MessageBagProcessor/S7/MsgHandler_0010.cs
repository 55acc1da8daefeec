/*
 * Handles message 0x00060210, which carries a list of S7CommInfo entries. The entries are sent one
 * at a time to the S7 server handler that the DeviceServerManager singleton finds for a device IP.
 * Msg0x0000004DHandler reports a result code for each entry through a callback, and the next entry
 * is sent only after an OK. The client handler sends the answer on 0x00070210 and echoes the
 * request's OrderID.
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
    public class MsgHandler_0010 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060210; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2213); } }
        public MsgHandler_0010() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message there is nowhere to reply, so the method returns
            // without sending anything.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070210;

            List<S7CommInfo> listCommInfos = messageBag.MessageData[0] as List<S7CommInfo>;

            // A client that has not logged in gets no reply at all.
            if (yktClientHandler.HasLogin == false) return;
            // The device IP of the first entry alone picks the server handler, and every entry in
            // the list is sent to that same handler.
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((listCommInfos[0].Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is set before the connection check, so it names the device even
                // when the reply is DeviceOffline.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect)
            {
                CommFunction.AsynForeachList<S7CommInfo>(listCommInfos, (item, nextAction) =>
                {
                    serverHandler.Msg0x0000004DHandler(item, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            // The first entry that fails ends the walk: nextAction is not called,
                            // and the reply carries that entry's code.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
                }, () =>
                {
                    // This runs once every entry has returned OK, and the empty list marks the
                    // reply as a success that has no data.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
