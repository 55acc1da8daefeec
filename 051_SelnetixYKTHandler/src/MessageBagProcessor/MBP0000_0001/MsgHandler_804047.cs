/*
 * Handles request 0x804047, which returns HolidayInfo lists from a connected BH804ServerHandler
 * found by the MAC in element 0. Msg0xBL804012Handler takes a callback that can run more than
 * once. Each run sends a 0x904047 reply with the batch and an isFinish flag. The runs are numbered
 * by a counter captured from this method and shared by every run for this request.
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

    public class MsgHandler_804047 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator == null) || (messageBag == null))
            {
                return;
            }
            // The counter lives in the closure, so each callback run sees the value left by the
            // previous one, and a new request starts again at 0.
            int orderID = 0;
            int iRndMsgID = 0x904047;
            string mac = (string) messageBag.MessageData[0];
            if (yktClientHandler.HasLogin)
            {
                BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                if ((handler != null) && (handler.Device != null))
                {
                    operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if ((handler != null) && handler.IsConnect)
                {
                    handler.Msg0xBL804012Handler(delegate (YKTResultCode resultCode, List<HolidayInfo> resultHolidayList, bool isFinish) {
                        // For example, two partial batches followed by a final one produce
                        // counters 1, 2 and 0, and a single final batch produces 0.
                        orderID = isFinish ? 0 : (orderID + 1);
                        // Counters above 0 get bit 31 set, so 1 becomes 0x80000001; 0 is sent
                        // unchanged, matching the DevNotExist reply below.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultHolidayList, isFinish }, (orderID > 0) ? (orderID | -2147483648) : orderID);
                    });
                    return;
                }
                // The device is unknown or offline, so DevNotExist is sent once with an empty
                // payload and part number 0.
                yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2053);

        public override int MsgID =>
            0x804047;
    }
}
