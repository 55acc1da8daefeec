/*
 * Forwards a client request for one CU5816A device to that device's server handler and relays the
 * handler's result code back to the client. The device ID is the first message element. The client
 * must be logged in. The device's name, type and ID go into the operator log whenever a handler
 * with a device is found. A connected handler answers through a callback; otherwise the client
 * gets DeviceOffline at once. Every reply sent here has an empty payload and sequence value 0.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using System.Collections.Generic;
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using Selnetix.Language;

    public class MsgHandler_5816A041 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364865; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2047); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or no message bag there is nothing to reply on or no request
            // order ID to echo, so the request is dropped silently.
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142081;
            var deviceID = (string)messageBag.MessageData[0];
            // A client that is not logged in gets no reply at all.
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            // A handler that exists but is disconnected takes the DeviceOffline branch, still with
            // its device details in the log.
            if (serverHander != null && serverHander.IsConnect)
            {
                serverHander.Msg0xCU5816043Handler(resultCode =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }
    }
}
