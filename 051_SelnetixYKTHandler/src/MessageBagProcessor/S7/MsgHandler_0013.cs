/*
 * Handles message 0x00060213, whose payload is an S7SysInfo. It sends that payload to
 * Msg0x00000050Handler on the S7 server handler found through the payload device's IP. The answer
 * goes out on 0x00070213 with the request's OrderID and carries only the result code. A successful
 * answer adds an empty data list, and the resultInfo from the callback is dropped.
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
    public class MsgHandler_0013 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x00060213; } }
        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2216); } }
        public MsgHandler_0013() { }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // The method returns without replying when either the communicator or the message is
            // absent.
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x00070213;

            S7SysInfo _S7CommInfo = messageBag.MessageData[0] as S7SysInfo;
            // Callers that have not logged in receive no answer.
            if (yktClientHandler.HasLogin == false) return;
            Selnetix.YKT.Devices.OS_S7ServerHandler serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Devices.OS_S7ServerHandler>((_S7CommInfo.Device as MJNetDevice).IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is set before the connection check, so offline replies are logged
                // with the device too.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // The device is called only if a handler exists and reports IsConnect; otherwise the
            // reply is DeviceOffline.
            if (serverHandler != null && serverHandler.IsConnect)
            {
                serverHandler.Msg0x00000050Handler(_S7CommInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Success replies carry an empty list and ignore resultInfo.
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
