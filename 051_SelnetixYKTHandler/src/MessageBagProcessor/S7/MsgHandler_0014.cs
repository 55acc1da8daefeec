/*
 * Handles message 0x00060214 for an S7SysInfo payload. It looks up the S7 server handler by the
 * payload device's IP, calls Msg0x00000051Handler, and replies on 0x00070214 with the request's
 * OrderID. Only the result code reaches the client. A success also carries an empty data list, and
 * the resultInfo from the callback is not forwarded.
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
    public class MsgHandler_0014 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060214; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2217); } }
        public MsgHandler_0014() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Nothing is sent if the communicator or the message is missing.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070214;

            S7SysInfo _S7CommInfo = messageBag.MessageData[0] as S7SysInfo;
            // An unauthenticated client is ignored and gets no reply.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The device's name, type and ID are logged before connectivity is known.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // A missing or disconnected handler short-circuits to a DeviceOffline reply.
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x00000051Handler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // The empty list separates this success reply from the failure reply,
                        // which passes no data at all.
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
