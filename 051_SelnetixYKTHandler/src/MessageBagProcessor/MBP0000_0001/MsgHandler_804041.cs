/*
 * Handles request 0x804041 for a logged-in client. It looks up the BH804ServerHandler registered
 * for the MAC in the first payload element. When that handler is connected, it calls
 * Msg0xBL804067Handler with a callback that replies under 0x904041. The reply carries only the
 * result code and an empty payload, and no request data beyond the MAC is read.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_804041 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                int iRndMsgID = 0x904041;
                // The element is cast directly to string, so any other type throws
                // InvalidCastException before the login check is reached.
                string mac = (string) messageBag.MessageData[0];
                // Without a login the request is dropped silently and no response message is sent.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    if ((handler != null) && (handler.Device != null))
                    {
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        // This overload takes only the callback, while MsgHandler_804042 calls the
                        // same method name with a module type first.
                        handler.Msg0xBL804067Handler(delegate (YKTResultCode resultCode) {
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                        });
                    }
                    else
                    {
                        // An unknown or disconnected device is answered with DevNotExist.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2047);

        public override int MsgID =>
            0x804041;
    }
}
