/*
 * Handles request YKT_0x000402FF for a DK402 device. It finds the network or serial server handler
 * that owns the device and forwards the call to that handler's Msg0x00040231Handler. The handler's
 * result code goes back to the client unchanged, with no data. A handler that is missing or not
 * connected yields DeviceOffline. No reply is sent for a null communicator or message, or for a
 * client that is not logged in.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.DBManager;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_402FF : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x000402FF;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2155);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int rndMsgID = YKTMessageID.YKT_0x000502FF;

            var device = messageBag.MessageData[0] as Device;

            if (!yktClientHandler.HasLogin)
                return;

            // MJNetDevice and any of its subtypes are looked up by IP. Every other type is treated
            // as a serial-port device and looked up by the device object itself.
            if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.MJNetDevice))
            {
                var netHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);

                // The detail is filled before any reply, so the operator log passed to both the
                // success and the offline reply carries the device's name, type and ID.
                if (netHandler != null && netHandler.Device != null)
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), netHandler.Device.Name, netHandler.Device.ObjectType, netHandler.Device.ID);

                if (netHandler != null && netHandler.IsConnect)
                {
                    netHandler.Msg0x00040231Handler(resultCode =>
                    {
                        // The reply is sent from the handler's callback, so it goes out only when
                        // the device command completes.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                    });
                }
                else
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
            }
            else
            {
                var serHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);

                if (serHandler != null && serHandler.Device != null)
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serHandler.Device.Name, serHandler.Device.ObjectType, serHandler.Device.ID);

                if (serHandler != null && serHandler.IsConnect)
                {
                    serHandler.Msg0x00040231Handler(resultCode =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                    });
                }
                else
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
            }
        }
    }
}
