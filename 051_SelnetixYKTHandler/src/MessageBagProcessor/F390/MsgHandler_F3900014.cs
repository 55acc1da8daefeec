/*
 * Runs a parameterless command on one F390 device for a logged-in client and replies with the
 * device's result code. The device id from the payload picks the server handler. A connected
 * handler performs the command and invokes the callback with a code, which goes out with an empty
 * data list. An unauthenticated client gets no reply, and a missing or disconnected device gets
 * DeviceOffline.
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
    public class MsgHandler_F3900014 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735572;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2172);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784148;

            String devId = (String)messageBag.MessageData[0];

            // This check runs after the payload is read, so it only decides whether any reply is
            // sent.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            // Both null and disconnected handlers skip the command entirely.
            if (handler != null && handler.IsConnect)
            {
                handler.Msg0x00000014Handler((resultCode) =>
                {
                    // The reply reuses the request's OrderID and the shared operatorLog filled
                    // above.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>());
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
