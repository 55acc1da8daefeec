/*
 * Sends a request for one CU5816A device, identified by its ID, to that device's server handler
 * and returns only the result code. Clients that are not logged in are ignored. The device's name,
 * type and ID go into the operator log when the handler has a device. A connected handler answers
 * through a single-argument callback. A missing or disconnected handler leads to an immediate
 * DeviceOffline reply. Every reply has an empty payload and sequence 0.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using System.Collections.Generic;
    using Selnetix.Comm;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using Selnetix.Language;

    public class MsgHandler_5816A048 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364872; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2054); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142088;
            var deviceID = (string)messageBag.MessageData[0];
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                // This overload takes only a result-code callback, so no list or finish flag
                // reaches the client and exactly one reply goes out per callback call.
                serverHander.Msg0xCU5816008Handler(resultCode =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                });
            }
            else
            {
                // The request's order ID is echoed here too, so the client can match the offline
                // reply to its request.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }
    }
}
