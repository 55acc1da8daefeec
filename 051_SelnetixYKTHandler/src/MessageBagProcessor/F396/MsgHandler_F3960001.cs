/*
 * Fetches basic information from an F396 device for a logged-in client and returns it in one
 * reply. The device GUID from the message selects the F396 server handler, and when the handler
 * exists, the device's name, type and ID go into the operator log. When the device is connected,
 * MsgF396001Handler's callback sends the result code and base info under the request's OrderID. A
 * missing or disconnected device gets a DeviceOffline reply with no data. A null communicator or
 * message, or a client that is not logged in, gets no reply.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 获取基本信息
    /// </summary>
    public class MsgHandler_F3960001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x396001;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key3205);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x496001;

            // This is a direct cast, so a non-string first item throws InvalidCastException
            // instead of producing an offline reply.
            string deviceGUID = (string)messageBag.MessageData[0];

            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F396ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceGUID);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // A GUID with no registered handler and a handler whose IsConnect is false both end in
            // DeviceOffline.
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                serverHandler.MsgF396001Handler((resultCode, baseInfo) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { baseInfo });
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
