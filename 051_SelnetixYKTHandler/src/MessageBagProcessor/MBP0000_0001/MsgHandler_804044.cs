/*
 * Handles request 0x804044 by reading a MAC and a RecordHandleInfoV2 from the payload. For a
 * logged-in client whose target device is connected, it hands the info to Msg0xBL804069Handler.
 * The callback sends reply 0x904044 carrying the result code, the request's OrderID and no payload
 * data. A missing or offline device is answered with DevNotExist.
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

    public class MsgHandler_804044 : BaseMessageBagProcessor
    {
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((communicator != null) && (messageBag != null))
            {
                // The reply ID is 0x804044 + 0x100000 = 0x904044, the same offset every handler in
                // this group uses.
                int iRndMsgID = 0x904044;
                string mac = (string) messageBag.MessageData[0];
                // There is no module type here: element 1 is the record info itself, and as turns
                // a wrong type into null rather than throwing.
                RecordHandleInfoV2 info = messageBag.MessageData[1] as RecordHandleInfoV2;
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler handler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(mac);
                    if ((handler != null) && (handler.Device != null))
                    {
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                    }
                    if ((handler != null) && handler.IsConnect)
                    {
                        // The delegate closes over communicator, messageBag and operatorLog, so
                        // the reply uses the original request's OrderID whenever the handler
                        // invokes it.
                        handler.Msg0xBL804069Handler(info, delegate (YKTResultCode resultCode) {
                            yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                        });
                    }
                    else
                    {
                        // An unknown or disconnected device is answered with DevNotExist as a
                        // single part.
                        yktClientHandler.SendRespondMessageBag(communicator, iRndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
            }
        }

        public override string Descript =>
            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2050);

        public override int MsgID =>
            0x804044;
    }
}
