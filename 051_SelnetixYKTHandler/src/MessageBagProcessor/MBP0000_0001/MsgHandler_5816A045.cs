/*
 * Reads records of one module type from a CU5816A device in pages and streams each page back to
 * the client as its own reply. The request carries a device ID, a module type, a start index and a
 * maximum count. The handler may invoke the callback several times. A counter captured by the
 * callback tags every page with a sequence number until the page marked finished. Login,
 * operator-log and offline handling follow the single-reply handlers. An offline device gets one
 * DeviceOffline reply with an empty payload.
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

    public class MsgHandler_5816A045 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364869; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2051); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            // Local to one request and captured by the callback, so each request numbers its own
            // pages from 1.
            var orderID = 0;
            var rndMsgID = 109142085;
            var deviceID = (string)messageBag.MessageData[0];
            var recordModuleType = (RecordModuleType)messageBag.MessageData[1];
            // Start index and max count are unboxed as int, so both elements must be boxed ints,
            // not other numeric types.
            var startIndex = (int)messageBag.MessageData[2];
            var maxCount = (int)messageBag.MessageData[3];
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                serverHander.Msg0xCU5816046Handler(recordModuleType, startIndex, maxCount, (resultCode, resultHandleList, isFinish) =>
                {
                    // Example: three callbacks, the last finished, send 0x80000001, 0x80000002 and
                    // then 0. A single finished callback sends 0.
                    orderID++;
                    if (isFinish)
                        orderID = 0;
                    // Payload is the handle list then the finish flag. int | 0x80000000 is
                    // computed as long and cast back, so a positive counter becomes a negative int
                    // with the high bit set. 0 is sent unchanged.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultHandleList, isFinish }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }
    }
}
