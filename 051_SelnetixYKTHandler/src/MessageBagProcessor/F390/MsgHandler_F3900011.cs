/*
 * Forwards a parameterless query for one F390 device to its server handler and relays the outcome
 * to the client. The payload holds only the device id. The handler's callback supplies a result
 * code and a result list, and the list is sent as the single element of the response data.
 * Unauthenticated clients get no reply. A missing or disconnected device gets a DeviceOffline
 * response without reaching the handler.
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
    public class MsgHandler_F3900011 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735569;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2169);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator there is nowhere to reply, and without a message bag there is
            // no OrderID, so nothing is sent.
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784145;

            String devId = (String)messageBag.MessageData[0];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            // Returning here stops the DeviceOffline reply below from also going out; the real
            // reply is sent from the callback.
            if (handler != null && handler.IsConnect)
            {
                handler.Msg0x00000011Handler((resultCode, resultList) =>
                {
                    // Head.OrderID ties this reply to the original request, whenever the callback
                    // runs.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>{resultList});
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
