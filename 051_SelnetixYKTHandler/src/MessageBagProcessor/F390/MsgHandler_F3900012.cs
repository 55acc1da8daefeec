/*
 * Sends a parameterless command to one F390 device and reports only its result code back. The
 * device id is the sole payload item and selects the server handler. A connected handler runs the
 * command and calls back with a code, which is sent with an empty data list. A client that has not
 * logged in gets nothing. An unknown or disconnected device gets a DeviceOffline reply.
 */
using System;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using System.Collections.Generic;
using Selnetix.F370_390.SDK;
using Selnetix.Communication;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900012 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735570;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2170);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784146;

            String devId = (String)messageBag.MessageData[0];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // Returns null when no server handler is registered for this id, which leads to the
            // DeviceOffline reply below.
            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            // The audit detail is set only when the device record exists; a connected handler
            // without one still runs the command.
            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            if (handler != null && handler.IsConnect)
            {
                handler.Msg0x00000012Handler((resultCode) =>
                {
                    // The empty list keeps the response shape uniform with the handlers that
                    // return data.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>());
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
