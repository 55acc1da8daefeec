/*
 * Handles a client request to read the visitor-machine settings from an F398 device. Only the
 * device flag is taken from the message data. A connected server handler is asked for the
 * configuration, and its callback returns the result code with the VisitorConfig as the single
 * payload item, under the request's order ID. A missing or disconnected handler yields an
 * immediate DeviceOffline reply with no payload.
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
    /// 查询来访机配置
    /// </summary>
    public class MsgHandler_F3980017 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398017;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2486);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = YKTMessageID.YKT_0x00498017;
            string deviceFlag = (string)messageBag.MessageData[0];

            // Only logged-in clients are served; others get no reply.
            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // The configuration is read only from a connected handler; otherwise the reply is
                // DeviceOffline.
                if (getHandler != null && getHandler.IsConnect)
                {
                    getHandler.Msg0x00000017Handler((resultCode, visitorConfig) =>
                    {
                        // The configuration object is sent as the callback hands it over, with no
                        // check of the result code first.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> {visitorConfig });
                    });
                    return;
                }
                // Reached when the flag matches no handler or the handler is not connected.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
