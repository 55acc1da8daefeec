/*
 * Fetches a holiday list from one CU5816A device and streams it back to the client in as many
 * replies as the handler produces. The device ID is the only request element. A logged-in client
 * is required, and the operator log gets the device details when available. Each callback sends
 * its list and finish flag at once. A counter captured by the callback gives every unfinished
 * reply a sequence number with the high bit set, and the finished reply 0. An offline device
 * yields one DeviceOffline reply.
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

    public class MsgHandler_5816A047 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 92364871; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2053); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            // Belongs to this request only; the callback closure keeps it across all pages.
            var orderID = 0;
            var rndMsgID = 109142087;
            var deviceID = (string)messageBag.MessageData[0];
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                serverHander.Msg0xCU5816008Handler((resultCode, resultHolidayList, isFinish) =>
                {
                    orderID++;
                    // Example: two pages then a finished one go out as 0x80000001, 0x80000002, 0.
                    // The reset means a finished first callback also sends 0.
                    if (isFinish)
                        orderID = 0;
                    // The bitwise or runs in long, because the constant is uint; the int cast
                    // keeps the low 32 bits, giving a negative value.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultHolidayList, isFinish }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }
    }
}
