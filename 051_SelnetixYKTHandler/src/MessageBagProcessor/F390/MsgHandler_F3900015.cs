/*
 * Sets a door state on one F390 device and reports the outcome. The payload carries the device id
 * and a DoorState value. The value is passed unchanged to the connected server handler, whose
 * callback returns a result code that is sent back with an empty data list. Clients that have not
 * logged in are ignored. An unknown or disconnected device gets a DeviceOffline response and the
 * state is not applied.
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
    public class MsgHandler_F3900015 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735573;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2173);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784149;

            String devId = (String)messageBag.MessageData[0];

            // Unboxing cast: element 1 must be a boxed DoorState or its underlying integral type,
            // or the cast throws.
            DoorState doorState = (DoorState)messageBag.MessageData[1];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            // The door state reaches the device only on this path; otherwise it is discarded.
            if (handler != null && handler.IsConnect)
            {
                handler.Msg0x00000015Handler(doorState, (resultCode) =>
                {
                    // No device data comes back for this command, so only the result code is
                    // meaningful.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>());
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
