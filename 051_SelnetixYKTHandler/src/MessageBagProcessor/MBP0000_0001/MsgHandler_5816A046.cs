/*
 * Asks a connected CU5816A device's server handler for two counts and returns them to the client
 * in one reply. The only request element is the device ID. A client that is not logged in gets no
 * answer. The device's name, type and ID are written to the operator log when the handler has a
 * device. If no connected handler exists, the client receives DeviceOffline with an empty payload.
 * Every reply uses sequence value 0.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using System.Collections.Generic;
    using Selnetix.Comm;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using Selnetix.Language;

    public class MsgHandler_5816A046 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        public static int Count;

        public override int MsgID
        {
            get { return 92364870; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2052); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            var rndMsgID = 109142086;
            var deviceID = (string)messageBag.MessageData[0];
            if (!yktClientHandler.HasLogin) return;
            var serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceID);
            if (serverHander != null && serverHander.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
            if (serverHander != null && serverHander.IsConnect)
            {
                // The callback gives the result code and then the two counts; the reply is sent
                // only when the handler calls it.
                serverHander.Msg0xCU5816007Handler((resultCode, maxCount, curCount) =>
                {
                    // Payload order is maximum count first, then current count, so the client must
                    // read them by position.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { maxCount, curCount }, 0);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            }
        }
    }
}
