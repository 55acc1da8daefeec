/*
 * Handles request 0x804040 from a logged-in client. The device MAC in the first payload element
 * selects a BH804ServerHandler. If that handler is connected, its Msg0xBL804066Handler gets a
 * callback that replies with reply ID 0x904040, the request's OrderID and the list of
 * RecordHandleInfo the callback is given. Unknown or offline devices get DevNotExist, and clients
 * that are not logged in get no reply at all.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using Selnetix.Comm;
    using Selnetix.Communication;
    using Selnetix.FC8800.Struct;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    public class MsgHandler_804040 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                // The reply ID is the request ID plus 0x100000: 0x804040 + 0x100000 = 0x904040.
                int iRndMsgID = 0x904040;
                // This is a direct cast, so a non-string element throws InvalidCastException and a
                // null element gives a null mac.
                string mac = (string) messageBag.MessageData[0];
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    if ((handler != null) && (handler.Device != null))
                    {
                        // This is set whenever the device is known, even if it is offline, so the
                        // log entry names the device either way.
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        // The callback captures communicator, messageBag and operatorLog, and
                        // sends the result list as the single payload element.
                        handler.Msg0xBL804066Handler(delegate (YKTResultCode resultCode, List<RecordHandleInfo> resultHandleList) {
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultHandleList }, 0);
                        });
                    }
                    else
                    {
                        // When the device is not found or not connected, DevNotExist is returned
                        // with an empty payload.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2046);

        public override int MsgID =>
            0x804040;
    }
}
