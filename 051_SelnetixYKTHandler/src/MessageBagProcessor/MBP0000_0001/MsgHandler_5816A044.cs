/*
 * Sends a RecordHandleInfoV2 describing records to delete on one CU5816A device to that device's
 * server handler, and returns the handler's result code to the client. Requests from clients that
 * are not logged in get no reply. The device's name, type and ID are written into the operator log
 * when both the handler and its device exist. If the handler is missing or disconnected,
 * DeviceOffline is returned right away. Replies carry no payload and sequence value 0.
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

    public class MsgHandler_5816A044 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364868; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2050); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142084;
            var deviceID = (string)messageBag.MessageData[0];
            // A second element that is not a RecordHandleInfoV2 becomes null here rather than an
            // exception, and null is handed to the handler as is.
            var deleteRecordHandleInfoV2 = messageBag.MessageData[1] as RecordHandleInfoV2;
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                // The client's original order ID is echoed from the request header in the eventual
                // reply.
                serverHander.Msg0xCU5816045Handler(deleteRecordHandleInfoV2, resultCode =>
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
