/*
 * Handles a client request to set the language on an F398 device. The device flag and a
 * SetLanguageInfo object come from the message data. The object goes to the device's server
 * handler, and the handler's callback replies with the result code and an empty payload, echoing
 * the request's order ID. The connection state is not checked, so DeviceOffline is sent only when
 * no handler is registered for the flag, and a client that has not logged in gets no reply.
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
    /// 设置语言信息
    /// </summary>
    public class MsgHandler_F3980019 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398019;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2580);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = YKTMessageID.YKT_0x00498019;
            string deviceFlag = (string)messageBag.MessageData[0];
            // A value of another type in item 1 yields null here, and that null is still passed to
            // the handler.
            SetLanguageInfo setLanguageInfo = messageBag.MessageData[1] as SetLanguageInfo;

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // Presence alone decides the path: a disconnected handler is still handed the
                // request.
                if (getHandler != null)
                {
                    getHandler.Msg0x00000019Handler(setLanguageInfo,resultCode =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    // The return keeps the DeviceOffline reply from following the forwarded
                    // request.
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
