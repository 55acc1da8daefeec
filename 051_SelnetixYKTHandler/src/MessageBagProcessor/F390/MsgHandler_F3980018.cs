/*
 * Handles a client request to set network parameters on an F398 device. The device flag and a
 * SetNetInfo object are read from the message data and handed to the device's server handler. The
 * handler's callback replies with the result code and an empty payload under the request's order
 * ID. IsConnect is not tested here: any handler that is found receives the request, and
 * DeviceOffline is sent only when no handler exists for the flag.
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
    /// 设置网络参数
    /// </summary>
    public class MsgHandler_F3980018 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398018;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2579);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = YKTMessageID.YKT_0x00498018;
            string deviceFlag = (string)messageBag.MessageData[0];
            // Item 1 becomes null if it is not a SetNetInfo, and that null is forwarded as is.
            SetNetInfo setNetInfo = messageBag.MessageData[1] as SetNetInfo;

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // Only presence is checked, so a disconnected handler is still called and the
                // reply then depends on that handler.
                if (getHandler != null)
                {
                    getHandler.Msg0x00000018Handler(setNetInfo,resultCode =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                    return;
                }
                // DeviceOffline here means that no handler is registered for the flag.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
