/*
 * Passes a record-module update for one CU5816A device to its server handler and reports the
 * outcome. The request supplies a device ID, a record module type and a RecordHandleInfoV2 with
 * the options. Only a logged-in client gets an answer. The operator log names the device whenever
 * a handler with a device is found. A connected handler replies through its callback with its own
 * result code. A missing or disconnected handler yields an immediate DeviceOffline. Each reply has
 * an empty payload and sequence 0.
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

    public class MsgHandler_5816A043 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364867; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2049); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142083;
            var deviceID = (string)messageBag.MessageData[0];
            var recordModuleType = (RecordModuleType)messageBag.MessageData[1];
            // The as cast gives null instead of throwing when the third element is absent or of
            // another type, and that null is passed to the handler unchanged.
            var updateOptions = messageBag.MessageData[2] as RecordHandleInfoV2;
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                // The response is built inside the callback, so the client is answered only when
                // the handler reports a result code.
                serverHander.Msg0xCU5816044Handler(recordModuleType, updateOptions, resultCode =>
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
