/*
 * Handles a logged-in client's request to have an F398 device download records for a list of
 * personnel IDs. The device GUID in the message selects a server handler from the shared
 * DeviceServerManager. When that handler is found, the device is written into the operator log.
 * When it is also connected, the device call runs and its callback sends the reply; otherwise the
 * client gets a DeviceOffline reply with no data.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    using Selnetix.Comm;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 处理下载记录
    /// </summary>
    public class MsgHandler_F398001C: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x39801C;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key2472);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x498009;

            // MessageData[0] must be a string or null, because a direct cast of any other type
            // throws. MessageData[1] becomes null instead of throwing when it is not a
            // List<string>.
            string deviceGUID = (string)messageBag.MessageData[0];
            List<string> personnelIDList = messageBag.MessageData[1] as List<string>;

            // An unauthenticated client gets no reply at all, just as with a null communicator or
            // message.
            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F398ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceGUID);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // A missing handler and a disconnected one both fall through to the DeviceOffline
            // reply.
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                serverHandler.Msg0x00000009Handler(personnelIDList, (resultCode) => {
                    // Echoes the requested ID list back with the device's result code, under the
                    // request's OrderID.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { personnelIDList });
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
