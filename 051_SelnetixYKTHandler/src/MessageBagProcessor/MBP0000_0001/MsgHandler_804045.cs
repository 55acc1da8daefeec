/*
 * Handles request 0x804045, a paged read. The payload gives a MAC, a RecordModuleType, a start
 * index and a count, which are passed to the connected BH804ServerHandler's Msg0xBL804070Handler.
 * Its callback may fire several times. Each call sends a 0x904045 reply with a batch of
 * BaseRecordHandle items and an isFinish flag, numbered by a counter shared by every call of that
 * callback.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.FC8800.Struct;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_804045 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator == null) || (messageBag == null))
            {
                return;
            }
            // The callback below captures this variable, so its value persists across invocations
            // for this one request.
            int orderID = 0;
            int iRndMsgID = 0x904045;
            string mac = (string) messageBag.MessageData[0];
            RecordModuleType moduleType = (RecordModuleType) messageBag.MessageData[1];
            // startIndex and count are unboxed as int, so the elements must be boxed ints; a long
            // or short throws InvalidCastException.
            int startIndex = (int) messageBag.MessageData[2];
            int count = (int) messageBag.MessageData[3];
            if (yktClientHandler.HasLogin)
            {
                BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                if ((handler != null) && (handler.Device != null))
                {
                    operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if ((handler != null) && handler.IsConnect)
                {
                    handler.Msg0xBL804070Handler(moduleType, startIndex, count, delegate (YKTResultCode resultCode, List<BaseRecordHandle> resultHandleList, bool isFinish) {
                        // Each non-final batch increments the counter and the final batch resets
                        // it to 0, so two partial batches followed by the final one give 1, 2,
                        // then 0.
                        orderID = isFinish ? 0 : (orderID + 1);
                        // A positive counter is sent with bit 31 set, so 2 becomes 0x80000002,
                        // while the final batch goes out as plain 0.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultHandleList, isFinish }, (orderID > 0) ? (orderID | -2147483648) : orderID);
                    });
                    return;
                }
                // When no connected device is found, DevNotExist is sent once as part 0.
                yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2051);

        public override int MsgID =>
            0x804045;
    }
}
