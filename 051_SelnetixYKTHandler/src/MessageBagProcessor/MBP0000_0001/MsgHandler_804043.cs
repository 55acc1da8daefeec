/*
 * Handles request 0x804043 by reading a MAC, a RecordModuleType and a RecordHandleInfoV2 from the
 * payload. For a logged-in client with a connected BH804ServerHandler, it passes the module type
 * and info to Msg0xBL804068Handler. That callback replies under 0x904043 with the result code and
 * an empty payload, and a missing or offline device is answered with DevNotExist.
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

    public class MsgHandler_804043 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                int iRndMsgID = 0x904043;
                string mac = (string) messageBag.MessageData[0];
                // This is an unboxing cast, so element 1 must be a boxed RecordModuleType or its
                // exact underlying type; anything else throws InvalidCastException.
                RecordModuleType moduleType = (RecordModuleType) messageBag.MessageData[1];
                // Unlike the casts above, as yields null for an element of another type, and that
                // null is passed on to Msg0xBL804068Handler unchecked.
                RecordHandleInfoV2 info = messageBag.MessageData[2] as RecordHandleInfoV2;
                // All three payload elements are read before this check, so a malformed request
                // fails even for a client that is not logged in.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    if ((handler != null) && (handler.Device != null))
                    {
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        handler.Msg0xBL804068Handler(moduleType, info, delegate (YKTResultCode resultCode) {
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                        });
                    }
                    else
                    {
                        // A missing or offline device yields DevNotExist with an empty payload.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2049);

        public override int MsgID =>
            0x804043;
    }
}
