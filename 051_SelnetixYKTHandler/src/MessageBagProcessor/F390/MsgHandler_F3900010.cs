/*
 * Relays a count-based request from a logged-in client to one F390 device server and streams the
 * device's answers back. The device id and count come from the payload, and the server handler is
 * looked up by that id. If the handler is connected, it gets the count plus a callback that may
 * run several times. Each run sends one response carrying the original OrderID and a sequence
 * value. A missing or disconnected device yields a single DeviceOffline response instead.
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
    public class MsgHandler_F3900010 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735568;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2168);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // Message id stamped on every response this request gets, on either path.
            Int32 rndMsgID = 4784144;

            String devId = (String)messageBag.MessageData[0];

            Int32 count = (Int32)messageBag.MessageData[1];

            // An unauthenticated client is dropped with no reply at all.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            if (handler != null && handler.IsConnect)
            {
                // Captured by the callback, so the count carries across its calls for this one
                // request.
                Int32 orderID = 0;
                handler.Msg0x00000010Handler(count, (resultCode, resultDic, isFinish) =>
                {
                    orderID ++;
                    // Example: calls with isFinish false, false, true send 0x80000001, 0x80000002
                    // and then 0, so only the last response has the high bit clear.
                    if (isFinish)
                    {
                        orderID = 0;
                    }
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>{resultDic}, (orderID > 0) ? (Int32)(orderID | 0x80000000): orderID);
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
