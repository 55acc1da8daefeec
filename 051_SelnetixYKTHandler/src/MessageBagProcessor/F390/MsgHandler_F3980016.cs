/*
 * Handles a client request to write visitor-machine settings to an F398 device. The device flag
 * and a VisitorConfig object come from the message data. The config is passed to the device's
 * server handler if it is connected, and the handler's callback replies with the result code and
 * an empty payload under the request's order ID. If no handler is found or it is not connected,
 * DeviceOffline is sent immediately, and a client that has not logged in gets nothing.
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
    /// 设置来访机配置
    /// </summary>
    public class MsgHandler_F3980016 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398016;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2485);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = YKTMessageID.YKT_0x00498016;
            string deviceFlag = (string)messageBag.MessageData[0];
            // The as cast gives null instead of throwing when item 1 is not a VisitorConfig, and
            // that null is passed on to the handler unchanged.
            VisitorConfig visitorConfig = messageBag.MessageData[1] as VisitorConfig;

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    // The log detail is filled before the connection check, so it is recorded even
                    // for an offline device.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // The settings are only sent to a connected device; otherwise the client gets
                // DeviceOffline at once.
                if (getHandler != null && getHandler.IsConnect)
                {
                    getHandler.Msg0x00000016Handler(visitorConfig,resultCode =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    // Return so only the callback's reply is sent for this request.
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
