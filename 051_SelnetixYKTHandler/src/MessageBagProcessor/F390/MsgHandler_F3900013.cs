/*
 * Issues a parameterless command to one F390 device and returns the device's result code to the
 * requesting client. Only the device id is read from the payload, and it is used to find the
 * server handler. When that handler is connected, its callback's code is sent back with an empty
 * data list. Unauthenticated clients receive no response. Missing or offline devices receive
 * DeviceOffline.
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
    public class MsgHandler_F3900013 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735571;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2171);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784147;

            // Element 0 must be a String; a payload of any other type there makes the cast throw
            // before the login check runs.
            String devId = (String)messageBag.MessageData[0];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            // A handler that exists but is disconnected falls through to the same DeviceOffline
            // reply as a missing one.
            if (handler != null && handler.IsConnect)
            {
                handler.Msg0x00000013Handler((resultCode) =>
                {
                    // Only the code is meaningful here, so the response data list is left empty.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>());
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
