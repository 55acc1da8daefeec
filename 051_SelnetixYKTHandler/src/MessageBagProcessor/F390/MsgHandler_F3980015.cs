/*
 * Handles a client request to restart an F398 device. Only the device flag is read from the
 * message data. The matching server handler is looked up, and its device's name, type and ID go
 * into the operator log. If the handler is connected, the restart is sent to it, and its callback
 * replies with the result code and an empty payload under the request's order ID. Otherwise
 * DeviceOffline is returned at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 重启设备
    /// </summary>
    public class MsgHandler_F3980015 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398015;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2484);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = YKTMessageID.YKT_0x00498015;
            string deviceFlag = (string)messageBag.MessageData[0];

            // Nothing is sent to a client that has not logged in.
            if (yktClientHandler.HasLogin)
            {
                // The lookup can return null for an unknown flag, so both checks below test for
                // null first.
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // The restart is only issued to a connected handler; if it is missing or offline
                // the reply is DeviceOffline.
                if (getHandler != null && getHandler.IsConnect)
                {
                    getHandler.Msg0x00000015Handler(resultCode =>
                    {
                        // An empty list is sent as the payload here, while the DeviceOffline reply
                        // below uses the overload that takes no data list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
