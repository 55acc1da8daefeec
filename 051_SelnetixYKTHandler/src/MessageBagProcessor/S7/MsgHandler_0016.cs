/*
 * Handles message 0x00060216 for an S7SysInfo payload. It passes the payload to
 * Msg0x00000053Handler on the S7 server handler chosen by the device's IP, and answers on
 * 0x00070216 with the request's OrderID. The client receives only the result code. A success adds
 * an empty data list, and the resultInfo from the callback is discarded.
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
    public class MsgHandler_0016 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060216; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2218); } }
        public MsgHandler_0016() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // The method exits without replying when either the communicator or the message is
            // null.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070216;

            S7SysInfo _S7CommInfo = messageBag.MessageData[0] as S7SysInfo;
            // No reply is sent to a client that has not logged in.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log names the device before connectivity is checked.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // The reply is DeviceOffline whenever no handler is found or the handler is not
            // connected.
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x00000053Handler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // The empty list marks a successful reply that carries no payload.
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
