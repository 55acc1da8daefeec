/*
 * Forwards a CU5816A request that names a device and a record module type to the device's server
 * handler and returns the handler's result code to the client. The request is dropped if the
 * client is not logged in. The device's name, type and ID are written to the operator log when a
 * handler with a device exists. If that handler is missing or not connected, the client gets
 * DeviceOffline at once. Replies carry no payload and sequence 0.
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

    public class MsgHandler_5816A042 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364866; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2048); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142082;
            var deviceID = (string)messageBag.MessageData[0];
            // The second element must hold a value castable to RecordModuleType; the cast runs
            // before the login check, so a bad element fails even for clients that are not logged
            // in.
            var recordModuleType = (RecordModuleType)messageBag.MessageData[1];
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                // The module type selects this overload of the handler call; the reply waits until
                // the handler invokes the callback.
                serverHander.Msg0xCU5816043Handler(recordModuleType, resultCode =>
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
